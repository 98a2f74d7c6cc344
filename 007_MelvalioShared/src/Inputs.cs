/*
 * Supplies the allowed minimum, maximum, precision and a "MIN … / MAX …" label for each ballistic
 * input field. The bounds depend on the input and output unit systems and on unit choices read
 * from app preferences. The constructor does all the setup: it reads the stored picker units,
 * derives the two metric flags, and fills the private unit-suffix strings. The expression-bodied
 * properties then compute their bounds on every read from those fields and flags. Reassigning the
 * public unit fields later changes the bounds, but not the suffixes or the metric flags, which are
 * fixed at construction.
 */
using Melvalio.Shared.Helpers;
using UnitsNet.Units;
using Microsoft.Maui.Storage;
using PressureUnit = Melvalio.Shared.Helpers.PressureUnit;

namespace Melvalio.Shared
{
    public class Inputs
    {
        /// <summary>
        /// Both flags are set once in the constructor. inputMetric drives most suffixes and ranges;
        /// outputMetric only drives the max-range and zero-range maxima.
        /// </summary>
        private bool inputMetric;
        private bool outputMetric;
                
        /// <summary>
        /// Distance suffix shared by the max-range, interval and zero-range labels, taken from
        /// OutputUnits rather than from the input system.
        /// </summary>
        private string distanceYds;

        private string ft;

        /// <summary>
        /// Suffix used only by the sight-height label, IN or CM.
        /// </summary>
        private string In;

        private string hg;

        private string f;

        private string mph;
        /// <summary>
        /// Velocity suffix used only by the muzzle-velocity label.
        /// </summary>
        private string fs;

        /// <summary>
        /// Suffix used only by the bore-diameter label, IN or MM.
        /// </summary>
        private string inmm;

        /// <summary>
        /// Suffix used only by the barrel-twist label.
        /// </summary>
        private string inrev;

