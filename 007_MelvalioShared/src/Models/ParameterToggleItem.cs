/*
 * Lists the readings a connected Bluetooth device can supply and whether each is switched on, all
 * backed by preferences. GetItems asks BleHelper which kind of device it is and returns a fixed
 * list for that kind. It checks for a range finder, then a Kestrel, then a Calypso wind meter.
 * Each item's constructor loads its last value and its enabled flag from preferences by key.
 */
using System.Collections.Generic;
using Plugin.BLE.Abstractions.Contracts;

namespace Melvalio.Shared.Models
{
    public class ParameterToggleItem
    {
        /// <summary>
        /// These are the preference keys for the enabled flags. The meter keys are shared between
        /// device kinds. For example, MeterWindSpeedKey appears in the Kestrel, Calypso and
        /// fallback lists, so switching wind speed off for one kind switches it off for the others.
        /// </summary>
        public const string RangeFinderRangeKey = "RangeFinderRangeEnabled";
        public const string RangeFinderShootingAngleKey = "RangeFinderShootingAngleEnabled";
        public const string RangeFinderAzimuthOfFireKey = "RangeFinderAzimuthOfFireEnabled";
        public const string MeterTempuratureKey = "MeterTempEnabled";
        public const string MeterPressureKey = "MeterPressureEnabled";
        public const string MeterHumidityKey = "MeterHumidityEnabled";
        public const string MeterAltitudeKey = "MeterAltitudeEnabled";
        public const string MeterWindSpeedKey = "MeterWindSpeedEnabled";
        public const string MeterWindKey = "MeterWindEnabled";
        public string Name { get; set; }

        public float CurrentValue { get; set; }

        public bool IsEnabled { get; set; }

        public string ValueKey { get; set; }

        public string EnabledKey { get; set; }

        /// <summary>
        /// Leaves every property at its default: null names and keys, value 0, disabled.
        /// </summary>
        public ParameterToggleItem()
        {

        }

        public ParameterToggleItem(string name, string valueKey, string enabledKey)
        {
            Name = name;
            ValueKey = valueKey;
            EnabledKey = enabledKey;
            // With no stored preference the value is 0 and the item is enabled, so a reading is on
            // until the user turns it off.
            CurrentValue = Microsoft.Maui.Storage.Preferences.Get(valueKey, 0f);
            IsEnabled = Microsoft.Maui.Storage.Preferences.Get(enabledKey, true);
        }

        public static List<ParameterToggleItem> GetItems(IDevice device)
        {
            // The checks run in order and the first match wins. A device matching more than one
            // kind gets the earliest list.
            if (BleHelper.Current.CheckIfRangeFinder(device))
            {
                return new List<ParameterToggleItem>()
                {
                    new ParameterToggleItem("Range", "Distance", RangeFinderRangeKey),
                    new ParameterToggleItem("Shooting Angle", "ShootingAngle", RangeFinderShootingAngleKey),
                    new ParameterToggleItem("Azimuth Of Fire", "AzimuthOfFire", RangeFinderAzimuthOfFireKey)
                };
            }

            if (BleHelper.Current.CheckIfKestrel(device))
            {
                // Value keys such as WindSpeed and WindDirection are the same preference names
                // RangeCardTargetViewModel reads for new targets.
                return new List<ParameterToggleItem>()
                {
                    new ParameterToggleItem("Temperature", "Temperature", MeterTempuratureKey),
                    new ParameterToggleItem("Pressure", "Pressure", MeterPressureKey),
                    new ParameterToggleItem("Humidity", "Humidity", MeterHumidityKey),
                    new ParameterToggleItem("Altitude", "Altitude", MeterAltitudeKey),
                    new ParameterToggleItem("Wind Speed", "WindSpeed", MeterWindSpeedKey),
                    new ParameterToggleItem("Wind Direction", "WindDirection", MeterWindKey)

                };
            }

            if (BleHelper.Current.CheckIfCalypsoWindMeter(device))
            {
                return new List<ParameterToggleItem>()
                {
                    new ParameterToggleItem("Wind Speed", "WindSpeed", MeterWindSpeedKey),
                    new ParameterToggleItem("Wind Direction", "WindDirection", MeterWindKey)

                };
            }

            // Any other device gets this list, which is the Kestrel list without altitude.
            return new List<ParameterToggleItem>()
            {
                new ParameterToggleItem("Temperature", "Temperature", MeterTempuratureKey),
                new ParameterToggleItem("Pressure", "Pressure", MeterPressureKey),
                new ParameterToggleItem("Humidity", "Humidity", MeterHumidityKey),
                new ParameterToggleItem("Wind Speed", "WindSpeed", MeterWindSpeedKey),
                new ParameterToggleItem("Wind Direction", "WindDirection", MeterWindKey)

            };
        }
    }
}
