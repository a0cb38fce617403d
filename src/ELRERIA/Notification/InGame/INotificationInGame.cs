namespace ELRERIA.Notification.InGame
{
    /// <summary>A notice shown inside the game rather than by the phone.</summary>
    public interface INotificationInGame
    {
        void Hide();
        void Schedule();
    }
}
