/*
 * Prepares the stored ballistic inputs for a HUD and computes one 4DOF result row, with the MAUI
 * Preferences store as the state shared between the two steps. InitializeHud picks units and hands
 * off to InitializeValues. That method seeds first-run defaults once, runs the saved-value
 * conversion, overlays the favorite's rifle data, then resolves a bullet to set weight and drag
 * data. Calculate4Dof reads those values back through LocalSettings and runs
 * FourDofEngine.HTE_Analysis. The host must assign the three static delegates before either entry
 * point runs, since invoking an unassigned delegate throws NullReferenceException.
 */
using System;
using System.Linq;
using Melvalio.Shared.Models;
using Microsoft.Maui.Storage;

namespace Melvalio.Shared.Helpers
{
    public class HudHelper
    {
        public static string Bc = "BC";
        public static string FourDof = "4DOF";

        /// <summary>
        /// Bullet lookups supplied from outside; GetBulletById may receive an empty id when neither
        /// the favorite nor the BulletId preference holds one.
        /// </summary>
        public static Func<string, Bullet> GetBulletById;
        public static Func<Bullet> GetFirst4DofBullet;
        public static Func<Bullet> GetFirstBcBullet;

        public static void InitializeHud(Favorite favorite, bool isStandard)
        {
            // A favorite's own units win; without a favorite the stored InputUnits and OutputUnits
            // preferences are used, falling back to 0 when absent.
            var units = (UnitOfMeasure)(favorite == null ? Preferences.Get("InputUnits", 0) : favorite.InputUnits);
            var outputUnits = (UnitOfMeasure)(favorite == null ? Preferences.Get("OutputUnits", 0) : favorite.OutputUnits);
            InitializeValues(favorite, units, outputUnits, isStandard);
        }

        static void InitializeValues(Favorite favorite, UnitOfMeasure units, UnitOfMeasure outputUnits, bool IsStandard)
        {
            // One-time seeding: the flag is written true at the end of this block, so later calls
            // skip it and edited values survive. Because Engine gives an empty prefix, both modes
            // share the flag and values, and the defaults come from whichever mode runs first.
            if (Preferences.Get(Engine(IsStandard) + "HasOverridenDefaults", false) == false)
            {
                Preferences.Set(Engine(IsStandard) + "MaxRange", InputNames.MaxRangeDefault(units, IsStandard));
                Preferences.Set(Engine(IsStandard) + "ZeroRange", InputNames.ZeroRangeDefault(units, IsStandard));
                Preferences.Set(Engine(IsStandard) + "WindSpeed", InputNames.WindSpeedDefault(units, IsStandard));
                Preferences.Set(Engine(IsStandard) + "Distance", InputNames.DistanceDefault(units, IsStandard));
                Preferences.Set(Engine(IsStandard) + "Altitude", InputNames.AltitudeDefault(units, IsStandard));
                Preferences.Set(Engine(IsStandard) + "Pressure", InputNames.PressureDefault(units, IsStandard));
                Preferences.Set(Engine(IsStandard) + "Temperature", InputNames.TemperatureDefault(units, IsStandard));
                Preferences.Set(Engine(IsStandard) + "Interval", InputNames.IntervalDefault(units, IsStandard));
                Preferences.Set(Engine(IsStandard) + "Weight", 75f);
                Preferences.Set(Engine(IsStandard) + "BaselineTemperature", InputNames.BaselineTemperatureDefault(units));
                Preferences.Set(Engine(IsStandard) + "MVelocity", InputNames.MVelocityDefault(units, IsStandard));
                Preferences.Set(Engine(IsStandard) + "SightHeight", InputNames.SightHeightDefault(units, IsStandard));
                Preferences.Set(Engine(IsStandard) + "BoreDiameter", InputNames.BoreDiameterDefault(units));
                Preferences.Set(Engine(IsStandard) + "BarrelTwist", InputNames.BarrelTwistDefault(units));
                Preferences.Set(Engine(IsStandard) + "AxialFormFactor", 1f);
                Preferences.Set(Engine(IsStandard) + "UseZeroAngle", false);
                Preferences.Set(Engine(IsStandard) + "ZeroRange", InputNames.ZeroRangeDefault(units, IsStandard));
                Preferences.Set(Engine(IsStandard) + "HasOverridenDefaults", true);
            }
            // Runs after seeding and before the favorite overlay, so the values written from the
            // favorite below do not pass through this conversion.
            LocalSettings.ConvertSavedValues(units, outputUnits, IsStandard);
            if (favorite != null)
            {
                Preferences.Set(Engine(IsStandard) + "MVelocity", (float)favorite.MVelocity);
                Preferences.Set(Engine(IsStandard) + "SightHeight", (float)favorite.SightHeight);
                Preferences.Set(Engine(IsStandard) + "BoreDiameter", (float)favorite.BoreDiameter);
                Preferences.Set(Engine(IsStandard) + "BarrelTwist", (float)favorite.BarrelTwist);
                Preferences.Set(Engine(IsStandard) + "AxialFormFactor", (float)favorite.AxialFormFactor);
                Preferences.Set(Engine(IsStandard) + "UseZeroAngle", favorite.UseZeroAngle);
                // The favorite's ZeroRange doubles as an angle. With UseZeroAngle true and
                // ZeroRange 2.5, ZeroAngle becomes 2.5 and ZeroRange resets to its default. With
                // it false, ZeroAngle is 0 and ZeroRange is 2.5.
                Preferences.Set(Engine(IsStandard) + "ZeroAngle", favorite.UseZeroAngle ? (float)favorite.ZeroRange : 0f);
                Preferences.Set(Engine(IsStandard) + "ZeroRange", favorite.UseZeroAngle ? InputNames.ZeroRangeDefault(units, IsStandard) : (float)favorite.ZeroRange);
                Preferences.Set(Engine(IsStandard) + "SensitivityFactor", (float)favorite.SensitivityFactor);
                Preferences.Set(Engine(IsStandard) + "BaselineTemperature", (float)favorite.BaselineTemperature);
                Preferences.Set(Engine(IsStandard) + "TemperatureEffects", favorite.HasSensitivityFactor);
            }
            else
            {
                // Without a favorite, temperature sensitivity is reset: factor 1, effects off, and
                // the baseline back to the default for the input units.
                Preferences.Set(Engine(IsStandard) + "SensitivityFactor", 1f);
                Preferences.Set(Engine(IsStandard) + "BaselineTemperature", InputNames.BaselineTemperatureDefault(units));
                Preferences.Set(Engine(IsStandard) + "TemperatureEffects", false);
            }

            Bullet bullet = null;

            // True when there is no favorite or the favorite is 4DOF; only a favorite with
            // IsFourDof false skips the lookup, which leaves bullet null.
            if (favorite?.IsFourDof != false)
            {
                var bulletId = favorite?.BulletId ?? Preferences.Get("BulletId", "");
                bullet = GetBulletById(bulletId);
                if (bullet == null)
                {
                    // The fallback takes the first bullet of the library for the mode: BC-based
                    // when standard, 4DOF otherwise.
                    if (IsStandard)
                    {
                        bullet = GetFirstBcBullet();
                    }
                    else {
                        bullet = GetFirst4DofBullet();
                    }
                }
            }

            // Reached for non-4DOF favorites or when even the fallback found nothing; with no
            // favorite either, Weight keeps whatever was stored before.
            if (bullet == null)
            {
                if (favorite != null)
                {
                    // float.Parse uses the current culture and nothing catches here, so a
                    // non-numeric Weight string throws out of InitializeHud.
                    Preferences.Set(Engine(IsStandard) + "Weight", float.Parse(favorite.Weight));
                    if (!favorite.IsFourDof)
                    {
                        // The chosen coefficient is formatted to text and parsed back to float;
                        // these two keys are written without the Engine prefix.
                        Preferences.Set("BallisticCoefficient", float.Parse(favorite.UseG1 ? favorite.G1Coefficient.ToString() : favorite.G7Coefficient.ToString()));
                        Preferences.Set("DragFunction", favorite.UseG1 ? "G1" : "G7");
                    }
                }
            }
            else
            {
                Preferences.Set(Engine(IsStandard) + "Weight", (float)bullet.Weight);
                if (favorite != null && !favorite.IsFourDof)
                {
                    Preferences.Set("BallisticCoefficient", (float)(favorite.UseG1 ? bullet.G1Coefficient : bullet.G7Coefficient));
                    Preferences.Set("DragFunction", favorite.UseG1 ? "G1" : "G7");
                }
            }
        }

