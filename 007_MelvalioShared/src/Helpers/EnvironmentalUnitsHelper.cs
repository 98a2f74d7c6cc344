/*
 * Keeps the user's pressure, temperature, altitude and wind speed units in MAUI Preferences,
 * stored as UnitsNet enum integers under the key constants. InitializeUnitsSystem seeds these once
 * from the general input system, and GetInupts turns the stored choices into selector entries.
 * ConvertToNewUnit stores a new choice, then rewrites the saved environmental value and the HUD
 * values into the new unit, plus range-card targets for wind. Initialization should run before any
 * conversion, because a missing unit key is read as 0 there.
 */
using System.Collections.Generic;
using System.Linq;
using UnitsNet.Units;
using Melvalio.Shared.Models;
using Melvalio.Shared.UnitConversion;

namespace Melvalio.Shared.Helpers
{
    public class EnvironmentalUnitsHelper
    {

        /// <summary>
        /// Preference keys holding each unit as its enum integer; ConvertToNewUnit switches on
        /// these same constants.
        /// </summary>
        public const string PressureUnitKey = "UserPressureUnit";
        public const string TemperatureUnitKey = "UserTemperatureUnit";
        public const string AltitudeUnitKey = "UserAltitudeUnit";
        public const string WindSpeedUnitKey = "UserWindSpeedUnit";
        /// <summary>
        /// Runs once: the "EnvironmentalUnitsInitialized" flag is set at the end, so later calls
        /// leave the stored units alone even if "InputUnits" has changed since.
        /// </summary>
        public static void InitializeUnitsSystem()
        {
            // Falls back to Imperial when "InputUnits" has never been stored; any non-Imperial
            // value selects the metric units below.
            var method = (UnitOfMeasure)Microsoft.Maui.Storage.Preferences.Get("InputUnits", (int)UnitOfMeasure.Imperial);

            if (!Microsoft.Maui.Storage.Preferences.Get("EnvironmentalUnitsInitialized", false))
            {
                // Imperial seeds inches of mercury, Fahrenheit, feet and miles per hour. Every
                // other method seeds hectopascals, Celsius, meters and kilometers per hour.
                if (method == UnitOfMeasure.Imperial)
                {
                    Microsoft.Maui.Storage.Preferences.Set(PressureUnitKey, (int)PressureUnit.InHG);
                }
                else
                {
                    Microsoft.Maui.Storage.Preferences.Set(PressureUnitKey, (int)PressureUnit.HPa);
                }

                if (method == UnitOfMeasure.Imperial)
                {
                    Microsoft.Maui.Storage.Preferences.Set(TemperatureUnitKey, (int)TemperatureUnit.DegreeFahrenheit);
                }
                else
                {
                    Microsoft.Maui.Storage.Preferences.Set(TemperatureUnitKey, (int)TemperatureUnit.DegreeCelsius);
                }

                if (method == UnitOfMeasure.Imperial)
                {
                    Microsoft.Maui.Storage.Preferences.Set(AltitudeUnitKey, (int)LengthUnit.Foot);
                }
                else
                {
                    Microsoft.Maui.Storage.Preferences.Set(AltitudeUnitKey, (int)LengthUnit.Meter);
                }

                if (method == UnitOfMeasure.Imperial)
                {
                    Microsoft.Maui.Storage.Preferences.Set(WindSpeedUnitKey, (int)SpeedUnit.MilePerHour);
                }
                else
                {
                    Microsoft.Maui.Storage.Preferences.Set(WindSpeedUnitKey, (int)SpeedUnit.KilometerPerHour);
                }

                // Set last, so the flag is only written after all four unit keys are.
                Microsoft.Maui.Storage.Preferences.Set("EnvironmentalUnitsInitialized", true);
            }
        }

