/*
 * Builds a full catalog of input descriptors from the limits, precisions and units in an Inputs
 * object, then filters it by fixed name sets for each screen: HUD, zero range and rifle
 * parameters. Filters keep catalog order, so the list in AllInputs sets the display order
 * everywhere. Set entries must match InputName exactly; a name with no catalog entry simply
 * matches nothing.
 */
using System.Collections.Generic;
using System.Linq;

namespace Melvalio.Shared.Helpers
{
    public class InputHelper
    {
        /// <summary>
        /// Twelve HUD inputs; ShootingAngle is added separately, only in standard mode.
        /// ImpactWindage is included here but ImpactHeight is not.
        /// </summary>
        private static HashSet<string> Hud= new HashSet<string> { "MVelocity", "ZeroRange", "SightHeight", "BarrelTwist", "AxialFormFactor",
                                                                                "Altitude", "Pressure", "Temperature", "Humidity", "BallisticCoefficient", "Weight", "ImpactWindage" };
        /// <summary>
        /// Fourteen inputs for the zero-range screen. It leaves out ZeroRange itself, Interval,
        /// Weight and BallisticCoefficient, and adds wind, shooting angle, MaxRange and
        /// ImpactHeight.
        /// </summary>
        private static HashSet<string> ZeroRange = new HashSet<string> { "MVelocity", "SightHeight", "BarrelTwist", "AxialFormFactor", "ShootingAngle",
                                                                                "Altitude", "Pressure", "Temperature", "Humidity", "WindDirection", "WindSpeed", "MaxRange", "ImpactHeight", "ImpactWindage" };
        private static HashSet<string> RifleParameters = new HashSet<string> { "MVelocity", "ZeroRange", "SightHeight", "BarrelTwist", "ImpactWindage" };
        /// <summary>
        /// Names whose values IsindependentUnitInput reports as not following the input unit
        /// change.
        /// </summary>
        private static HashSet<string> UnitIndependantInputs = new HashSet<string> { "WindSpeed", "Pressure", "Altitude", "Temperature" };

