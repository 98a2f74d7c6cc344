// Stand-in for Android.OS.Bundle: a key-value bag (fragment arguments, intent extras); a value of another type reads as the default.
using System.Collections.Generic;

namespace Android.OS
{
    public sealed class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        internal bool IsEmpty => values.Count == 0;

        public void PutString(string key, string value) => Put(key, value);

        public string GetString(string key) => Get<string>(key, null);

        public ICollection<string> KeySet() => values.Keys;

        public bool ContainsKey(string key) => values.ContainsKey(key);

        internal void Put(string key, object value) => values[key] = value;

        internal T Get<T>(string key, T defaultValue) => values.TryGetValue(key, out var value) && value is T typed ? typed : defaultValue;
    }
}
