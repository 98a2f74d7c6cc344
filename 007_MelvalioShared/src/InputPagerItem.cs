/*
 * Turns ballistic inputs into pages of up to six title and value strings for display.
 * FromFourDofInput and FromBallisticInput each first call a CorrectCustomUnits overload, which
 * converts wind speed, altitude, pressure and temperature into units read from saved Preferences
 * and returns their labels. They then add labelled, formatted strings to a dictionary in display
 * order, and GetInputPagerItems cuts the keys into consecutive groups of six, one InputPagerItem
 * per group. The four-DOF path converts a JSON deep copy, while the BallisticsInput path
 * overwrites the caller's object.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using UnitsNet;
using UnitsNet.Units;
using Microsoft.Maui.Storage;
using Melvalio.Shared.Helpers;
using Melvalio.Shared.UnitConversion;


namespace Melvalio.Shared
{
	/// <summary>
	/// One display page: up to six title and value pairs, filled in key order by
	/// GetInputPagerItems.
	/// </summary>
	public class InputPagerItem
    {
       

        #region Fields
        /// <summary>
        /// Slot 1 is filled first. Slots past the last entry stay null when built by
        /// GetInputPagerItems.
        /// </summary>
        public string? Title1 { get; set; }
        public string? Value1 { get; set; }

        public string? Title2 { get; set; }
        public string? Value2 { get; set; }

        public string? Title3 { get; set; }
        public string? Value3 { get; set; }

        public string? Title4 { get; set; }
        public string? Value4 { get; set; }

        public string? Title5 { get; set; }
        public string? Value5 { get; set; }

        public string? Title6 { get; set; }
        public string? Value6 { get; set; }
        #endregion
        #region Constructor
        public InputPagerItem() { }
        /// <summary>
        /// Needs at least two pairs; slots 3 to 6 default to empty strings, not null.
        /// </summary>
        public InputPagerItem(string title1, string value1, string title2, string value2, string title3 = "", string value3 = "", string title4 = "", string value4 = "", string title5 = "", string value5 = "", string title6 = "", string value6 = "")
        {
            Value6 = value6;
            Title6 = title6;
            Value5 = value5;
            Title5 = title5;
            Value4 = value4;
            Title4 = title4;
            Value3 = value3;
            Title3 = title3;
            Value2 = value2;
            Title2 = title2;
            Value1 = value1;
            Title1 = title1;
        }
        #endregion

        #region Static Methods
        /// <summary>
        /// Formats a four-DOF input plus two extra values into 20 entries, which makes four pages
        /// of 6, 6, 6 and 2 pairs. Sensitivity factor and baseline temperature are only formatted
        /// and never converted.
        /// </summary>
        public static List<InputPagerItem> FromFourDofInput(FourDofInput input, double sensitivityFactor, double baselineTemperature, UnitOfMeasure units, UnitOfMeasure outputUnits)
        {
            // Serializing and deserializing makes a deep copy, so the in-place conversions done by
            // CorrectCustomUnits leave the caller's input unchanged.
            var fourDof = Newtonsoft.Json.JsonConvert.DeserializeObject<FourDofInput> (Newtonsoft.Json.JsonConvert.SerializeObject(input));

            // Range labels follow outputUnits, while every other label follows units.
            string rangeUnit = outputUnits == UnitOfMeasure.Imperial ? "YDS" : "M";
            string ZeroUnit = units == UnitOfMeasure.Imperial ? "IN" : "CM";
            string temperatureMeasurement = units == UnitOfMeasure.Imperial ? "F" : "C";
            string speedUnit = units == UnitOfMeasure.Imperial ? "F/S" : "M/S";
            string diameterUnit = units == UnitOfMeasure.Imperial ? "IN" : "MM";
            string barrelTwistUnit = units == UnitOfMeasure.Imperial ? "IN/REV" : "MM/REV";

            // The tuple order is wind label, altitude label, pressure label, temperature label.
            // The copy's fields hold the converted numbers after this call.
            var (windStringValue, altitudeValue, pressureValue, tempValue) = CorrectCustomUnits(fourDof, units);
            // Add throws on a duplicate key, so every title must be unique. The order of the Add
            // calls sets the order of fields on the pages.
            var troubleShootingInput = new Dictionary<string, string>();
            troubleShootingInput.Add("ALTITUDE", fourDof.UserInput.Altitude.ToString("0") + " " + altitudeValue);
            troubleShootingInput.Add("TEMP", fourDof.UserInput.AirTemperature.ToString("0.00") + "°" + tempValue);
            troubleShootingInput.Add("HUMIDITY", fourDof.UserInput.Humidity.ToString("0.00") + "%");
            troubleShootingInput.Add("PRESSURE", fourDof.UserInput.AirPressure.ToString("0.00") + " " + pressureValue);
            troubleShootingInput.Add("WIND SPEED", fourDof.UserInput.WindSpeed.ToString("0.##") + " " + windStringValue);
            troubleShootingInput.Add("WIND", fourDof.UserInput.WindAngle.ToString("0") + "°");
            // Option 1 shows the zero range. Any other value shows QEatZeroRange converted from
            // radians to degrees; for example, 0.001 rad gives 0.05729578, which formats as
            // 0.0573.
            if (fourDof.UserInput.ZeroRangeOption == 1)
            {
                troubleShootingInput.Add("ZERO RANGE", fourDof.UserInput.ZeroRange.ToString("0") + " " + rangeUnit);
            }
            else
            {
                troubleShootingInput.Add("ZERO ANGLE", Angle.FromRadians(fourDof.UserInput.QEatZeroRange).Degrees.ToString($"0.#####") ?? "");
            }

            troubleShootingInput.Add("SHOOTING ANGLE", fourDof.UserInput.ShootingAngle.ToString("0") + "°");
            troubleShootingInput.Add("SIGHT HEIGHT", fourDof.UserInput.SightHeight.ToString("0.0#") + " " + ZeroUnit);
            troubleShootingInput.Add("MUZZLE VELOCITY", fourDof.UserInput.MuzzleVelocity.ToString("0") + " " + speedUnit);
            troubleShootingInput.Add("BORE DIAMETER", fourDof.UserInput.GunBoreDiameter.ToString("0.000") + " " + diameterUnit);
            troubleShootingInput.Add("BARREL TWIST", fourDof.UserInput.GunBarrelTwist.ToString("0.##") + " " + barrelTwistUnit);
            // DISTANCE and MAX RANGE both show MaximumRange.
            troubleShootingInput.Add("DISTANCE", fourDof.UserInput.MaximumRange.ToString("0") + " " + rangeUnit);
            troubleShootingInput.Add("MAX RANGE", fourDof.UserInput.MaximumRange.ToString("0") + " " + rangeUnit);
            troubleShootingInput.Add("INTERVAL", fourDof.UserInput.Interval.ToString("0") + " " + rangeUnit);
            troubleShootingInput.Add("AXIAL FORM FACTOR", fourDof.UserInput.AxialForceFormFactor.ToString("0.00"));
            troubleShootingInput.Add("LATITUDE", fourDof.UserInput.EarthLatitude.ToString("#0.#####"));
            troubleShootingInput.Add("AZIMUTH OF FIRE", fourDof.UserInput.ShootingAzimuth.ToString("0") + "°");
            troubleShootingInput.Add("SENSITIVITY FACTOR", sensitivityFactor.ToString("0.00"));
            // Only the unit letter depends on units; the number is passed through as given.
            troubleShootingInput.Add("BASELINE TEMPERATURE", baselineTemperature.ToString("0.0#") + " " + temperatureMeasurement);


            // With 20 entries, i runs 0, 6, 12 and 18, and the last page has two pairs.
            var troubleShootingInputPager = GetInputPagerItems(troubleShootingInput);
            return troubleShootingInputPager;
        }
        /// <summary>
        /// Builds 16 entries, which makes three pages of 6, 6 and 4 pairs. The unit conversion
        /// writes back into ballisticInput, so each call converts that object's current weather
        /// values again.
        /// </summary>
        public static List<InputPagerItem> FromBallisticInput(BallisticsInput ballisticInput, Favorite? favorite)
        {
            UnitOfMeasure units = ballisticInput.IsMetric ? UnitOfMeasure.Metric : UnitOfMeasure.Imperial;

            string rangeUnit = ballisticInput.IsOutputMetric == false ? "YDS" : "M";
            string ZeroUnit = units == UnitOfMeasure.Imperial ? "IN" : "CM";
            string speedUnit = units == UnitOfMeasure.Imperial ? "F/S" : "M/S";


            // Overwrites WindSpeed, Altitude, Pressure and Temperature on ballisticInput itself.
            var (windStringValue, altitudeValue, pressureValue, temperatureUnit) = CorrectCustomUnits(ballisticInput, units);
            var troubleShootingInput = new Dictionary<string, string>();
            troubleShootingInput.Add("ALTITUDE", ballisticInput.Altitude.ToString("0") + " " + altitudeValue);
            troubleShootingInput.Add("TEMP", ballisticInput.Temperature.ToString("0.00") + "°" + temperatureUnit);
            troubleShootingInput.Add("HUMIDITY", ballisticInput.Humidity.ToString("0.00") + "%");
            troubleShootingInput.Add("PRESSURE", ballisticInput.Pressure.ToString("0.00") + " " + pressureValue);
            troubleShootingInput.Add("WIND SPEED", ballisticInput.WindSpeed.ToString("0.##") + " " + windStringValue);
            troubleShootingInput.Add("WIND", ballisticInput.WindAngle.ToString("0") + "°");
            troubleShootingInput.Add("ZERO RANGE", ballisticInput.ZeroRange.ToString("0") + " " + rangeUnit);
            troubleShootingInput.Add("SHOOTING ANGLE", ballisticInput.ShootingAngle.ToString("0") + "°");
            troubleShootingInput.Add("SIGHT HEIGHT", ballisticInput.SightHeight.ToString("0.0#") + " " + ZeroUnit);
            troubleShootingInput.Add("MUZZLE VELOCITY", ballisticInput.MuzzleVelocity.ToString("0") + " " + speedUnit);
            troubleShootingInput.Add("DISTANCE", ballisticInput.Distance.ToString("0") + " " + rangeUnit);
            troubleShootingInput.Add("MAX RANGE", ballisticInput.MaxRange.ToString("0") + " " + rangeUnit);
            troubleShootingInput.Add("INTERVAL", ballisticInput.Interval.ToString("0") + " " + rangeUnit);
            // A custom-load favorite's Weight string is shown as it is. Otherwise, including when
            // favorite is null, Weight is rounded to a whole number. " G" is appended in both
            // cases.
            troubleShootingInput.Add("WEIGHT", (favorite?.HasCustomLoad == true ? favorite?.Weight : ballisticInput.Weight.ToString("0")) + " G");
            // Up to three decimals with trailing zeros dropped; for example, 0.4756 shows as
            // 0.476. A null DragFunction on the next line interpolates as an empty string.
            troubleShootingInput.Add("BALLISTIC COEFFICIENT", $@"{ballisticInput.BallisticCoefficient:0.###}");
            troubleShootingInput.Add("DRAG FUNCTION", $@"{ballisticInput.DragFunction}");

            var troubleShootingInputPager = GetInputPagerItems(troubleShootingInput);
            return troubleShootingInputPager;

        }
        /// <summary>
        /// Reads a display label from an enum member. ToString gives the member name,
        /// GetRuntimeField finds the matching static field, and the value of the first named
        /// argument on its first attribute is returned; for [Display(Name = X)] that is X. It
        /// returns null when the field has no attributes. A value with no named member makes
        /// GetRuntimeField return null, and the following access then throws.
        /// </summary>
        private static string? GetDisplayAttribute(object item)
        {

            var displayAttributes = item.GetType()
              .GetRuntimeField(item.ToString())
          .CustomAttributes
                          .FirstOrDefault();

            return displayAttributes?.NamedArguments.FirstOrDefault().TypedValue.Value.ToString();

        }
        /// <summary>
        /// Converts from the input's own system into the user's preferred units and stores the
        /// results as float-precision values. Metric sources are km/h, metres, mbar and °C;
        /// imperial sources are mph, feet, inHg and °F. For example, 36 km/h with a
        /// metre-per-second preference becomes 10 and is labelled M/S.
        /// </summary>
        private static (string, string, string, string) CorrectCustomUnits(BallisticsInput input, UnitOfMeasure units)
        {

            // The default preference is miles per hour. Only MilePerHour gives MPH and
            // MeterPerSecond gives M/S; every other stored unit is labelled KPH, while the
            // conversion still uses the stored unit.
            SpeedUnit windSpeedUnit = (SpeedUnit)Preferences.Get("UserWindSpeedUnit", (int)SpeedUnit.MilePerHour);
            string windStringValue = windSpeedUnit == SpeedUnit.MilePerHour ? "MPH" : windSpeedUnit == SpeedUnit.MeterPerSecond ? "M/S" : "KPH";

            if (units == UnitOfMeasure.Metric)
            {
                input.WindSpeed = (float)Speed.From(input.WindSpeed, SpeedUnit.KilometerPerHour).As(windSpeedUnit);
            }
            else
            {
                input.WindSpeed = (float)Speed.From(input.WindSpeed, SpeedUnit.MilePerHour).As(windSpeedUnit);
            }

            // Only Meter is labelled M; every other stored unit is labelled FT.
            LengthUnit altitudeUnit = (LengthUnit)Preferences.Get("UserAltitudeUnit", (int)LengthUnit.Foot);
            string altitudeValue = altitudeUnit == LengthUnit.Meter ? "M" : "FT";

            if (units == UnitOfMeasure.Metric)
            {
                input.Altitude = (float)Length.From(input.Altitude, LengthUnit.Meter).As(altitudeUnit);
            }
            else
            {
                input.Altitude = (float)Length.From(input.Altitude, LengthUnit.Foot).As(altitudeUnit);
            }

            // The default stored value is 0. The label comes from the enum member's attribute
            // through GetDisplayAttribute.
            Helpers.PressureUnit pressureUnit = (Helpers.PressureUnit)Preferences.Get("UserPressureUnit", 0);
            string? pressureValue = GetDisplayAttribute(pressureUnit);

            if (units == UnitOfMeasure.Metric)
            {
                input.Pressure = (float)PressureConversion.From(input.Pressure, Helpers.PressureUnit.Mbar).As(pressureUnit);
            }
            else
            {
                input.Pressure = (float)PressureConversion.From(input.Pressure, Helpers.PressureUnit.InHG).As(pressureUnit);
            }

            // Only Celsius is labelled C. For example, 20 °C with the Fahrenheit default becomes
            // 68 and is labelled F.
            TemperatureUnit temperaturePreference = (TemperatureUnit)Preferences.Get("UserTemperatureUnit", (int)TemperatureUnit.DegreeFahrenheit);
            string temperatureUnit = temperaturePreference == TemperatureUnit.DegreeCelsius ? "C" : "F";

            if (units == UnitOfMeasure.Metric)
            {
                input.Temperature = (float)Temperature.From(input.Temperature, TemperatureUnit.DegreeCelsius).As(temperaturePreference);
            }
            else
            {
                input.Temperature = (float)Temperature.From(input.Temperature, TemperatureUnit.DegreeFahrenheit).As(temperaturePreference);
            }

            return (windStringValue, altitudeValue, pressureValue, temperatureUnit);
        }

        /// <summary>
        /// Same steps as the BallisticsInput overload, applied to UserInput of the copy. The one
        /// difference is that metric pressure is read as mmHg instead of mbar.
        /// </summary>
        private static (string, string, string, string) CorrectCustomUnits(FourDofInput fourDofInput, UnitOfMeasure units)
        {

            SpeedUnit windSpeedUnit = (SpeedUnit)Preferences.Get("UserWindSpeedUnit", (int)SpeedUnit.MilePerHour);
            string windStringValue = windSpeedUnit == SpeedUnit.MilePerHour ? "MPH" : windSpeedUnit == SpeedUnit.MeterPerSecond ? "M/S" : "KPH";

            if (units == UnitOfMeasure.Metric)
            {
                fourDofInput.UserInput.WindSpeed = (float)Speed.From(fourDofInput.UserInput.WindSpeed, SpeedUnit.KilometerPerHour).As(windSpeedUnit);
            }
            else
            {
                fourDofInput.UserInput.WindSpeed = (float)Speed.From(fourDofInput.UserInput.WindSpeed, SpeedUnit.MilePerHour).As(windSpeedUnit);
            }

            LengthUnit altitudeUnit = (LengthUnit)Preferences.Get("UserAltitudeUnit", (int)LengthUnit.Foot);
            string altitudeValue = altitudeUnit == LengthUnit.Meter ? "M" : "FT";

            if (units == UnitOfMeasure.Metric)
            {
                fourDofInput.UserInput.Altitude = (float)Length.From(fourDofInput.UserInput.Altitude, LengthUnit.Meter).As(altitudeUnit);
            }
            else
            {
                fourDofInput.UserInput.Altitude = (float)Length.From(fourDofInput.UserInput.Altitude, LengthUnit.Foot).As(altitudeUnit);
            }

            Helpers.PressureUnit pressureUnit = (Helpers.PressureUnit)Preferences.Get("UserPressureUnit", 0);
            string? pressureValue = GetDisplayAttribute(pressureUnit);

            if (units == UnitOfMeasure.Metric)
            {
                // The metric source unit here is MmHG; the other overload uses Mbar.
                fourDofInput.UserInput.AirPressure = (float)PressureConversion.From(fourDofInput.UserInput.AirPressure, Helpers.PressureUnit.MmHG).As(pressureUnit);
            }
            else
            {
                fourDofInput.UserInput.AirPressure = (float)PressureConversion.From(fourDofInput.UserInput.AirPressure, Helpers.PressureUnit.InHG).As(pressureUnit);
            }

            TemperatureUnit temperaturePreference = (TemperatureUnit)Preferences.Get("UserTemperatureUnit", (int)TemperatureUnit.DegreeFahrenheit);
            string temperatureUnit = temperaturePreference == TemperatureUnit.DegreeCelsius ? "C" : "F";

            if (units == UnitOfMeasure.Metric)
            {
                fourDofInput.UserInput.AirTemperature = (float)Temperature.From(fourDofInput.UserInput.AirTemperature, TemperatureUnit.DegreeCelsius).As(temperaturePreference);
            }
            else
            {
                fourDofInput.UserInput.AirTemperature = (float)Temperature.From(fourDofInput.UserInput.AirTemperature, TemperatureUnit.DegreeFahrenheit).As(temperaturePreference);
            }

            return (windStringValue, altitudeValue, pressureValue, temperatureUnit);
        }

        /// <summary>
        /// Groups the keys into pages of six in the dictionary's enumeration order. An empty
        /// dictionary gives an empty list.
        /// </summary>
        private static List<InputPagerItem> GetInputPagerItems(Dictionary<string, string> values)
        {
            List<InputPagerItem> items = new List<InputPagerItem>();
            List<string> keys = values.Keys.ToList();
            for (var i = 0; i < values.Count; i += 6)
            {
                var paerItem = new InputPagerItem();

                // When fewer than six keys remain, keys[i + k] throws ArgumentOutOfRangeException
                // at the first missing index. Pairs already assigned are kept.
                try
                {
                    paerItem.Title1 = keys[i];
                    paerItem!.Value1 = values[keys[i]];
                    paerItem!.Title2 = keys[i + 1];
                    paerItem!.Value2 = values[keys[i + 1]];
                    paerItem!.Title3 = keys[i + 2];
                    paerItem!.Value3 = values[keys[i + 2]];
                    paerItem!.Title4 = keys[i + 3];
                    paerItem!.Value4 = values[keys[i + 3]];
                    paerItem!.Title5 = keys[i + 4];
                    paerItem!.Value5 = values[keys[i + 4]];
                    paerItem!.Title6 = keys[i + 5];
                    paerItem!.Value6 = values[keys[i + 5]];
                }
                catch
                {
                    //swallow this.  It leaves the remaining fields of the last page blank.
                }

                // Partly filled pages are still added, so the page count is the entry count
                // divided by six, rounded up.
                items.Add(paerItem);
            }

            return items;
        }


        #endregion

       
    }
}
