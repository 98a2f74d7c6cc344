/*
 * Offers the target lead unit choices for pickers and converts linear leads into inches or
 * centimeters.
 */
using Melvalio.Shared.Helpers;
using System.Collections.Generic;

namespace Melvalio.Shared.Models
{
    public class TargetDirectionSpeedHelper
    {
        public static List<EnumValue> TargetDirectionSpeedList()
        {
            // Values 0 to 3 follow the TargetDirectionSpeedUnit order, so a picked value casts
            // straight to that enum.
            var list = new List<EnumValue>()
            {
                new EnumValue() { DisplayName = "MOA", Value = 0 },
                new EnumValue() { DisplayName = "MRAD", Value = 1 },
                new EnumValue() { DisplayName = "Feet", Value = 2 },
                new EnumValue() { DisplayName = "Meters", Value = 3 },
            };
            return list;
        }

        public static float ConvertToResultsInUnits(TargetDirectionSpeedUnit targetDirectionSpeedUnit, float value, bool isMetric)
        {
            // Feet become centimeters (×30.48) for metric or inches (×12) otherwise, and meters
            // become ×100 or ×39.3701; MOA and MRAD pass through unchanged. Example: 2 ft with
            // metric gives 60.96.
            switch (targetDirectionSpeedUnit)
            {
                case TargetDirectionSpeedUnit.Feet:
                    if (isMetric)
                    {
                        value = value * 30.48f;
                    }
                    else
                    {
                        value = value * 12;
                    }
                    break;
                case TargetDirectionSpeedUnit.Meters:
                    if (isMetric)
                    {
                        value = value * 100;
                    }
                    else
                    {
                        value = value * 39.3701f;
                    }
                    break;
            }

            return value;
        }
    }
}