        /// <summary>
        /// Creates a fresh list on every call. Most defaults come from InputNames for the current
        /// units and mode; others are fixed: axial form factor 1, angle 0, humidity 50, wind
        /// direction 90, BC 0.5, weight 75, impacts 0. Temperature and Humidity set ButtonPrecision
        /// to 0, which IncrementPrecision treats as unset, so they step with Precision.
        /// </summary>
        private static List<InputItem> AllInputs(Inputs inputs)
        {
            return new List<InputItem> {
               new InputItem { Precision = inputs.MuzzleVelocityPrecision, Max = inputs.MuzzleVelocityMax, Min = inputs.MuzzleVelocityMin, InputName = "MVelocity", Default = InputNames.MVelocityDefault(inputs.InputUnits, inputs.IsStandard), Units= inputs.MuzzleVelocityUnits, SliderIncrement = 100, ShowInfo = true, Title = "MUZZLE VELOCITY"},
               new InputItem { Precision = inputs.MaxRangePrecision, Max = inputs.MaxRangeMax, Min = inputs.MaxRangeMin, InputName =  "MaxRange", Default = InputNames.MaxRangeDefault(inputs.InputUnits, inputs.IsStandard), Units = inputs.MaxRangeUnits, SliderIncrement = 100, Title = "MAX RANGE" },
               new InputItem { Precision = inputs.ZeroRangePrecision, Max = inputs.ZeroRangeMax, Min = inputs.ZeroRangeMin, InputName =  "ZeroRange", Default = InputNames.ZeroRangeDefault(inputs.InputUnits, inputs.IsStandard), Units = inputs.ZeroRangeUnits, SliderIncrement = 100, ShowInfo = true, Title = "ZERO RANGE" },
               new InputItem { Precision = inputs.SightHeightPrecision, Max = inputs.SightHeightMax, Min = inputs.SightHeightMin, InputName =  "SightHeight", Default = InputNames.SightHeightDefault(inputs.InputUnits, inputs.IsStandard), Units = inputs.SightHeightUnits, SliderIncrement = 0.1f, ShowInfo = true, Title = "SIGHT HEIGHT"},
               new InputItem { Precision = inputs.BarrelTwistPrecision, Max = inputs.BarrelTwistMax, Min = inputs.BarrelTwistMin, InputName =  "BarrelTwist", Default = InputNames.BarrelTwistDefault(inputs.InputUnits), Units = inputs.BarrelTwistUnits, SliderIncrement = 1, ShowInfo = true, Title = "BARREL TWIST" },
               new InputItem { Precision = inputs.AxialFormFactorPrecision, Max = inputs.AxialFormFactorMax, Min = inputs.AxialFormFactorMin, InputName =  "AxialFormFactor", Default = 1, Units = inputs.AxialFormFactorUnits, SliderIncrement = 0.01f, ShowInfo = true, Title = "AXIAL FORM FACTOR" },
               new InputItem { Precision = inputs.ShootingAnglePrecision, Max = inputs.ShootingAngleMax, Min = inputs.ShootingAngleMin, InputName =  "ShootingAngle", Default = 0, Units = inputs.ShootingAngleUnits, SliderIncrement = 1, Title = "SHOOTING ANGLE" },
               new InputItem { Precision = inputs.AltitudePrecision, Max = inputs.AltitudeMax, Min = inputs.AltitudeMin, InputName =  "Altitude", Default = InputNames.AltitudeDefault(inputs.InputUnits, inputs.IsStandard), Units = inputs.AltitudeUnits, ShowInfo = true, SliderIncrement = 100, Title = "ALTITUDE" },
               new InputItem { Precision = inputs.PressurePrecision, Max = inputs.PressureMax, Min = inputs.PressureMin, InputName = "Pressure", Default = InputNames.PressureDefault(inputs.InputUnits, inputs.IsStandard), Units = inputs.PressureUnits, ShowInfo = true, SliderIncrement =  0.1f, Title = "PRESSURE"},
               new InputItem { Precision = inputs.TemperaturePrecision, ButtonPrecision = 0, Max = inputs.TemperatureMax, Min = inputs.TemperatureMin, InputName = "Temperature", Default = InputNames.TemperatureDefault(inputs.InputUnits, inputs.IsStandard), Units = inputs.TemperatureUnits, ShowInfo = true,  SliderIncrement = 5, Title = "TEMPERATURE" },
               new InputItem { Precision = inputs.HumiditysPrecision, ButtonPrecision = 0, Max = inputs.HumidityMax, Min = inputs.HumidityMin, InputName = "Humidity", Default = 50, Units = inputs.HumidityUnits, ShowInfo = true,  SliderIncrement = 5, Title = "HUMIDITY" },
               new InputItem { Precision = inputs.WindSpeedPrecision, Max = inputs.WindSpeedMax, Min = inputs.WindSpeedMin, InputName =  "WindSpeed", Default = InputNames.WindSpeedDefault(inputs.InputUnits, inputs.IsStandard), Units = inputs.WindSpeedUnits, SliderIncrement = 1, Title = "WIND SPEED" },
               new InputItem { Precision = inputs.WindAnglePrecision, Max = inputs.WindAngleMax, Min = inputs.WindAngleMin, InputName =  "WindDirection", Default = 90, Units = inputs.WindAngleUnits, Title = "WIND DIRECTION", SliderIncrement = 1 },
               new InputItem { Precision = inputs.IntervalPrecision, Max = inputs.IntervalMax, Min = inputs.IntervalMin, InputName =  "Interval", Default = InputNames.IntervalDefault(inputs.InputUnits, inputs.IsStandard), Units = inputs.IntervalUnits, SliderIncrement = 10, Title = "INTERVAL OF TABLE" },
               new InputItem { Precision = inputs.BallisticCoefficientPrecision, Max = inputs.BallisticCoefficientMax, Min = inputs.BallisticCoefficientMin, InputName = "BallisticCoefficient", Default = 0.5f, Units = inputs.BallisticCoefficientUnits, SliderIncrement = 0.01f, Title = "BALLISTIC COEFFICEINT"  },
               new InputItem { Precision = inputs.WeightPrecision, Max = inputs.WeightMax, Min = inputs.WeightMin, InputName =  "Weight", Default = 75, Units = inputs.WeightUnits, SliderIncrement = 10, Title = "WEIGHT" },
               new InputItem { Precision = inputs.ImpactHeightPrecision, Max = inputs.ImpactHeightMax, Min = inputs.ImpactHeightMin, InputName = "ImpactHeight", Default = 0, Units = inputs.ImpactHeightUnits, ShowInfo = true, SliderIncrement = 0.01f, Title = "IMPACT HEIGHT" },
                new InputItem { Precision = inputs.ImpactWindagePrecision, Max = inputs.ImpactWindageMax, Min = inputs.ImpactWindageMin, InputName = "ImpactWindage", Default = 0, Units = inputs.ImpactWindageUnits, ShowInfo = true, SliderIncrement = 0.1f, Title = "IMPACT WINDAGE"  },
            };
        }

        /// <summary>
        /// Yields 12 items, or 13 in standard mode with ShootingAngle appended in catalog position.
        /// </summary>
        public static List<InputItem> GetInputsForHud(Inputs inputs)
        {
            return AllInputs(inputs).Where(m => Hud.Contains(m.InputName) || (inputs.IsStandard && m.InputName == "ShootingAngle")).ToList();
        }

        /// <summary>
        /// Drops ZeroRange, Pressure, Altitude and Temperature from the HUD list, leaving 8 items,
        /// or 9 in standard mode. WindSpeed is excluded too, but it is not in the HUD set anyway.
        /// </summary>
        public static List<InputItem> GetInputsForInputUnitsChange(Inputs inputs)
        {
            return GetInputsForHud(inputs).Where(m => m.InputName != "ZeroRange" &&
                                                        m.InputName != "Pressure" &&
                                                        m.InputName != "WindSpeed" &&
                                                        m.InputName != "Altitude" &&
                                                        m.InputName != "Temperature").ToList();
        }

        /// <summary>
        /// Yields all 14 zero-range inputs regardless of mode.
        /// </summary>
        public static List<InputItem> GetInputsForZeroRange(Inputs inputs)
        {
            return AllInputs(inputs).Where(m => ZeroRange.Contains(m.InputName)).ToList();
        }

        /// <summary>
        /// Yields the five rifle inputs regardless of mode.
        /// </summary>
        public static List<InputItem> GetInputsForRifleParameters(Inputs inputs)
        {
            return AllInputs(inputs).Where(m => RifleParameters.Contains(m.InputName)).ToList();
        }

        /// <summary>
        /// Exact, case-sensitive match on the input name, using the set's default string comparer.
        /// </summary>
        public static bool IsindependentUnitInput(string inputName)
        {
            return UnitIndependantInputs.Contains(inputName);
        }
    }
}