        /// <summary>
        /// Suffixes filled by the constructor's switches from the picker units. If a stored value
        /// matches no case, the field stays null and the label prints an empty unit.
        /// </summary>
        private string pressureUnit;
        private string altitudeUnit;
        private string temperatureUnit;
        private string windSpeedUnit;
        private string impactHeightUnit;
        private string impactWindagehUnit;
        /// <summary>
        /// Preferences are read first so that the metric flags and suffix switches below see the
        /// final unit choices. Preferences.Get returns the given default when a key has never been
        /// saved.
        /// </summary>
        public Inputs(UnitOfMeasure inputUnits = UnitOfMeasure.UsStandard, UnitOfMeasure outputUnits = UnitOfMeasure.UsStandard, bool isStandard = false, ResultsIn? impactWindageResultsIn = null)
        {
            IsStandard = isStandard;
            InputUnits = inputUnits;
            OutputUnits = outputUnits;

            // Enums are stored as ints, so each preference is read with an int default and cast
            // back. These key strings must match the ones used wherever the preferences are
            // written.
            ResultsInUnits = (ResultsIn)Microsoft.Maui.Storage.Preferences.Get("ResultsIn", (int)ResultsIn.MOA);
            
            // Default Picker Units
            UserPressureUnits = (PressureUnit)Microsoft.Maui.Storage.Preferences.Get("UserPressureUnit", 0);
            UserTemperatureUnits = (TemperatureUnit)Microsoft.Maui.Storage.Preferences.Get("UserTemperatureUnit", (int)TemperatureUnit.DegreeFahrenheit);
            UserWindSpeedUnits = (SpeedUnit)Microsoft.Maui.Storage.Preferences.Get("UserWindSpeedUnit", (int)SpeedUnit.MilePerHour);
            UserAlititudeUnits = (LengthUnit)Microsoft.Maui.Storage.Preferences.Get("UserAltitudeUnit", (int)LengthUnit.Foot);
            UserImpactHeightUnits = (ResultsIn)Microsoft.Maui.Storage.Preferences.Get("UserImpactHeighttUnit", (int)ResultsIn.MOA);
            // A non-null impactWindageResultsIn argument takes priority over the stored
            // preference, which lets a caller force the windage unit without touching the saved
            // setting.
            UserImpactWindageUnits = (ResultsIn)(impactWindageResultsIn != null ? impactWindageResultsIn : (ResultsIn)Microsoft.Maui.Storage.Preferences.Get("UserImpactWindageUnit", (int)ResultsIn.MOA))!;

            this.outputMetric = (outputUnits == UnitOfMeasure.Metric);
            this.inputMetric = (inputUnits == UnitOfMeasure.Metric);

            // Keyed off OutputUnits, so metric input with US output still shows distances in YDS.
            this.distanceYds = (this.OutputUnits == UnitOfMeasure.UsStandard ? "YDS" : "M");

            this.ft = !this.inputMetric ? "FT" : "M";

            this.In = !this.inputMetric ? "IN" : "CM";

            this.hg = !this.inputMetric ? "HG" : "mBAR";

            this.f = !this.inputMetric ? "F" : "C";

            this.mph = !this.inputMetric ? "MPH" : "KPH";

            this.fs = !this.inputMetric ? "FPS" : "M/S";

            this.inmm = !this.inputMetric ? "IN" : "MM";

            this.inrev = !this.inputMetric ? "IN/REV" : "MM/REV";

            // Altitude, wind speed, temperature and pressure suffixes follow the user's picker
            // choice rather than inputMetric, so they can differ from the input system.
            switch (UserAlititudeUnits)
            {
                case(LengthUnit.Foot):
                    altitudeUnit = "FT";
                    break;
                case(LengthUnit.Meter):
                    altitudeUnit = "M";
                    break;
            }

            switch(UserWindSpeedUnits)
            {
                case (SpeedUnit.KilometerPerHour):
                    windSpeedUnit= "KPH";
                    break;
                case (SpeedUnit.MeterPerSecond):
                    windSpeedUnit = "M/S";
                    break;
                case (SpeedUnit.MilePerHour):
                    windSpeedUnit = "MPH";
                    break;
            }

            switch(UserTemperatureUnits)
            {
                case(TemperatureUnit.DegreeCelsius):
                    temperatureUnit = "C";
                    break;
                case(TemperatureUnit.DegreeFahrenheit):
                    temperatureUnit = "F";
                    break;
            }

            switch(UserPressureUnits)
            {
                case (PressureUnit.InHG):
                    pressureUnit = "inHG";
                    break;
                case (PressureUnit.MmHG):
                    pressureUnit = "mmHG";
                    break;
                case (PressureUnit.Mbar):
                    pressureUnit = "mBAR";
                    break;
                case (PressureUnit.HPa):
                    pressureUnit = "hPa";
                    break;
            }

            // Inches resolves to CM or IN by the input system, so the same stored Inches choice
            // shows different suffixes under metric and US input.
            switch (UserImpactHeightUnits)
            {
                case (ResultsIn.MOA):
                    impactHeightUnit = "MOA";
                    break;
                case (ResultsIn.MRADS):
                    impactHeightUnit = "MRADS";
                    break;
                case (ResultsIn.Inches):
                    impactHeightUnit = this.inputMetric ? "CM" : "IN";
                    break;
            }

            switch (UserImpactWindageUnits)
            {
                case (ResultsIn.MOA):
                    impactWindagehUnit = "MOA";
                    break;
                case (ResultsIn.MRADS):
                    impactWindagehUnit = "MRADS";
                    break;
                case (ResultsIn.Inches):
                    impactWindagehUnit = this.inputMetric ? "CM" : "IN";
                    break;
            }
        }

        /// <summary>
        /// Set by the constructor. Reassigning InputUnits or OutputUnits later does not recompute
        /// the metric flags or suffixes derived from them.
        /// </summary>
        public UnitOfMeasure InputUnits;

        public UnitOfMeasure OutputUnits;

        public ResultsIn ResultsInUnits;

        /// <summary>
        /// The picker-unit fields are read live by the bound properties, so reassigning them
        /// changes the returned limits while the label suffixes keep their constructor values.
        /// </summary>
        public PressureUnit UserPressureUnits;

        public TemperatureUnit UserTemperatureUnits;

        public SpeedUnit UserWindSpeedUnits;

        public LengthUnit UserAlititudeUnits;

        public ResultsIn UserImpactHeightUnits;

        public ResultsIn UserImpactWindageUnits;

        /// <summary>
        /// Only ZeroRangeMin reads this. True raises the zero-range minimum from 0 to 5.
        /// </summary>
        public bool IsStandard;

