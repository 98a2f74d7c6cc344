// Stand-in for Android.Content.ISharedPreferences: a named key-value store of the app, kept in memory for the process.
using System.Collections.Concurrent;

namespace Android.Content
{
    public interface ISharedPreferences
    {
        ISharedPreferencesEditor Edit();
        string GetString(string key, string defValue);
        bool Contains(string key);
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor Remove(string key);
        bool Commit();
        void Apply();
    }

    sealed class SharedPreferences : ISharedPreferences, ISharedPreferencesEditor
    {
        static readonly ConcurrentDictionary<string, SharedPreferences> named = new ConcurrentDictionary<string, SharedPreferences>();
        readonly ConcurrentDictionary<string, string> values = new ConcurrentDictionary<string, string>();

        public static SharedPreferences Named(string name) => named.GetOrAdd(name, _ => new SharedPreferences());

        /// <summary>
        /// Edits here take effect at once on the shared store, unlike Android, where an editor's
        /// changes show only after Commit or Apply.
        /// </summary>
        public ISharedPreferencesEditor Edit() => this;

        public string GetString(string key, string defValue) => values.TryGetValue(key, out var value) ? value : defValue;

        public bool Contains(string key) => values.ContainsKey(key);

        public ISharedPreferencesEditor PutString(string key, string value)
        {
            values[key] = value;
            return this;
        }

        public ISharedPreferencesEditor Remove(string key)
        {
            values.TryRemove(key, out _);
            return this;
        }

        public bool Commit() => true;

        public void Apply() { }
    }
}
