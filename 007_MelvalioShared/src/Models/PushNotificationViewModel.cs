/*
 * A notification for display, marked read when any of the user's read-notification records carries
 * its id.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melvalio.Shared.Models
{
    public class PushNotificationViewModel
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string Body { get; set; }
        public bool IsRead { get; set; }
        public DateTime DateCreatedUtc { get; set; }

        public PushNotificationViewModel(PushNotification notification, List<UserPushNotification> readNotifications)
        {
            Id = notification.Id;
            Title = notification.Title;
            Body = notification.Body;
            // Scans the whole read list for this id. An empty list leaves the notification unread.
            IsRead = readNotifications.Any(m => m.PushNotificationId == Id);
            DateCreatedUtc = notification.DateCreatedUtc;
        }
    }
}