        /// <summary>
        /// Metric input gives a range of 30 to 1400; US input gives 100 to 4600.
        /// </summary>
        public float MuzzleVelocityMin => this.inputMetric ? 30f : 100f;

        public float MuzzleVelocityMax => this.inputMetric ? 1400f : 4600f;

        public int MuzzleVelocityPrecision => 0;

        /// <summary>
        /// With metric input this reads "MIN 30 M/S / MAX 1400 M/S".
        /// </summary>
        public string MuzzleVelocityUnits => $"MIN {this.MuzzleVelocityMin} {fs} / MAX {this.MuzzleVelocityMax} {fs}";

        public float SightHeightMin => 0f;

        public float SightHeightMax => this.inputMetric ? 10f : 4f;

        public int SightHeightPrecision => 2;

        public string SightHeightUnits => $"MIN {this.SightHeightMin} {this.In} / MAX {this.SightHeightMax} {this.In}";

        /// <summary>
        /// Depends only on the altitude picker unit. Meter gives -198.12 to 4500; any other unit
        /// gives -650 to 15000.
        /// </summary>
        public float AltitudeMin => UserAlititudeUnits == LengthUnit.Meter ? -198.12f : -650f;

        public float AltitudeMax => UserAlititudeUnits == LengthUnit.Meter ? 4500f : 15000f;

        public int AltitudePrecision => 0;

        public string AltitudeUnits => $"MIN {this.AltitudeMin} {this.altitudeUnit} / MAX {this.AltitudeMax} {this.altitudeUnit}";

        /// <summary>
        /// Each pressure unit has its own range. A value matching none of the cases falls back to
        /// the inHG minimum of 15.
        /// </summary>
        public float PressureMin
        {
            get {
                switch (UserPressureUnits)
                {
                    case (PressureUnit.InHG):
                        return 15.00f;
                    case (PressureUnit.MmHG):
                        return 381.00f;
                    case (PressureUnit.Mbar):
                        return 508.00f;
                    case (PressureUnit.HPa):
                        return 508.00f;
                }
                return 15.00f;
            }
        }

        /// <summary>
        /// Mirrors PressureMin, with the same inHG fallback of 40 for unmatched units.
        /// </summary>
        public float PressureMax 
        {
            get
            {
                switch (UserPressureUnits)
                {
                    case (PressureUnit.InHG):
                        return 40.00f;
                    case (PressureUnit.MmHG):
                        return 1016.0f;
                    case (PressureUnit.Mbar):
                        return 1353.00f;
                    case (PressureUnit.HPa):
                        return 1353.00f;
                }
                return 40.00f;
            }
        }

        public int PressurePrecision => 2;

        /// <summary>
        /// With mmHG picked this reads "MIN 381 mmHG / MAX 1016 mmHG".
        /// </summary>
        public string PressureUnits => $"MIN {this.PressureMin} {this.pressureUnit} / MAX {this.PressureMax} {this.pressureUnit}";

        /// <summary>
        /// The minimum stays -40 for both scales (-40 °C and -40 °F are the same temperature); only
        /// the maximum depends on the unit.
        /// </summary>
        public float TemperatureMin => -40f;

        public float TemperatureMax => this.UserTemperatureUnits == TemperatureUnit.DegreeCelsius ? 60f : 140f;
        
        public int TemperaturePrecision => 0;

        /// <summary>
        /// Fahrenheit gives "MIN -40°F / MAX 140°F", with the degree sign placed directly before
        /// the suffix.
        /// </summary>
        public string TemperatureUnits => $"MIN {this.TemperatureMin}°{this.temperatureUnit} / MAX {this.TemperatureMax}°{this.temperatureUnit}";

        public float HumidityMin => 0f;

        public float HumidityMax => 100f;

        public int HumiditysPrecision => 0;

        public string HumidityUnits => $"MIN {this.HumidityMin}% / MAX {this.HumidityMax}%";

        public float AxialFormFactorMin => 0.9f;

        public float AxialFormFactorMax => 1.1f;

        public int AxialFormFactorPrecision => 2;

        public string AxialFormFactorUnits => $"MIN {this.AxialFormFactorMin} / MAX {this.AxialFormFactorMax}";

