// Stand-in for Microsoft.Azure.NotificationHubs.Android's listener interfaces (WindowsAzure.Messaging.NotificationHubs):
// a push message with its title, body and data, handed to the app's listener.
using System.Collections.Generic;
using Android.Content;

namespace WindowsAzure.Messaging.NotificationHubs
{
    public interface INotificationMessage
    {
        IDictionary<string, string> Data { get; }
        string Title { get; }
        string Body { get; }
    }

    public interface INotificationListener
    {
        void OnPushNotificationReceived(Context context, INotificationMessage message);
    }
}
