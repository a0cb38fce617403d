using UnityEngine;

namespace ELRERIA.Notification
{
    /// <summary>Keeps the local notifications scheduled on this device.</summary>
    public class NotificationConsole : MonoBehaviour
    {
        public void CancelPendingNotificationItem(PendingNotification notification)
        {
            Debug.Log("Notification cancelled");
        }
    }
}
