// Stand-in for Microsoft.Maui.Storage.Preferences (Microsoft.Maui.Essentials throws on plain net10.0).
// It stands for Android's default shared preferences: Plugin.Settings' CrossSettings uses the same store,
// so a value written through one is read through the other. The store lives in memory for the process.
using System;
using System.Collections.Concurrent;

namespace Microsoft.Maui.Storage
{
    public static class Preferences
    {
        static readonly ConcurrentDictionary<string, object> store = new ConcurrentDictionary<string, object>();

        public static T Get<T>(string key, T defaultValue)
        {
            if (!store.TryGetValue(key, out var value) || value == null)
                return defaultValue;
            return value is T typed ? typed : (T)Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Stores any type, unlike MAUI, which throws NotSupportedException for unsupported types.
        /// </summary>
        public static void Set<T>(string key, T value)
        {
            if (value == null) store.TryRemove(key, out _);
            else store[key] = value;
        }

        public static bool ContainsKey(string key) => store.ContainsKey(key);

        public static void Remove(string key) => store.TryRemove(key, out _);

        public static void Clear() => store.Clear();
    }
}
