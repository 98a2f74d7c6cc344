/*
 * The result of a four-degree-of-freedom calculation. It holds come-up, wind drift and lead in
 * MOA, milliradians and inches, plus selected values, a status and the selected unit. ComeUp and
 * Lead pick a field by unit. WindDrift also subtracts WindDriftCorrection, which reads a stored
 * impact windage in MOA from preferences and converts it to the requested unit.
 */
using Melvalio.Shared.UnitConversion;
using Microsoft.Maui.Storage;

namespace Melvalio.Shared.Models
{
    public class Hud4DofCaluclationResult
    {
        public float WindDriftSelected { get; set; }
        public float ComeUpSelected { get; set; }
        public float LeadSelected { get; set; }
        public float WindDriftMoa { get; set; }
        public float ComeUpMoa { get; set; }
        public float WindDriftMrads { get; set; }
        public float ComeUpMrads { get; set; }
        public float WindDriftInches { get; set; }
        public float ComeUpInches { get; set; }

        public float LeadInches { get; set; }
        public float LeadMoa { get; set; }
        public float LeadMrads { get; set; }
        public HTE_Status Status { get; set; }
        public ResultsIn SelectedResultsIn { get; set; }

        /// <summary>
        /// Subtracts the correction for the same unit from the stored drift. Any unit other than
        /// MRADS or MOA is read as inches.
        /// </summary>
        public float WindDrift(ResultsIn resultsIn, UnitOfMeasure inputUnits, UnitOfMeasure outputUnits, float distance, bool isStandard, bool isZeroRange)
        {
            var correction = WindDriftCorrection(resultsIn, inputUnits, outputUnits, distance, isZeroRange);
            switch (resultsIn)
            {
                case ResultsIn.MRADS:
                    return WindDriftMrads - correction;
                case ResultsIn.MOA:
                    return WindDriftMoa - correction;
            }

            return WindDriftInches - correction;

        }

        public float ComeUp(ResultsIn resultsIn)
        {
            switch (resultsIn)
            {
                case ResultsIn.MRADS:
                    return ComeUpMrads;
                case ResultsIn.MOA:
                    return ComeUpMoa;
            }

            return ComeUpInches;
        }

        public float Lead(ResultsIn resultsIn)
        {
            switch (resultsIn)
            {
                case ResultsIn.MRADS:
                    return LeadMrads;
                case ResultsIn.MOA:
                    return LeadMoa;
            }

            return LeadInches;
        }

        /// <summary>
        /// An unset ImpactWindage preference gives 0, so no correction. The stored value is treated
        /// as MOA. For MRADS and inches it is converted through ResultsInConversion, using the
        /// distance and whether the input and output units are metric.
        /// </summary>
        public static float WindDriftCorrection(ResultsIn resultsIn, UnitOfMeasure inputUnits, UnitOfMeasure outputUnits, float distance, bool isZeroRange)
        {
            float corection = 0;
            var impactWindage = Preferences.Get("ImpactWindage", 0.0f);
            if (resultsIn == ResultsIn.MOA)
            {
                corection = impactWindage;
            }

            if (resultsIn == ResultsIn.MRADS)
            {
                corection = ResultsInConversion.From(ResultsIn.MOA, impactWindage, inputUnits == UnitOfMeasure.Metric, outputUnits == UnitOfMeasure.Metric, distance).As(ResultsIn.MRADS, distance, inputUnits == UnitOfMeasure.Metric, outputUnits == UnitOfMeasure.Metric);
            }

            if (resultsIn == ResultsIn.Inches)
            {
                corection = ResultsInConversion.From(ResultsIn.MOA, impactWindage, inputUnits == UnitOfMeasure.Metric, outputUnits == UnitOfMeasure.Metric, distance).As(ResultsIn.Inches, distance, inputUnits == UnitOfMeasure.Metric, outputUnits == UnitOfMeasure.Metric);
            }

            // The sign depends on isZeroRange. Example: a stored 0.4 MOA gives 0.4 at zero range
            // and -0.4 otherwise, so WindDrift then adds 0.4.
            return corection * (isZeroRange ? 1 : -1);
        }
    }
}