        public float ShootingAngleMin => -65f;

        public float ShootingAngleMax => 65f;
        
        public int ShootingAnglePrecision => 0;

        public string ShootingAngleUnits => $"MIN {this.ShootingAngleMin}° / MAX {this.ShootingAngleMax}°";

        public float WindAngleMin => 0f;

        /// <summary>
        /// The upper bound is 359, which leaves 360 outside the range.
        /// </summary>
        public float WindAngleMax => 359f;

        public int WindAnglePrecision => 0;

        public string WindAngleUnits => $"MIN {this.WindAngleMin}° / MAX {this.WindAngleMax}°";

        public float WindSpeedMin => 0f;

        /// <summary>
        /// KPH gives 115 and M/S gives 17. MPH and any other unit fall through to 40.
        /// </summary>
        public float WindSpeedMax
        {
            get {
                switch (UserWindSpeedUnits)
                {
                    case (SpeedUnit.KilometerPerHour):
                        return 115; 
                    case (SpeedUnit.MeterPerSecond):
                        return 17;
                }
                return 40;
            }
        }

        public int WindSpeedPrecision => 0;

        public string WindSpeedUnits => $"MIN {this.WindSpeedMin} {this.windSpeedUnit} / MAX {this.WindSpeedMax} {this.windSpeedUnit}";

        public string WindSpeedUnit => this.windSpeedUnit;
        
        public float MaxRangeMin => 5f;

        /// <summary>
        /// Chosen by outputMetric: 3500 for metric output, 3828 otherwise.
        /// </summary>
        public float MaxRangeMax => this.outputMetric ? 3500f : 3828f;

        public int MaxRangePrecision => 0;

        /// <summary>
        /// Shares distanceYds with the interval and zero-range labels, so all three show YDS or M
        /// together.
        /// </summary>
        public string MaxRangeUnits => $"MIN {this.MaxRangeMin} {this.distanceYds} / MAX {this.MaxRangeMax} {this.distanceYds}";

        public float IntervalMin => 1f;

        public float IntervalMax => 500f;

        public int IntervalPrecision => 0;

        public string IntervalUnits => $"MIN {this.IntervalMin} {this.distanceYds} / MAX {this.IntervalMax} {this.distanceYds}";

        /// <summary>
        /// Metric twist runs 102 to 508 and US twist runs 4 to 30, matching the MM/REV or IN/REV
        /// suffix.
        /// </summary>
        public float BarrelTwistMin => this.inputMetric ? 102f : 4f;

        public float BarrelTwistMax => this.inputMetric ? 508f : 30f;

        public int BarrelTwistPrecision => 2;

        public string BarrelTwistUnits => $"MIN {this.BarrelTwistMin} {this.inrev} / MAX {this.BarrelTwistMax} {this.inrev}";

        /// <summary>
        /// MOA and MRADS share -20 as the minimum. Inches gives -64 for US input or -163 for metric
        /// input.
        /// </summary>
        public float ImpactHeightMin 
        {
            get {
                switch (UserImpactHeightUnits)
                {
                    case (ResultsIn.MOA):
                        return -20f;
                    case (ResultsIn.MRADS):
                        return -20f;
                    case (ResultsIn.Inches):
                        return this.inputMetric ? -163 : -64;
                    default:
                        return 40f;
                }
                
            }
        }

        /// <summary>
        /// MOA and MRADS share 20 as the maximum. Inches gives 64 for US input or 163 for metric
        /// input.
        /// </summary>
        public float ImpactHeightMax
        {
            get {
                switch (UserImpactHeightUnits)
                {
                    case (ResultsIn.MOA):
                        return 20f;
                    case (ResultsIn.MRADS):
                        return 20f;
                    case (ResultsIn.Inches):
                        return this.inputMetric ? 163 : 64;
                    default:
                        return 20f;
                }
            }
        }

        public int ImpactHeightPrecision => 2;

        /// <summary>
        /// With MRADS picked this reads "MIN -20 MRADS / MAX 20 MRADS".
        /// </summary>
        public string ImpactHeightUnits => $"MIN {this.ImpactHeightMin} {this.impactHeightUnit} / MAX {this.ImpactHeightMax} {this.impactHeightUnit}";

