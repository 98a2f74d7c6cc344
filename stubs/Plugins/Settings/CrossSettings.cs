// Stand-in for Plugin.Settings (Xam.Plugins.Settings): the same store as Microsoft.Maui.Storage.Preferences,
// as both stand for Android's default shared preferences.
using Microsoft.Maui.Storage;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        T GetValueOrDefault<T>(string key, T defaultValue);
        bool AddOrUpdateValue<T>(string key, T value);
        void Remove(string key);
        void Clear();
        bool Contains(string key);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new SharedSettings();

        class SharedSettings : ISettings
        {
            public T GetValueOrDefault<T>(string key, T defaultValue) => Preferences.Get(key, defaultValue);

            public bool AddOrUpdateValue<T>(string key, T value)
            {
                Preferences.Set(key, value);
                return true;
            }

            public void Remove(string key) => Preferences.Remove(key);

            public void Clear() => Preferences.Clear();

            public bool Contains(string key) => Preferences.ContainsKey(key);
        }
    }
}
