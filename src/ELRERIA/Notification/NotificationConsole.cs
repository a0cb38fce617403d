using System.Collections.Generic;
using UnityEngine;

namespace ELRERIA.Notification
{
    /// <summary>
    /// Keeps the local notifications scheduled on this device. There is no phone here to deliver
    /// them, so scheduling and cancelling only print.
    /// </summary>
    public class NotificationConsole : MonoBehaviour
    {
        private readonly List<PendingNotification> pending = new List<PendingNotification>();

        public void Schedule(PendingNotification notification)
        {
            pending.Add(notification);
            Debug.Log($"Notification scheduled for {notification.DeliveryTime:u}: {notification.Title} - {notification.Body}");
        }

        public void CancelPendingNotificationItem(PendingNotification notification)
        {
            if (pending.Remove(notification))
                Debug.Log($"Notification cancelled: {notification.Title}");
        }
    }
}
