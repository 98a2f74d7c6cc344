// Stand-in for NewRelic.MAUI.Plugin: analytics events are kept in memory (no agent, no upload).
using System.Collections.Generic;

namespace NewRelic.MAUI.Plugin
{
    public interface INewRelicMethods
    {
        bool RecordCustomEvent(string eventType, string eventName, Dictionary<string, object> attributes);
    }

    public static class CrossNewRelic
    {
        public static NewRelicMethods Current { get; } = new NewRelicMethods();
    }

    public class NewRelicMethods : INewRelicMethods
    {
        public List<(string Type, string Name, Dictionary<string, object> Attributes)> Events { get; } = new List<(string, string, Dictionary<string, object>)>();

        public bool RecordCustomEvent(string eventType, string eventName, Dictionary<string, object> attributes)
        {
            lock (Events)
                Events.Add((eventType, eventName, attributes));
            // Reports success for every event; the real agent returns false when it does not
            // record one.
            return true;
        }
    }
}
