using System;

namespace ELRERIA.Notification
{
    /// <summary>A local notification waiting for its delivery time.</summary>
    public class PendingNotification
    {
        public string Title;
        public string Body;
        public DateTime DeliveryTime;

        public PendingNotification(string title, string body, DateTime deliveryTime)
        {
            Title = title;
            Body = body;
            DeliveryTime = deliveryTime;
        }
    }
}
