/*
 * Builds a table of 21 axial form factors from 0.90 to 1.10 in steps of 0.01, each with its
 * come-up in MOA, milliradians and inches. For each row it reads the stored calculation input and
 * overlays the favorite's rifle data and the row's factor. When the favorite's units differ from
 * those of the last calculation, it converts the stored atmosphere and distance values. It then
 * runs the four-degree-of-freedom calculation. Unlike GetInputs in
 * AxialFormFactorCalculationResult, it also passes the model through the favorite's sensitivity
 * adjustment.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melvalio.Shared.Models
{
    public class AxialFormFactorViewModel
    {
        public float AxialFormFactor { get; set; }

        public float ComeUpMoa { get; set; }

        public float ComeUpMrads { get; set; }

        public float ComeUpInches { get; set; }

        #region Static Functions
        public static List<AxialFormFactorViewModel> GetAxialFormFactors(Bullet bullet, Favorite favorite)
        {
            var values = new List<AxialFormFactorViewModel>();
            // Range(90, 21) gives 90 to 110, so the factors are 0.90 to 1.10. The loop bound of 21
            // matches that count.
            var axialFormFactors = Enumerable.Range(90, 21).ToList().Select(m => m/100.0f).ToList();
            for (int i = 0; i < 21; i++)
            {
                var value = new AxialFormFactorViewModel();
                value.AxialFormFactor = axialFormFactors[i];
                // If the bullet or favorite is null, all 21 rows are still returned, each with its
                // factor and zero come-ups.
                if (favorite != null && bullet != null)
                {
                    var model = LocalSettings.Get4DOFInputFromStorage(bullet, favorite);
                    var preferenceModel = LocalSettings.Get4DOFInputFromStorage(bullet, favorite);

                    model.UserInput.GunBoreDiameter = (float) favorite.BoreDiameter;
                    model.UserInput.GunBarrelTwist = (float) favorite.BarrelTwist;
                    model.UserInput.MuzzleVelocity = (float) favorite.MVelocity;
                    // The adjustment receives the model with the favorite's bore, twist and
                    // velocity already set. Its return value replaces model before the sight and
                    // zero values are applied.
                    model = LocalSettings.AdjustForSensitivityFactor(model, favorite);
                    model.UserInput.SightHeight = (float) favorite.SightHeight;
                    model.UserInput.ZeroRange = (float) favorite.ZeroRange;
                    model.UserInput.ZeroRangeOption = favorite.UseZeroAngle ? 2 : 1;
                    model.UserInput.AxialForceFormFactor = value.AxialFormFactor;
                    // Both preferences default to 0 when unset. A mismatch with the favorite's
                    // units triggers the conversions below.
                    var lastInputs = Microsoft.Maui.Storage.Preferences.Get("LastCalculationInputUnits", 0);
                    var lastOutputs = Microsoft.Maui.Storage.Preferences.Get("LastCalculationOutputUnits", 0);

                    if ((int) favorite.InputUnits != lastInputs)
                    {
                        model.UserInput.AirPressure =
                            LocalSettings.ConvertValue("Pressure", model.UserInput.AirPressure,
                                (UnitOfMeasure) favorite.InputUnits);
                        model.UserInput.AirTemperature =
                            LocalSettings.ConvertValue("Temperature", model.UserInput.AirTemperature,
                                (UnitOfMeasure) favorite.InputUnits);
                    }

                    if ((int) favorite.OutputUnits != lastOutputs)
                    {
                        model.UserInput.Distance =
                            LocalSettings.ConvertValue("Distance", model.UserInput.Distance,
                                (UnitOfMeasure) favorite.OutputUnits);
                        model.UserInput.ZeroRange =
                            LocalSettings.ConvertValue("ZeroRange", model.UserInput.ZeroRange,
                                (UnitOfMeasure) favorite.OutputUnits);
                    }

                    // MOA is passed as the selected unit, but all three come-up units are copied
                    // into the row.
                    var result = new HteHelper().CalculateHud4DofFromInput(model, preferenceModel, ResultsIn.MOA);
                    value.ComeUpMoa = result.ComeUpMoa;
                    value.ComeUpMrads = result.ComeUpMrads;
                    value.ComeUpInches = result.ComeUpInches;
                }
                values.Add(value);
            }

            return values;
        }
        #endregion
    }
}