        // Both engines' settings are read under their plain names (LocalSettings, Inputs)
        static string Engine(bool isStandard)
        {
            return "";
        }

        /// <summary>
        /// Sets the table interval to the requested distance, runs the 4DOF analysis and returns
        /// one row; any exception during analysis or row selection yields null.
        /// </summary>
        public static HTE_OutputParams Calculate4Dof(Favorite favorite)
        {
            var bullet = GetBulletById("");
            var input = LocalSettings.Get4DOFInputFromStorage(bullet, favorite);
            // originalInput comes from a separate read; its Interval is set to the requested
            // distance below, and that value is what a row's range is matched against.
            var originalInput = LocalSettings.Get4DOFInputFromStorage(bullet, favorite);
            var outputRows = new HTE_OutputRows();
            input.UserInput.Interval = originalInput.UserInput.Interval = input.UserInput.Distance;

            // Distances under 100 run with distance and max range 100 at interval 1. For example,
            // a requested 50 is computed that way, and then the row whose clamped range equals 50
            // is chosen.
            if (input.UserInput.Distance < 100)
            {
                input.UserInput.Distance = 100;
                input.UserInput.MaximumRange = 100;
                input.UserInput.Interval = 1;
            }

            try
            {
                FourDofEngine.HTE_Analysis(input.UserInput, input.BulletInput, outputRows);
                // When the clamped interval is 1, as on the short-distance path, the row is
                // searched by clamped range and is null if none matches. Otherwise the third row
                // is taken, and an index past the end throws and is caught below.
                var resultRow = ObnoliaMath.Clamp(input.UserInput.Interval, 0f, 10000f, 0) == 1 ? outputRows.MelvalioResults.FirstOrDefault(m => ObnoliaMath.Clamp(m.Range, 0f, 10000f, 0) == originalInput.UserInput.Interval) : outputRows.MelvalioResults[2];
                return resultRow;
            }
            catch (Exception)
            {
            }

            return null;
        }
    }
}
