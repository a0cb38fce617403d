namespace ELRERIA.Notification
{
    /// <summary>A local notification waiting for its delivery time.</summary>
    public class PendingNotification
    {
    }
}
