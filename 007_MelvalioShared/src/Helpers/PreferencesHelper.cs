/*
 * Saves any object in Preferences as Newtonsoft.Json text and reads it back; GetJson deserializes
 * the stored text, or defaultJson when the key is absent.
 */
using Microsoft.Maui.Storage;
using Newtonsoft.Json;

namespace Melvalio.Shared.Helpers
{
    public class PreferencesHelper
    {
        public PreferencesHelper()
        {
        }

        public static void SetJson<T>(string key, T value)
        {
            var jsonValue = JsonConvert.SerializeObject(value);
            Preferences.Set(key, jsonValue);
        }

        public static T GetJson<T>(string key, string defaultJson = "")
        {
            var json = Preferences.Get(key, defaultJson);
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