        /// <summary>
        /// Builds one selector per unit. Pressure is described by its enum type. Temperature,
        /// altitude and wind speed each get an option list plus the display name of the stored
        /// choice, found by matching the stored integer, with the Imperial unit used when the key
        /// is unset.
        /// </summary>
        public List<EnvironmentalUnit> GetInupts()
        {
            var tempUnits = new List<EnumValue>
            {
                new EnumValue { Value = (int)TemperatureUnit.DegreeFahrenheit, DisplayName = "Fahrenheit"},
                new EnumValue{ Value = (int)TemperatureUnit.DegreeCelsius, DisplayName = "Celsius"}
            };
            var lengthUnits = new List<EnumValue>
            {
                new EnumValue{ Value = (int)LengthUnit.Foot, DisplayName = "Feet"},
                new EnumValue{ Value = (int)LengthUnit.Meter, DisplayName = "Meters"}
            };

            return new List<EnvironmentalUnit>
            {
                new EnvironmentalUnit(PressureUnitKey, "Pressure", typeof(PressureUnit)),
                new EnvironmentalUnit(
                    TemperatureUnitKey,
                    "Temperature",
                    tempUnits.FirstOrDefault(m => m.Value == Microsoft.Maui.Storage.Preferences.Get(TemperatureUnitKey, (int)TemperatureUnit.DegreeFahrenheit)).DisplayName,
                    tempUnits
                ),
                new EnvironmentalUnit(
                    AltitudeUnitKey,
                    "Altitude",
                    lengthUnits.FirstOrDefault(m => m.Value == Microsoft.Maui.Storage.Preferences.Get(AltitudeUnitKey, (int)LengthUnit.Foot)).DisplayName,
                    lengthUnits
                ),
                new EnvironmentalUnit(
                    WindSpeedUnitKey,
                    "Wind Speed",
                    WindUnitsHelper.WindSpeedUnits.FirstOrDefault(m => m.Value == Microsoft.Maui.Storage.Preferences.Get(WindSpeedUnitKey, (int)SpeedUnit.MilePerHour)).DisplayName,
                    WindUnitsHelper.WindSpeedUnits
                )
            };
        }

        /// <summary>
        /// Stores the new unit first. Only when it differs from the old one does it convert the
        /// saved value from the old unit to the new one and have LocalSettings do the same for
        /// every HUD. Choosing the current unit again changes nothing else, and keys other than the
        /// four constants are only stored. A missing old key reads as 0 and is cast to whichever
        /// enum member has value 0.
        /// </summary>
        public void ConvertToNewUnit(EnvironmentalUnit unit, int newValue)
        {
            var existingValue = Microsoft.Maui.Storage.Preferences.Get(unit.Key, 0);
            Microsoft.Maui.Storage.Preferences.Set(unit.Key, newValue);
            if (existingValue != newValue)
            {
                switch (unit.Key)
                {
                    case PressureUnitKey:
                        var currentUnit = (PressureUnit)existingValue;
                        var newUnit = (PressureUnit)newValue;
                        // Converted through float, e.g. a stored 29.92 in inches of mercury
                        // becomes about 1013.2 hectopascals. A missing "Pressure" reads as 0.
                        var existingPressue = (float)(PressureConversion.From(Microsoft.Maui.Storage.Preferences.Get("Pressure", 0f), currentUnit)).As(newUnit);
                        Microsoft.Maui.Storage.Preferences.Set("Pressure", existingPressue);
                        LocalSettings.UpdateAllHudsPressure(currentUnit, newUnit);
                        break;
                    case TemperatureUnitKey:
                        var currentTempUnit = (TemperatureUnit)existingValue;
                        var newTempUnit = (TemperatureUnit)newValue;
                        // Temperature conversion applies an offset, not just a factor: 68 °F
                        // becomes 20 °C, and a missing value read as 0 °F becomes about -17.8 °C.
                        var existingTemp = (float)(UnitsNet.Temperature.From(Microsoft.Maui.Storage.Preferences.Get("Temperature", 0f), currentTempUnit)).As(newTempUnit);
                        Microsoft.Maui.Storage.Preferences.Set("Temperature", existingTemp);
                        LocalSettings.UpdateAllHudsTemperature(currentTempUnit, newTempUnit);
                        break;
                    case AltitudeUnitKey:
                        var currentLenUnit = (LengthUnit)existingValue;
                        var newLenUnit = (LengthUnit)newValue;
                        var existingAlt = (float)(UnitsNet.Length.From(Microsoft.Maui.Storage.Preferences.Get("Altitude", 0f), currentLenUnit)).As(newLenUnit);
                        Microsoft.Maui.Storage.Preferences.Set("Altitude", existingAlt);
                        LocalSettings.UpdateAllHudsAltitude(currentLenUnit, newLenUnit);
                        break;
                    case WindSpeedUnitKey:
                        var currentSpeedUnit = (SpeedUnit)existingValue;
                        var newSpeedUnit = (SpeedUnit)newValue;
                        var existingWindSpeed = (float)(UnitsNet.Speed.From(Microsoft.Maui.Storage.Preferences.Get("WindSpeed", 0f), currentSpeedUnit)).As(newSpeedUnit);
                        Microsoft.Maui.Storage.Preferences.Set("WindSpeed", existingWindSpeed);

                        // Wind speed is also stored on each range card's targets, so every card
                        // converts its target wind speeds before the HUDs are updated.
                        var rangeCards = LocalSettings.GetRangeCards();
                        foreach (var rangeCard in rangeCards)
                        {
                            rangeCard.ConvertAllTargetWindSpeed(currentSpeedUnit, newSpeedUnit);
                        }

                        LocalSettings.UpdateAllHudsWindSpeed(currentSpeedUnit, newSpeedUnit);
                        break;
                }
            }
        }
    }
}