        /// <summary>
        /// Same limits as impact height, but keyed on UserImpactWindageUnits, which may come from
        /// the constructor argument rather than from preferences.
        /// </summary>
        public float ImpactWindageMin 
        {
            get {
                switch (UserImpactWindageUnits)
                {
                    case (ResultsIn.MOA):
                        return -20f;
                    case (ResultsIn.MRADS):
                        return -20f;
                    case (ResultsIn.Inches):
                        return this.inputMetric ? -163 : -64;
                    default:
                        return 40f;
                }
           }
        }

        public float ImpactWindageMax
        {
            get {
                switch (UserImpactWindageUnits)
                {
                    case (ResultsIn.MOA):
                        return 20f;
                    case (ResultsIn.MRADS):
                        return 20f;
                    case (ResultsIn.Inches):
                        return this.inputMetric ? 163 : 64;
                    default:
                        return 20f;
                }
            }
        }

        public int ImpactWindagePrecision => 2;

        public string ImpactWindageUnits => $"MIN {this.ImpactWindageMin} {this.impactWindagehUnit} / MAX {this.ImpactWindageMax} {this.impactWindagehUnit}";

        /// <summary>
        /// True IsStandard raises the minimum to 5; otherwise 0 is allowed.
        /// </summary>
        public float ZeroRangeMin => this.IsStandard ? 5f : 0f;

        /// <summary>
        /// Follows outputMetric: 2500 for metric output, 2734 otherwise.
        /// </summary>
        public float ZeroRangeMax => this.outputMetric ? 2500f : 2734f;

        public int ZeroRangePrecision => 0;

        public string ZeroRangeUnits => $"MIN {this.ZeroRangeMin} {this.distanceYds} / MAX {this.ZeroRangeMax} {this.distanceYds}";

        public float BoreDiamterMin => !this.inputMetric ? 0.168f : 4.3200002f;

        public float BoreDiamterMax => !this.inputMetric ? 0.5f : 12.7f;

        /// <summary>
        /// US bore diameter uses three digits of precision, metric uses two.
        /// </summary>
        public int BoreDiamterPrecision => !this.inputMetric ? 3 : 2;

        public string BoreDiamterUnits => $"MIN {this.BoreDiamterMin} {this.inmm} / MAX {this.BoreDiamterMax} {this.inmm}";

        public float BallisticCoefficientMin => 0.01f;

        public float BallisticCoefficientMax => 1.2f;

        public int BallisticCoefficientPrecision => 3;

        /// <summary>
        /// Carries no unit suffix, and its limits are the same under both unit systems.
        /// </summary>
        public string BallisticCoefficientUnits => $"MIN {this.BallisticCoefficientMin} / MAX {this.BallisticCoefficientMax}";

        public float WeightMin => 5f;

        public float WeightMax => 1000f;

        public int WeightPrecision => 0;

        /// <summary>
        /// Carries no unit suffix, and its limits do not change with the unit system.
        /// </summary>
        public string WeightUnits => $"MIN {this.WeightMin} / MAX {this.WeightMax}";

        /// <summary>
        /// Keyed on ResultsInUnits from the "ResultsIn" preference. MOA gives -10, MRADS gives -20
        /// and any other value gives -100.
        /// </summary>
        public float WindAdjustmentMin
        {
            get {
                switch (ResultsInUnits)
                {
                    case ResultsIn.MOA:
                        return -10;
                    case ResultsIn.MRADS:
                        return -20;
                    default:
                        return -100;
                }
            }
        }

        /// <summary>
        /// Mirrors WindAdjustmentMin: MOA gives 10, MRADS gives 20 and any other value gives 100.
        /// </summary>
        public float WindAdjustmentMax
        {
            get {
                switch (ResultsInUnits)
                {
                    case ResultsIn.MOA:
                        return 10;
                    case ResultsIn.MRADS:
                        return 20;
                    default:
                        return 100;
                }
            }
        }

        public int WindAdjustmentPrecision => 2;

        /// <summary>
        /// The label has no unit suffix, so it reads the same under every ResultsIn setting apart
        /// from the numbers.
        /// </summary>
        public string WindAdjustmentUnits => $"MIN {this.WindAdjustmentMin} / MAX {this.WindAdjustmentMax}";
    }
}
