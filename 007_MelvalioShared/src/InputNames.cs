/*
 * Central source of input field names and default values for the ballistic calculator. The string
 * constants name each input, and the float constants and methods give defaults. Most defaults are
 * split by UnitOfMeasure into a metric and a non-metric value, and several are also split by an
 * isStandard flag into a second preset. GetIndenpendentUnitDefault instead reads the user's saved
 * unit choice for altitude, pressure, wind speed or temperature from MAUI Preferences and returns
 * the default in that unit.
 */
using Melvalio.Shared.Helpers;
using Microsoft.Maui.Storage;
using UnitsNet;
using UnitsNet.Units;
using PressureUnit = Melvalio.Shared.Helpers.PressureUnit;

namespace Melvalio.Shared
{
    public class InputNames
    {
        /// <summary>
        /// Each value spells its constant's name. GetIndenpendentUnitDefault matches its inputName
        /// argument against only Altitude, Pressure, WindSpeed and Temperature, and any other name
        /// gets 0.
        /// </summary>
        public const string MVelocity = "MVelocity";
        public const string MaxRange = "MaxRange";
        public const string ZeroRange = "ZeroRange";
        public const string SightHeight = "SightHeight";
        public const string ShootingAngle = "ShootingAngle";
        public const string WindSpeed = "WindSpeed";
        public const string WindDirection = "WindDirection";
        public const string WindDirectionAzimuth = "WindDirectionAzimuth";
        public const string Altitude = "Altitude";
        public const string Pressure = "Pressure";
        public const string Temperature = "Temperature";
        public const string Humidity = "Humidity";
        public const string Interval = "Interval";
        public const string Distance = "Distance";
        public const string BoreDiameter = "BoreDiameter";
        public const string BarrelTwist = "BarrelTwist";
        public const string LeftHandTwist = "LeftHandTwist";
        public const string AxialFormFactor = "AxialFormFactor";
        public const string AzimuthOfFire = "AzimuthOfFire";
        public const string Latitude = "Latitude";
        public const string BaselineTemperature = "BaselineTemperature";
        public const string SensitivityFactor = "SensitivityFactor";
        public const string Weight = "Weight";
        public const string BallisticCoefficient = "BallisticCoefficient";
        public const string DragFunction = "DragFunction";
        public const string UseZeroAngle = "UseZeroAngle";
        public const string ZeroAngle = "ZeroAngle";
        public const string SensitivityFactorName = "SensitivityFactorName";
        public const string ImpactHeight = "ImpactHeight";
        public const string ImpactWindage = "ImpactWindage";
        public const string WindUnits = "WindUnits";
        public const string ZeroTargetDistance = "ZeroTargetDistance";
        public const string ZeroTargetDistanceUnits = "ZeroTargetDistanceUnits";
        public const string AtmosphericZero = "AtmosphericZero";
        public const string TargetSpeed = "TargetSpeed";
        public const string TargetDirection = "TargetDirection";
        public const string TargetSpeedUnits = "TargetSpeedUnits";
        public const string MovingTargetsEnabled = "MovingTargetsEnabled";

        public const float BallisticCoefficientDefault = 0.5f;
        public const float WeightDefault = 75.0f;
        public const float ShootingAngleDefault = 0f;
        public const float WindDirectionDefault = 90f;
        public const float HumidityDefault = 50f;
        public const float AxialFormFactorDefault = 1.0f;
        public const float AzimuthOfFireDefault = 0.0f;
        public const float LatitudeDefault = 0.0f;
        public const float SensitivityFactorDefault = 1.0f;
        /// <summary>
        /// FourDofOutput.GetWindage compares the drag function against this G1 value and the
        /// literal G7 to choose its gyroscopic correction.
        /// </summary>
        public const string DragFunctionDefault = "G1";
        public const float ZeroAngleDefault = 0.0f;
        public const float ImpactHeightDefault = 0f;
        public const float ImpactWindageDefault = 0f;
        public const int WindUnitsDefault = 0;

        /// <summary>
        /// The nested conditionals test isStandard first, then unit. The standard preset gives 300
        /// for metric or 1000 otherwise; the normal preset gives 800 for metric or 2600 otherwise.
        /// </summary>
        public static float MVelocityDefault(UnitOfMeasure unit, bool isStandard = false)
        {
            return isStandard ? unit == UnitOfMeasure.Metric ? 300 : 1000 : unit == UnitOfMeasure.Metric ? 800 : 2600;
        }

        public static float MaxRangeDefault(UnitOfMeasure unit, bool isStandard = false)
        {
            // Only the standard preset varies by unit here, giving 300 for metric and 500
            // otherwise; the normal preset is 500 for both.
            return isStandard ? unit == UnitOfMeasure.Metric ? 300 : 500 : unit == UnitOfMeasure.Metric ? 500 : 500;
        }

        public static float ZeroRangeDefault(UnitOfMeasure unit, bool isStandard = false)
        {
            return isStandard ? unit == UnitOfMeasure.Metric ? 50 : 100 : unit == UnitOfMeasure.Metric ? 100 : 100;
        }

        public static float WindSpeedDefault(UnitOfMeasure unit, bool isStandard = false)
        {
            // Every branch yields 0, and AltitudeDefault below is built the same way.
            return isStandard ? unit == UnitOfMeasure.Metric ? 0 : 0 : unit == UnitOfMeasure.Metric ? 0 : 0;
        }

        public static float AltitudeDefault(UnitOfMeasure unit, bool isStandard = false)
        {
            return isStandard ? unit == UnitOfMeasure.Metric ? 0 : 0 : unit == UnitOfMeasure.Metric ? 0 : 0;
        }

