/*
 * Reads a string extra from an Intent and deserializes it as JSON into T using Json.NET.
 */
using Android.Content;
using Newtonsoft.Json;

namespace Melvalio.Android
{
	public static class IntentExtensions
	{
		public static T GetObject<T>(this Intent intent, string key)
		{
			var item = intent.GetStringExtra(key);
			return (JsonConvert.DeserializeObject<T>(item));
		}
	}
}
