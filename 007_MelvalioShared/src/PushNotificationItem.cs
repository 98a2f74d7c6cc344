/*
 * Carries a notification title, message and optional string key-value metadata.
 */
using System.Collections.Generic;

namespace Melvalio.Shared
{
    public class PushNotificationItem
    {
        public string? Title { get; set; }
        
        public string? Message { get; set; }

        public Dictionary<string, string>? MetaData { get; set; }
    }
}
