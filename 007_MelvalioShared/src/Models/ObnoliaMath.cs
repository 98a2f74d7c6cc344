/*
 * Static numeric helpers: clamping with rounding, rounding to multiples of 30, a standard pressure
 * estimate from altitude, and inch/millimeter conversions applied only for metric units.
 */
using System;
using Melvalio.Shared.Helpers;
using UnitsNet;

namespace Melvalio.Shared.Models
{
    public class ObnoliaMath
    {
        /// <summary>
        /// Clamps to the range from min to max, then rounds to precision digits with halves going
        /// away from zero. Clamp(2.5, 0, 10) returns 3 and Clamp(12, 0, 10) returns 10.
        /// </summary>
        public static double Clamp(double value, float min, float max, int precision = 0)
        {
            return Math.Round(Math.Min(Math.Max(value, min), max), precision,MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Rounds to the nearest multiple of 30, with a remainder of 15 rounding up: 44 gives 30
        /// and 45 gives 60.
        /// </summary>
        public static float HoursMinutesRound(double value)
        {
            var mod = value % 30;

            //round down
            if (mod < 15)
            {
                value = (int)(value - mod);
            }
            else
            {
                value = (int)(value + (30 - mod));
            }
            return (float)value;
        }

        /// <summary>
        /// Altitude is taken in the units Inputs reports and converted to feet if those are meters.
        /// A quadratic in thousands of feet then gives inches of mercury (29.923 at 0 ft, about
        /// 28.856 at 1000 ft), which is converted to the user's pressure units.
        /// </summary>
        public static float CalculatePressureFromAltitude(float altitude)
        {
            var userInput = new Inputs(UnitOfMeasure.UsStandard, UnitOfMeasure.UsStandard, false);

            if (userInput.UserAlititudeUnits == UnitsNet.Units.LengthUnit.Meter)
            {
                altitude = (float)Length.FromMeters(altitude).Feet;
            }
            var stdPressure = 0.015 * Math.Pow((altitude / 1000), 2) - 1.0823 * (altitude / 1000) + 29.923;
            return (float)UnitConversion.PressureConversion.From((float)stdPressure, PressureUnit.InHG).As(userInput.UserPressureUnits);
        }

        public static float ConvertInchesToMillimetersIfRequired(float inches, UnitOfMeasure units)
        {
            if (units == UnitOfMeasure.Metric)
            {
                return (float)Length.FromInches(inches).Millimeters;
            }

            return inches;
        }

        public static float ConvertMillimetersToInchesIfRequired(float millimeteres, UnitOfMeasure units)
        {
            if (units == UnitOfMeasure.Metric)
            {
                return (float)Length.FromMillimeters(millimeteres).Inches;
            }

            return millimeteres;
        }

    }
}
