namespace ELRERIA.Notification
{
    /// <summary>A list entry that stands for one pending notification and can cancel it.</summary>
    public interface IPendingNotificationItem
    {
        void Show(PendingNotification notificationToDisplay, NotificationConsole containingConsole);
        void Cancel();
    }
}
