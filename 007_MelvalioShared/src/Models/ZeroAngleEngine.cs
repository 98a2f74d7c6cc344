/*
 * Runs the 4DOF engine once at a single range and returns the angle read from QEatZeroRange in
 * degrees, together with windage and come-up for a recorded impact. Calculate builds a
 * FourDofInput from the bullet's aerodynamic tables or from engine defaults. It then corrects the
 * unit-sensitive weather inputs, parses the remaining text inputs and converts the impact offsets
 * to inches. Finally it runs FourDofEngine.HTE_Analysis on a worker thread and reads results from
 * the inputs and output rows.
 */
using Melvalio.Shared;
using Melvalio.Shared.Extensions;
using Melvalio.Shared.UnitConversion;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Span = UnitsNet.Length;
using UnitsNet;

namespace Melvalio.Shared.Models
{
    public class ZeroAngleEngine
    {
        public async static Task<ZeroAngleResult> Calculate(Bullet bullet, UnitOfMeasure units,
            UnitOfMeasure outputUnits,
            string altitude, string temperature, string humdiity, string muzzleVelocity, string shootingAngle, string sightHeight, string windSpeed,
            string pressure, string windDirection, string barrelTwist, string axialFormFactor, string maxRange, float boreDiameter,
            string impactHeight, string impactWindage, Action error, Ammunition ammo)
        {
            var inputs = new FourDofInput();
            // A null bullet or a missing MachNumber selects the engine defaults from GetBcInputs;
            // that branch leaves UnitsOption and RangeUnitsOption as GetBcInputs sets them.
            if (bullet?.MachNumber == null)
            {
                var result = new HteHelper().GetBcInputs(null, outputUnits, null, null);
                inputs = result.Item1;
            }
            else
            {
                inputs.BulletInput.AxialInertia = (float)bullet.AxialInertia;
                inputs.BulletInput.RefDiameter = (float)bullet.ReferenceDiameter;
                inputs.BulletInput.CGPosition = (float)bullet.CgPosition;
                inputs.BulletInput.GyroStableMinTwist = (float)bullet.GyroStableMinTwist;
                inputs.BulletInput.TransInertia = (float)bullet.TransverseInertia;
                // Each coefficient table is a JSON float list, and ToFloatArray appends a trailing
                // 0 to every one.
                inputs.BulletInput.MachNo = ToFloatArray(bullet.MachNumber);
                inputs.BulletInput.CX0 = ToFloatArray(bullet.ZeroYawDrag);
                inputs.BulletInput.CX2 = ToFloatArray(bullet.YawDrag);
                inputs.BulletInput.CNa = ToFloatArray(bullet.NormalForce);
                inputs.BulletInput.CYpa = ToFloatArray(bullet.MagnusForce);
                inputs.BulletInput.Cma = ToFloatArray(bullet.PitchingMomemnt);
                inputs.BulletInput.Cmq = ToFloatArray(bullet.PitchDampingMoment);
                inputs.BulletInput.Clp = ToFloatArray(bullet.RollDampingMoment);
                inputs.BulletInput.Cnp00 = ToFloatArray(bullet.MagnusMoment0);
                inputs.BulletInput.Cnp01 = ToFloatArray(bullet.MagnusMoment1);
                inputs.BulletInput.Cnp02 = ToFloatArray(bullet.MagnusMoment2);
                inputs.BulletInput.Cnp03 = ToFloatArray(bullet.MagnusMoment3);
                inputs.BulletInput.Cnp04 = ToFloatArray(bullet.MagnusMoment4);
                inputs.BulletInput.Cnp05 = ToFloatArray(bullet.MagnusMoment5);
                inputs.BulletInput.Cnp75 = ToFloatArray(bullet.MagnusMoment75);
                inputs.BulletInput.Cnp10 = ToFloatArray(bullet.MagnusMoment10);

                // Unit options are 1-based: UsStandard becomes 1 and Metric 2, the same offset the
                // saved HUD constructors subtract.
                inputs.UserInput.UnitsOption = (int)units + 1;
                inputs.UserInput.RangeUnitsOption = (int)outputUnits + 1;
            }

            // Wind speed, altitude, pressure and temperature go through CorrectCustomUnitVariables
            // along with the input units; the other strings are parsed directly with ToFloat.
            inputs = LocalSettings.CorrectCustomUnitVariables(
                inputs,
                units,
                windSpeed.ToFloat(), altitude.ToFloat(), pressure.ToFloat(), temperature.ToFloat());

            inputs.UserInput.Humidity = humdiity.ToFloat();
            inputs.UserInput.MuzzleVelocity = muzzleVelocity.ToFloat();
            inputs.UserInput.ShootingAngle = shootingAngle.ToFloat();
            inputs.UserInput.SightHeight = sightHeight.ToFloat();
            // maxRange fills distance, zero range, interval, maximum range and zero target
            // distance, so the run covers a single range equal to the zero distance.
            inputs.UserInput.Distance = maxRange.ToFloat();
            inputs.UserInput.WindAngle = windDirection.ToFloat();
            inputs.UserInput.ZeroRange = maxRange.ToFloat();
            // Projectile weight comes from the ammunition first, then the bullet; with neither, it
            // keeps whatever the inputs already held.
            if (ammo != null)
            {
                inputs.UserInput.ProjectileWeight = (float)ammo.Weight;
            }
            else if (bullet != null)
            {
                inputs.UserInput.ProjectileWeight = (float)bullet.Weight;
            }
            // Setting CoriolisOption to 0 turns earth-based effects off, matching the == 1 test in
            // SavedFourDofHud.
            inputs.UserInput.CoriolisOption = 0;
            inputs.UserInput.GunBarrelTwist = barrelTwist.ToFloat();
            inputs.UserInput.AxialForceFormFactor = axialFormFactor.ToFloat();
            inputs.UserInput.GunBoreDiameter = boreDiameter;
            inputs.UserInput.Interval = maxRange.ToFloat();
            inputs.UserInput.MaximumRange = maxRange.ToFloat();
            inputs.UserInput.ZeroAngleIterOption = 1;
            // impact location inputs
            var impactHt = impactHeight.ToFloat();
            // The impact height is read in the unit saved under the UserImpactHeighttUnit
            // preference, or MOA when that key is absent, and converted to inches at maxRange.
            var impactHt2 = ResultsInConversion.From((ResultsIn)Preferences.Get("UserImpactHeighttUnit", (int)ResultsIn.MOA), impactHt, units == UnitOfMeasure.Metric,
            outputUnits == UnitOfMeasure.Metric, maxRange.ToFloat()).As(ResultsIn.Inches,
            maxRange.ToFloat(), units == UnitOfMeasure.Metric, outputUnits == UnitOfMeasure.Metric);
            inputs.UserInput.ImpactHtAtZeroTargDist = impactHt2;
            inputs.UserInput.ZeroTargetDistance = maxRange.ToFloat();

            return await Task.Run(() =>
            {
                var engineResult = new HTE_OutputRows();
                var statusResult = FourDofEngine.HTE_Analysis(inputs.UserInput, inputs.BulletInput, engineResult);

                // Any non-zero status calls the error callback and returns ZeroAngle
                // float.MinValue, which callers must treat as failure; ComeUp and Windage are left
                // unset.
                if (statusResult != 0)
                {
                    error?.Invoke();
                    return new ZeroAngleResult() { ZeroAngle = float.MinValue };
                }
                var result = new ZeroAngleResult();

                var impactWindageValue = impactWindage.ToFloat();
                // Impact windage is converted to inches the same way, using the
                // UserImpactWindageUnit preference.
                var impactWindageConverted = ResultsInConversion.From((ResultsIn)Preferences.Get("UserImpactWindageUnit", (int)ResultsIn.MOA),
                    impactWindageValue, units == UnitOfMeasure.Metric, outputUnits == UnitOfMeasure.Metric, maxRange.ToFloat()).As(ResultsIn.Inches, maxRange.ToFloat(), units == UnitOfMeasure.Metric,
                    outputUnits == UnitOfMeasure.Metric);

                var windage = FourDofOutput.GetWindage(
                     inputs,
                     engineResult.MelvalioResults[2],
                     ResultsIn.Inches, "");
                // Windage is the negated impact windage minus the engine's windage from the third
                // result row, rounded to 2 places: impact 1.5 and engine 0.25 give -1.75.
                result.Windage = (float)Math.Round(impactWindageConverted * -1 - windage, 2, MidpointRounding.AwayFromZero);
                var comeup = FourDofOutput.GetTotalComeUp(
                    inputs,
                    engineResult.MelvalioResults[2],
                    ResultsIn.Inches);
                // A positive come-up is labelled Low, and zero or negative is labelled High. The
                // magnitude is shown with at most 3 decimals and an inch mark, so 1.25 gives Low
                // 1.25 and -0.5 gives High 0.5.
                result.ComeUp = (Math.Sign(comeup) == 1 ? "Low " : "High ") + Math.Abs(comeup).ToString("0.###") + "\"";

                // QEatZeroRange is read from the inputs after the analysis, in radians, and
                // converted to degrees rounded to 5 places.
                var angle = (float)Math.Round(Angle.FromRadians(inputs.UserInput.QEatZeroRange).Degrees, 5, MidpointRounding.AwayFromZero);
                result.ZeroAngle = angle;
                return result;

            });
        }

        private static float[] ToFloatArray(string json)
        {
            // Deserializes a JSON float list and appends 0, so [0.1, 0.2] becomes [0.1, 0.2, 0].
            var jsonArray = JsonConvert.DeserializeObject<List<float>>(json);
            jsonArray.Add(0);
            return jsonArray.ToArray();
        }
    }

    public class ZeroAngleResult
    {
        /// <summary>
        /// Degrees of the zero angle, or float.MinValue when the engine failed.
        /// </summary>
        public float ZeroAngle { get; set; }
        public string ComeUp { get; set; }
        public float Windage { get; set; }
    }
}
