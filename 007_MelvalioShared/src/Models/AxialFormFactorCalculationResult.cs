/*
 * Finds the axial form factor at which a 4-DOF ballistic solver's predicted come-up comes closest
 * to a target value. A binary search runs over candidate factors from 0.900 to 1.100. For each
 * candidate, solver inputs are built from stored settings plus a favorite, the calculation runs,
 * and the come-up is read in the caller's chosen units. The closest candidate is kept, and the
 * result is marked invalid when it sits at a range limit while the target lies beyond that limit.
 * The impact-location entry point first turns an impact offset into a target come-up, then runs
 * the same search.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melvalio.Shared.Models
{
    public class AxialFormFactorCalculationResult
    {
        public float AxialFormFactor { get; set; }

        public float Difference { get; set; }

        public float ComeUp { get; set; }

        public bool IsSolutionValid { get; set; }

        public static AxialFormFactorCalculationResult GetAxialFormFactorFromActualComeUp(Bullet bullet, Favorite favorite, AxialFormFactorNumbers model)
        {
            var minDifference = float.MaxValue;
            // Holds 201 candidates, 900/1000 = 0.900 through 1100/1000 = 1.100 in steps of 0.001;
            // low and high index into this list.
            var axialFormFactors = Enumerable.Range(900, 201).Select(m => m/1000.0f).ToList();
            var result = new AxialFormFactorCalculationResult();
            int low = 0, high = 200, mid;

            if (favorite != null && bullet != null)
            {
                // Set as soon as both inputs exist; only the range check after the loop can clear
                // it.
                result.IsSolutionValid = true;
                while (low <= high)
                {
                    mid = (low + high) / 2;
                    var (model1, preferenceModel) = GetInputs(bullet, favorite, axialFormFactors[mid]);
                    var calculationResult = new HteHelper().CalculateHud4DofFromInput(model1, preferenceModel, ResultsIn.MOA);
                    // The step direction treats predicted come-up as rising with the factor.
                    // Example: low 0 and high 200 give mid 100 (factor 1.000); with a predicted
                    // 10.2 and a target of 10.0, high becomes 99.
                    if (model.Value.GetValueOrDefault() < GetOutputValue(calculationResult, model))
                    {
                        high = mid - 1;
                    }
                    else
                    {
                        low = mid + 1;
                    }

                    // Every probed midpoint is scored because the loop ends when low passes high,
                    // not on an exact hit. The strict < keeps the earlier candidate on ties.
                    float difference = Math.Abs(model.Value.GetValueOrDefault() - GetOutputValue(calculationResult, model));
                    if (difference < minDifference)
                    {
                        minDifference = difference;
                        result.AxialFormFactor = axialFormFactors[mid];
                        result.Difference = minDifference;
                        result.ComeUp = GetOutputValue(calculationResult, model);
                    }
                }
                // The allowed bounds come from an Inputs object built with the favorite's input
                // and output units.
                var resultantInputs = new Inputs((UnitOfMeasure)favorite.InputUnits,  (UnitOfMeasure)favorite.OutputUnits, false);
                // Reruns the solver at the chosen factor to test whether the target lies outside
                // what a factor at the bound can reach.
                if (result.AxialFormFactor <= resultantInputs.AxialFormFactorMin || result.AxialFormFactor >= resultantInputs.AxialFormFactorMax)
                {
                    var (model1, preferenceModel) = GetInputs(bullet, favorite, result.AxialFormFactor);
                    var calculationResult = new HteHelper().CalculateHud4DofFromInput(model1, preferenceModel, ResultsIn.MOA);
                    // At or below the minimum, a target still under the prediction would need a
                    // smaller factor. A null Value never clears the flag, since lifted comparisons
                    // with null are false.
                    if (result.AxialFormFactor <= resultantInputs.AxialFormFactorMin && model.Value < GetOutputValue(calculationResult, model))
                    {
                        result.IsSolutionValid = false;
                    }

                    // Mirror of the minimum case: at or above the maximum, a target still over the
                    // prediction would need a larger factor.
                    if (result.AxialFormFactor >= resultantInputs.AxialFormFactorMax && model.Value > GetOutputValue(calculationResult, model))
                    {
                        result.IsSolutionValid = false;
                    }
                }
            }

            // With a null bullet or favorite, the result keeps its defaults: zeros and
            // IsSolutionValid false.
            return result;
        }

        public static AxialFormFactorCalculationResult GetAxialFormFactorFromImpactLocation(Bullet bullet, Favorite favorite, AxialFormFactorNumbers model)
        {
            if (favorite != null && bullet != null)
            {
                // The favorite's current factor is the baseline for predicting where the shot
                // should land.
                var (model1, preferenceModel) = GetInputs(bullet, favorite, (float)favorite.AxialFormFactor);
                var result = new HteHelper().CalculateHud4DofFromInput(model1, preferenceModel, ResultsIn.MOA);
                var impactChange = GetOutputValue(result, model);
                // Target = predicted minus observed. Example: predicted 12.0 with an impact of 0.5
                // gives a target come-up of 11.5.
                impactChange -= model.Value.GetValueOrDefault();
                // Overwrites Value on the caller's own model object before the search reuses it.
                model.Value = impactChange;
                return GetAxialFormFactorFromActualComeUp(bullet, favorite, model);
            }

            return new AxialFormFactorCalculationResult();
        }

        private static float GetOutputValue(Hud4DofCaluclationResult result, AxialFormFactorNumbers model)
        {
            // Any unit other than the three handled yields a come-up of 0.
            float comeUp = 0;
            switch (model.Units)
            {
                case ResultsIn.MOA:
                    comeUp = result.ComeUpMoa;
                    break;
                case ResultsIn.MRADS:
                    comeUp = result.ComeUpMrads;
                    break;
                case ResultsIn.Inches:
                    comeUp = result.ComeUpInches;
                    break;
            }

            return comeUp;
        }

        private static (FourDofInput model, FourDofInput preferenceModel) GetInputs(Bullet bullet, Favorite favorite, float axialFormFactor)
        {
            // Loaded twice, so preferenceModel is returned without the adjustments below.
            var model = LocalSettings.Get4DOFInputFromStorage(bullet, favorite);
            var preferenceModel = LocalSettings.Get4DOFInputFromStorage(bullet, favorite);

            model.UserInput.GunBoreDiameter = (float)favorite.BoreDiameter;
            model.UserInput.GunBarrelTwist = (float)favorite.BarrelTwist;
            model.UserInput.MuzzleVelocity = (float)favorite.MVelocity;
            model = LocalSettings.AdjustForSensitivityFactor(model, favorite);
            model.UserInput.SightHeight = (float)favorite.SightHeight;
            model.UserInput.ZeroRange = (float)favorite.ZeroRange;
            model.UserInput.ZeroRangeOption = favorite.UseZeroAngle ? 2 : 1;
            model.UserInput.AxialForceFormFactor = axialFormFactor;
            // Both keys read as 0 when they have never been stored.
            var lastInputs = Microsoft.Maui.Storage.Preferences.Get("LastCalculationInputUnits", 0);
            var lastOutputs = Microsoft.Maui.Storage.Preferences.Get("LastCalculationOutputUnits", 0);

            // Stored pressure and temperature are converted into the favorite's input units only
            // when those differ from the last recorded input units.
            if ((int)favorite.InputUnits != lastInputs)
            {
                model.UserInput.AirPressure =
                    LocalSettings.ConvertValue("Pressure", model.UserInput.AirPressure, (UnitOfMeasure)favorite.InputUnits);
                model.UserInput.AirTemperature =
                    LocalSettings.ConvertValue("Temperature", model.UserInput.AirTemperature, (UnitOfMeasure)favorite.InputUnits);
            }

            // ZeroRange was just set from the favorite and is still converted here whenever the
            // output units differ.
            if ((int)favorite.OutputUnits != lastOutputs)
            {
                model.UserInput.Distance =
                    LocalSettings.ConvertValue("Distance", model.UserInput.Distance, (UnitOfMeasure)favorite.OutputUnits);
                model.UserInput.ZeroRange =
                    LocalSettings.ConvertValue("ZeroRange", model.UserInput.ZeroRange, (UnitOfMeasure)favorite.OutputUnits);
            }

            return (model, preferenceModel);
        }
    }
}
