/*
 * Lists the target speed unit choices and converts a moving target's speed between linear units
 * (MPH, m/s) and angular rates (MRADS/s, MOA/s). Each conversion pivots through MPH: the first
 * switch normalises the source to MPH, and the second turns MPH into the target. Angular rates
 * depend on distance and the metric flag, because ResultsInConversion turns an angle into a linear
 * offset at that distance.
 */
using System.Collections.Generic;
using System.Linq;
using Melvalio.Shared.Models;
using Melvalio.Shared.UnitConversion;
using UnitsNet;
using UnitsNet.Units;

namespace Melvalio.Shared.Helpers
{
    public class MovingTargetUnitsHelper
    {
        const string Mph = "MPH";
        const string Mps = "m/s";
        const string Mrads = "MRADS/s";
        const string Moas = "MOA/s";

        /// <summary>
        /// All four units for target speed; SpeedUnits offers only the two linear ones.
        /// </summary>
        public static List<EnumValue> MovingTargetUnits()
        {
            return new List<EnumValue> {
                                                 new EnumValue { DisplayName = Mph, Value = (int)TargetSpeedUnits.Mph },
                                                 new EnumValue { DisplayName = Mps, Value = (int)TargetSpeedUnits.Mps },
                                                 new EnumValue { DisplayName = Mrads, Value = (int)TargetSpeedUnits.Mrad },
                                                 new EnumValue { DisplayName = Moas, Value = (int)TargetSpeedUnits.Moa } };
        }

        public static List<EnumValue> SpeedUnits()
        {
            return new List<EnumValue> {
                                                 new EnumValue { DisplayName = Mph, Value = (int)TargetSpeedUnits.Mph },
                                                 new EnumValue { DisplayName = Mps, Value = (int)TargetSpeedUnits.Mps },
                                                 };
        }

        /// <summary>
        /// Returns null for a value not among the four listed units.
        /// </summary>
        public static string GetDisplayName(TargetSpeedUnits units)
        {
            return MovingTargetUnits().FirstOrDefault(m => m.Value == (int)units)?.DisplayName;
        }

        /// <summary>
        /// Example: 10 m/s becomes about 22.37 MPH in the first switch, and with target Mph that
        /// value is returned unchanged. A source outside the four cases leaves step1 at 0, and a
        /// target outside them returns 0.
        /// </summary>
        public static float ConvertSpeedUnits(TargetSpeedUnits source, TargetSpeedUnits target, float speed, float distance, bool isMetric)
        {
            var step1 = 0.0f;
            var final = 0.0f;

            switch (source)
            {
                case TargetSpeedUnits.Mph:
                    step1 = speed;
                    break;
                case TargetSpeedUnits.Mps:
                    step1 = (float)Speed.From(speed, SpeedUnit.MeterPerSecond).As(SpeedUnit.MilePerHour);
                    break;
                case TargetSpeedUnits.Mrad:
                    // Just for converting this to speed. use english or metric here.
                    if (isMetric)
                    {
                        // In metric mode the converted linear offset per second is handed to
                        // UnitsNet as centimeters per second.
                        var inchesPerSecond = ResultsInConversion.From(ResultsIn.MRADS, speed, true, true, distance ).As(ResultsIn.Inches, distance, true, true);
                        step1 = (float)Speed.From(inchesPerSecond, SpeedUnit.CentimeterPerSecond).As(SpeedUnit.MilePerHour );
                    }
                    else
                    {
                        var inchesPerSecond = ResultsInConversion.From(ResultsIn.MRADS, speed, false, false, distance).As(ResultsIn.Inches, distance, false, false);
                        // In imperial mode inches per second are divided by 12 to get feet per
                        // second; for example, 12 in/s is 1 ft/s, about 0.68 MPH.
                        step1 = (float)Speed.From(inchesPerSecond / 12, SpeedUnit.FootPerSecond).As(SpeedUnit.MilePerHour );
                    }
                    break;
                case TargetSpeedUnits.Moa:
                    if (isMetric)
                    {
                        var inchesPerSecond = ResultsInConversion.From(ResultsIn.MOA, speed, true, true, distance).As(ResultsIn.Inches, distance, true, true );
                        step1 = (float)Speed.From(inchesPerSecond, SpeedUnit.CentimeterPerSecond).As(SpeedUnit.MilePerHour );
                    }
                    else
                    {
                        var inchesPerSecond = ResultsInConversion.From(ResultsIn.MOA, speed, false, false, distance).As(ResultsIn.Inches, distance, false, false);
                        step1 = (float)Speed.From(inchesPerSecond / 12, SpeedUnit.FootPerSecond).As(SpeedUnit.MilePerHour );
                    }
                    break;
            }

            #region Step Conversion
            switch (target)
            {
                case TargetSpeedUnits.Mph:
                    final = step1;
                    break;
                case TargetSpeedUnits.Mps:
                    final = (float)Speed.From(step1, SpeedUnit.MilePerHour).As(SpeedUnit.MeterPerSecond);
                    break;
                case TargetSpeedUnits.Mrad:
                    // Just for converting this to speed. use english or metric here.
                    if (isMetric)
                    {
                        // The metric target path mirrors the source path: MPH goes to centimeters
                        // per second, which are converted as a linear offset at the distance into
                        // MRADS.
                        var inchesPerSecond = (float)Speed.From(step1, SpeedUnit.MilePerHour).As(SpeedUnit.CentimeterPerSecond);
                        final = ResultsInConversion.From(ResultsIn.Inches, inchesPerSecond, true, true, distance).As(ResultsIn.MRADS, distance, true, true);
                    }
                    else
                    {
                        // The imperial target path turns MPH into feet per second times 12, giving
                        // inches per second; for example, 1 MPH is about 1.467 ft/s, or 17.6 in/s.
                        var inchesPerSecond = (float)Speed.From(step1, SpeedUnit.MilePerHour).As(SpeedUnit.FootPerSecond) * 12;
                        final = ResultsInConversion.From(ResultsIn.Inches, inchesPerSecond, false, false, distance).As(ResultsIn.MRADS, distance, false, false);
                    }
                    break;
                case TargetSpeedUnits.Moa:
                    if (isMetric)
                    {
                        var inchesPerSecond = (float)Speed.From(step1, SpeedUnit.MilePerHour).As(SpeedUnit.CentimeterPerSecond);
                        final = ResultsInConversion.From(ResultsIn.Inches, inchesPerSecond, true, true, distance).As(ResultsIn.MOA, distance, true, true);
                    }
                    else
                    {
                        var inchesPerSecond = (float)Speed.From(step1, SpeedUnit.MilePerHour).As(SpeedUnit.FootPerSecond) * 12;
                        final = ResultsInConversion.From(ResultsIn.Inches, inchesPerSecond, false, false, distance).As(ResultsIn.MOA, distance, false, false);
                    }
                    break;
            }
            #endregion

            return final;
        }
    }
}
