/*
 * Links a user id to a push notification id string.
 */
namespace Melvalio.Shared.Models
{
    public class UserPushNotification : ObnoliaTableData
    {
        public string UserId { get; set; }
        public string PushNotificationId { get; set; }
    }
}
