using UnityEngine;
using ELRERIA.Notification;

/// <summary>
/// Represents one pending notification that can be cancelled through the console that shows it.
/// </summary>
public class PendingNotificationItem : MonoBehaviour, IPendingNotificationItem
{
    private PendingNotification pendingNotification;
    private NotificationConsole console;

    /// <summary>
    /// Cancels the bound <see cref="PendingNotification"/> through its <see cref="NotificationConsole"/>.
    /// </summary>
    public void Cancel()
    {
        // Show must run first. Until then console is null and this throws a
        // NullReferenceException.
        console.CancelPendingNotificationItem(pendingNotification);
    }

    /// <summary>
    /// Binds this <see cref="PendingNotificationItem"/> to a notification and the console that displays it.
    /// </summary>
    /// <param name="notificationToDisplay">The notification this item stands for.</param>
    /// <param name="containingConsole">The console responsible for displaying this notification.</param>
    public void Show(PendingNotification notificationToDisplay, NotificationConsole containingConsole)
    {
        // Calling Show again rebinds the item, so only the latest notification and console are
        // used.
        pendingNotification = notificationToDisplay;
        console = containingConsole;
    }
}
