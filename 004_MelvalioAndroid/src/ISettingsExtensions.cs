using System;
using Melvalio.Shared.Helpers;
using Plugin.Settings.Abstractions;

namespace Melvalio.Android
{
	public static class ISettingsExtensions
	{
		/// <summary>
		/// The stored value, or defaultValue when the key is missing or holds a value of another type.
		/// </summary>
		public static T TryGetValueOrDefault<T>(this ISettings settings, string key, T defaultValue)
		{
			try
			{
				return settings.GetValueOrDefault(key, defaultValue);
			}
			catch (Exception)
			{
				return defaultValue;
			}
		}

		// Plugin.Settings and MAUI Preferences are one store: JSON values go through PreferencesHelper.
		public static T GetValueOrDefaultJson<T>(this ISettings settings, string key, string defaultJson = "")
		{
			return PreferencesHelper.GetJson<T>(key, defaultJson);
		}

		public static void AddOrUpdateJson<T>(this ISettings settings, string key, T value)
		{
			PreferencesHelper.SetJson(key, value);
		}
	}
}
