using Obnolia.Extensions.SupportingClasses;
using System;
using System.Collections.Generic;

namespace Obnolia.Extensions
{
    public static class DictionaryExtensions
    {
        /// <summary>
        /// Returns the value of the key converted to T, or the default of T when it is missing or cannot be converted
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dictionary"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static T GetValue<T>(this Dictionary<string, string> dictionary, string key)
        {
            var output = string.Empty;
            // A missing key leaves output null. ChangeType cannot turn null into a value type, so
            // the catch returns default; for string T the result stays null.
            dictionary.TryGetValue(key, out output);

            try
            {
                // Any conversion failure, format errors included, is swallowed. A null dictionary
                // or key still throws, because those calls sit outside the try.
                return (T)Convert.ChangeType(output, typeof(T));
            }
            catch { return default(T); }
        }

        /// <summary>
        /// Returns the value of the key, or null when it is missing
        /// </summary>
        /// <param name="dictionary"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string GetValue(this Dictionary<string, string> dictionary, string key)
        {
            var output = string.Empty;
            dictionary.TryGetValue(key, out output);

            return output;
        }
    }
}