        public static float PressureDefault(UnitOfMeasure unit, bool isStandard = false)
        {
            // isStandard makes no difference for pressure or temperature. Here metric gets
            // 1013.2933 and other units get 29.92, and TemperatureDefault returns 15 or 59, the
            // same temperature in Celsius and Fahrenheit.
            return isStandard ? unit == UnitOfMeasure.Metric ? 1013.2933f : 29.92f : unit == UnitOfMeasure.Metric ? 1013.2933f : 29.92f;
        }

        public static float TemperatureDefault(UnitOfMeasure unit, bool isStandard = false)
        {
            return isStandard ? unit == UnitOfMeasure.Metric ? 15 : 59 : unit == UnitOfMeasure.Metric ? 15 : 59;
        }

        public static float DistanceDefault(UnitOfMeasure unit, bool isStandard = false)
        {
            // Distance differs by unit only in the standard preset, with 300 for metric and 1000
            // otherwise; the normal preset is 500.
            return isStandard ? unit == UnitOfMeasure.Metric ? 300 : 1000 : unit == UnitOfMeasure.Metric ? 500 : 500;
        }

        public static float SightHeightDefault(UnitOfMeasure unit, bool isStandard = false)
        {
            // Metric sight height is 5 and non-metric is 1.5, in both presets.
            return isStandard ? unit == UnitOfMeasure.Metric ? 5 : 1.5f : unit == UnitOfMeasure.Metric ? 5 : 1.5f;
        }

        /// <summary>
        /// These unit-only defaults take no isStandard flag. Metric value first, they are bore
        /// diameter 5.56 or 0.223, twist 178 or 7, and baseline temperature 21 or 70.
        /// </summary>
        public static float BoreDiameterDefault(UnitOfMeasure unit)
        {
            return unit == UnitOfMeasure.Metric ? 5.56f : 0.223f;
        }

        public static float BarrelTwistDefault(UnitOfMeasure unit)
        {
            return unit == UnitOfMeasure.Metric ? 178 : 7;
        }

        public static float BaselineTemperatureDefault(UnitOfMeasure unit)
        {
            return unit == UnitOfMeasure.Metric ? 21 : 70;
        }

        public static float IntervalDefault(UnitOfMeasure unit, bool isStandard = false)
        {
            // Gives the same values as ZeroRangeDefault: 50 or 100 in the standard preset, and 100
            // in the normal one.
            return isStandard ? unit == UnitOfMeasure.Metric ? 50 : 100 : unit == UnitOfMeasure.Metric ? 100 : 100;
        }

        public static float GetIndenpendentUnitDefault(string inputName)
        {
            float value = 0;

            switch (inputName)
            {
                case Altitude:
                    {
                        // Each unit choice is stored as the integer value of its enum and read
                        // back by cast, with feet as the default when nothing is saved. Both the
                        // foot and metre branches give 0, as does any other length unit.
                        var alttitudeUnits = (LengthUnit)Preferences.Get("UserAltitudeUnit", (int)LengthUnit.Foot);

                        if (alttitudeUnits == LengthUnit.Foot)
                        {
                            value = 0;
                        }
                        else if (alttitudeUnits == LengthUnit.Meter)
                        {
                            value = 0;
                        }

                        break;
                    }
                case Pressure:
                    {
                        // The pressure default is the same standard atmosphere in each unit: 29.92
                        // inHg, 759.97 mmHg, and 1013.21 for hPa and mbar, which are equal units.
                        // An unlisted unit returns 0.
                        var pressureUnits = (PressureUnit)Preferences.Get("UserPressureUnit", (int)PressureUnit.InHG);

                        if (pressureUnits == PressureUnit.InHG)
                        {
                            value = 29.92f;
                        }
                        else if (pressureUnits == PressureUnit.MmHG)
                        {
                            value = 759.97f;
                        }
                        else if (pressureUnits == PressureUnit.HPa)
                        {
                            value = 1013.21f;
                        }
                        else if (pressureUnits == PressureUnit.Mbar)
                        {
                            value = 1013.21f;
                        }

                        break;
                    }
                case WindSpeed:
                    {
                        // Wind speed defaults to 0 in every unit, and miles per hour is assumed
                        // when no choice is saved.
                        var windSpeedUnits = (SpeedUnit)Preferences.Get("UserWindSpeedUnit", (int)SpeedUnit.MilePerHour);

                        if (windSpeedUnits == SpeedUnit.MilePerHour)
                        {
                            value = 0;
                        }
                        else if (windSpeedUnits == SpeedUnit.FootPerSecond)
                        {
                            value = 0;
                        }
                        else if (windSpeedUnits == SpeedUnit.MeterPerSecond)
                        {
                            value = 0;
                        }
                        break;
                    }
                case Temperature:
                    {
                        // Fahrenheit is assumed when nothing is saved. 59 °F and 15 °C are the
                        // same temperature, and any other unit, such as Kelvin, falls through to
                        // 0.
                        var temperatureUnits = (TemperatureUnit)Preferences.Get("UserTemperatureUnit", (int)TemperatureUnit.DegreeFahrenheit);
                        if (temperatureUnits == TemperatureUnit.DegreeFahrenheit)
                        {
                            value = 59;
                        }
                        else if (temperatureUnits == TemperatureUnit.DegreeCelsius)
                        {
                            value = 15;
                        }
                        break;
                    }
            }

            return value;
        }

    }
}
