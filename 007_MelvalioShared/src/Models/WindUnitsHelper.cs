/*
 * Provides wind speed unit choices and maps the WindUnits enum to and from text. The picker list
 * stores UnitsNet SpeedUnit values, while WindUnits and TargetSpeedUnits are separate enums.
 */
using Melvalio.Shared.Helpers;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Melvalio.Shared.Extensions;
using System.Reflection;

namespace Melvalio.Shared.Models
{
    public class WindUnitsHelper
    {
        /// <summary>
        /// Each Value is a UnitsNet SpeedUnit cast to int, so it can be cast back for conversions
        /// such as ConvertAllTargetWindSpeed.
        /// </summary>
        public static List<EnumValue> WindSpeedUnits = new List<EnumValue>()
        {
            new EnumValue() { Value = (int)UnitsNet.Units.SpeedUnit.MilePerHour, DisplayName = "MPH" },
            new EnumValue() { Value = (int)UnitsNet.Units.SpeedUnit.MeterPerSecond, DisplayName = "M/S" },
            new EnumValue() { Value = (int)UnitsNet.Units.SpeedUnit.KilometerPerHour, DisplayName = "KPH" },
        };

        public static string GetAbbreviation(WindUnits windUnits)
        {
            // Any value not listed keeps the empty default; the list label M/S differs from the
            // MPS returned here.
            var units = "";

            switch (windUnits)
            {
                case WindUnits.KilometersPerHour:
                    units = "KPH";
                    break;
                case WindUnits.MetersPerSecond:
                    units = "MPS";
                    break;
            }

            return units;
        }

        public static string GetDisplayName(WindUnits result)
        {
            // Takes the first custom attribute on the enum field and the text of its first named
            // argument. For WindUnits this is the Display Name, such as Meters per Second; a field
            // with no attribute returns null.
            var displayAttribute = result
                .GetType()
                .GetRuntimeField(result.ToString())
                .CustomAttributes
                .FirstOrDefault();

            if (displayAttribute == null)
            {
                return null;
            }

            return displayAttribute
                .NamedArguments
                .FirstOrDefault()
                .TypedValue.Value.ToString();
        }

        public static WindUnits FromDisplayName(string name)
        {
            // Unknown or null names fall back to KilometersPerHour, just like an exact Kilometers
            // per Hour match.
            if (name == GetDisplayName(WindUnits.KilometersPerHour))
            {
                return WindUnits.KilometersPerHour;
            }
            else if (name == GetDisplayName(WindUnits.MetersPerSecond))
            {
                return WindUnits.MetersPerSecond;
            }
            return WindUnits.KilometersPerHour;
        }
    }

    public enum WindUnits
    {
        [Display(Name = "Kilometers per Hour")]
        KilometersPerHour,
        [Display(Name = "Meters per Second")]
        MetersPerSecond
    }

    public enum TargetSpeedUnits
    {
        Mph,
        Mps,
        Mrad,
        Moa,
        MilesPerHour = Mph,
        MetersPerSecond = Mps,
        MOA = Moa,
    }
}
