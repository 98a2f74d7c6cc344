// Stand-in for the push-notifications plugin (Plugin.PushNotifications, on Azure Notification Hubs): the app configures it
// and listens for notifications; no hub is reached from here, so none arrive unless a caller raises one (Receive).
// Local notifications shown are kept in Shown; Tap is the user tapping one.
using System;
using System.Collections.Generic;
using Plugin.PushNotifications.Abstractions;

namespace Plugin.PushNotifications.Abstractions
{
    public interface IPushNotificationConfigurationOptions
    {
        int DrawableId { get; }
        string ChannelId { get; }
        string ChannelName { get; }
        string[] Tags { get; }
        string HubName { get; }
        string ConnectionString { get; }
    }

    public interface IPushNotifications
    {
        event EventHandler<PushNotificationEventArgs> PushNotificationReceived;
        event EventHandler<PushNotificationEventArgs> PushNotificationClicked;
        void Configure(IPushNotificationConfigurationOptions options);
        void ShowLocalNotification(PushNotificationEventArgs notification);
    }

    public class PushNotificationEventArgs : EventArgs
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public IDictionary<string, string> MetaData { get; set; } = new Dictionary<string, string>();
    }
}

namespace Plugin.PushNotifications
{
    public class PushNotificationConfigurationOptionsBuilder
    {
        readonly Options options = new Options();

        public PushNotificationConfigurationOptionsBuilder AddPushNotificationDrawable(int drawableId)
        {
            options.DrawableId = drawableId;
            return this;
        }

        public PushNotificationConfigurationOptionsBuilder AddChannel(string channelId, string channelName)
        {
            options.ChannelId = channelId;
            options.ChannelName = channelName;
            return this;
        }

        public PushNotificationConfigurationOptionsBuilder AddDefaultTags(string[] tags)
        {
            options.Tags = tags;
            return this;
        }

        public PushNotificationConfigurationOptionsBuilder AddConnectionStrings(string hubName, string connectionString)
        {
            options.HubName = hubName;
            options.ConnectionString = connectionString;
            return this;
        }

        public IPushNotificationConfigurationOptions Build() => options;

        sealed class Options : IPushNotificationConfigurationOptions
        {
            public int DrawableId { get; set; }
            public string ChannelId { get; set; }
            public string ChannelName { get; set; }
            public string[] Tags { get; set; }
            public string HubName { get; set; }
            public string ConnectionString { get; set; }
        }
    }

    public static class CrossPushNotifications
    {
        public static IPushNotifications Current { get; } = new PushNotifications();

        public sealed class PushNotifications : IPushNotifications
        {
            IPushNotificationConfigurationOptions options;

            public event EventHandler<PushNotificationEventArgs> PushNotificationReceived;
            public event EventHandler<PushNotificationEventArgs> PushNotificationClicked;

            public List<PushNotificationEventArgs> Shown { get; } = new List<PushNotificationEventArgs>();

            // Configured once per app process: a new Application's start drops an earlier one's handlers.
            public void Configure(IPushNotificationConfigurationOptions options)
            {
                this.options = options;
                PushNotificationReceived = null;
                PushNotificationClicked = null;
                Shown.Clear();
            }

            /// <summary>
            /// Only adds the notification to Shown; unlike the plugin, nothing is posted to
            /// Android's notification shade, and the channel and drawable in the options go unused.
            /// </summary>
            public void ShowLocalNotification(PushNotificationEventArgs notification) => Shown.Add(notification);

            public void Receive(PushNotificationEventArgs message) => PushNotificationReceived?.Invoke(this, message);

            public void Tap(PushNotificationEventArgs notification) => PushNotificationClicked?.Invoke(this, notification);
        }
    }
}
