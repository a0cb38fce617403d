/*
 * Declares the in-game notification kinds and two notification types: a text one with a message
 * and a popup one with a title and message, both with empty Hide and Schedule methods.
 */
namespace ELRERIA.Notification.InGame
{
    /// <summary>
    /// NotificationInGameSchedule uses each value's lowercased name as the storage key and as the
    /// stored Type tag.
    /// </summary>
    public enum KindNotificationInGame
    {
        N_Card_Upgrade,
        N_Card_New,
        N_Quest_Available,
        Cooldown_Text_Notify,
        Cooldown_Popup_Notify
    }

    public class TextNotificationInGame : INotificationInGame
    {
        public string message;

        public void Hide()
        {
        }

        public void Schedule()
        {
        }
    }

    public class PopupNotificationInGame : INotificationInGame
    {
        public string Title;

        public string Message;

        public void Hide()
        {
        }

        public void Schedule()
        {
        }
    }
}
