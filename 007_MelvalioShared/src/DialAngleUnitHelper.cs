/*
 * Maps DialAngleUnit values to and from the display names held in their enum attributes, and
 * formats a dial angle as clock-face hours and minutes.
 */
using System;
using System.Linq;
using System.Reflection;

namespace Melvalio.Shared
{
	public class DialAngleUnitHelper
	{
		public static string GetDisplayName(DialAngleUnit result)
		{
			var attributes = result.GetType().GetRuntimeField(result.ToString()).CustomAttributes.FirstOrDefault();
			return attributes?.NamedArguments.FirstOrDefault().TypedValue.Value.ToString();
		}

		/// <summary>
		/// Any name that matches neither unit falls back to Degrees.
		/// </summary>
		public static DialAngleUnit FromDisplayName(string name)
		{
			if (name == GetDisplayName(DialAngleUnit.Degrees))
            {
				return DialAngleUnit.Degrees;
			}
			else if (name == GetDisplayName(DialAngleUnit.HoursMinutes))
            {
				return DialAngleUnit.HoursMinutes;
			}

			return DialAngleUnit.Degrees;
		}

		public static string FromDegreesToHoursMinute(float angle)
        {
			// Thirty degrees make one hour, so 95 gives 3:10. For 359.9, the minutes round to 60,
			// the hour rolls to 0, and the result prints as 12:00.
			var hoursMinutes = angle / (float)30;
			var hours = (int)hoursMinutes;
			var minutes = (int)Math.Round(60 * (hoursMinutes - hours), 0, MidpointRounding.AwayFromZero);

			if (minutes == 60)
            {
				hours = (hours + 1) % 12;
				minutes = 0;
			}

			hours = hours == 0 ? 12 : hours;
			return $"{hours}:{minutes:00}";           
        }
    }
}
