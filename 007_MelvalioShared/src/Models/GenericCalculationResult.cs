/*
 * Holds come-up, wind drift and lead in MOA, milliradians and inches in one shape, filled from
 * either a Hud4DofCaluclationResult or a FourDofOutput. Callers read values by unit through ComeUp
 * and WindDrift. WindDrift can remove the stored impact-windage correction computed by
 * Hud4DofCaluclationResult.WindDriftCorrection.
 */
using Melvalio.Shared.UnitConversion;

namespace Melvalio.Shared.Models
{
    public class GenericCalculationResult
    {
        public float WindDriftMoa { get; set; }

        public float ComeUpMoa { get; set; }

        public float LeadMoa { get; set; }

        public float WindDriftMrads { get; set; }

        public float ComeUpMrads { get; set; }

        public float LeadMrads { get; set; }

        public float WindDriftInches { get; set; }

        public float ComeUpInches { get; set; }

        public float LeadInches { get; set; }

        public GenericCalculationResult(Hud4DofCaluclationResult result)
        {
            ComeUpMoa = result.ComeUpMoa;
            WindDriftMoa = result.WindDriftMoa;
            ComeUpMrads = result.ComeUpMrads;
            WindDriftMrads = result.WindDriftMrads;
            ComeUpInches = result.ComeUpInches;
            WindDriftInches = result.WindDriftInches;
            LeadMoa = result.LeadMoa;
            LeadMrads = result.LeadMrads;
            LeadInches = result.LeadInches;
        }

        /// <summary>
        /// Come-up and windage are taken from FourDofOutput's static helpers once per unit. Lead is
        /// always zero on this path.
        /// </summary>
        public GenericCalculationResult(FourDofOutput result)
        {
            ComeUpMoa = (float)FourDofOutput.GetStandardComeUp(result, ResultsIn.MOA);
            WindDriftMoa = (float)FourDofOutput.GetStandardWindage(result, ResultsIn.MOA);
            ComeUpMrads = (float)FourDofOutput.GetStandardComeUp(result, ResultsIn.MRADS);
            WindDriftMrads = (float)FourDofOutput.GetStandardWindage(result, ResultsIn.MRADS);
            ComeUpInches = (float)FourDofOutput.GetStandardComeUp(result, ResultsIn.Inches);
            WindDriftInches = (float)FourDofOutput.GetStandardWindage(result, ResultsIn.Inches);
            LeadMoa = 0;
            LeadMrads = 0;
            LeadInches = 0;
        }

        /// <summary>
        /// When isStandard is true, every correction is 0 and the raw drift is returned. Otherwise
        /// all three corrections are computed and the one for resultsIn is subtracted. Example: a
        /// drift of 3.0 MOA with a stored impact windage of 0.5 gives 2.5 when isZeroRange is true,
        /// and 3.5 when it is false, because the correction's sign flips.
        /// </summary>
        public float WindDrift(ResultsIn resultsIn, UnitOfMeasure inputUnits, UnitOfMeasure outputUnits, float distance, bool isStandard, bool isZeroRange)
        {
            var MoaCorection = isStandard ? 0 : Hud4DofCaluclationResult.WindDriftCorrection(ResultsIn.MOA, inputUnits, outputUnits, distance, isZeroRange);
            var MradCorection = isStandard ? 0 : Hud4DofCaluclationResult.WindDriftCorrection(ResultsIn.MRADS, inputUnits, outputUnits, distance, isZeroRange);
            var inchCorection = isStandard ? 0 : Hud4DofCaluclationResult.WindDriftCorrection(ResultsIn.Inches, inputUnits, outputUnits, distance, isZeroRange);

            switch (resultsIn)
            {

                case ResultsIn.MRADS:
                    return WindDriftMrads - MradCorection;
                case ResultsIn.MOA:
                    return WindDriftMoa - MoaCorection;
            }

            // Any unit other than MRADS or MOA is read as inches.
            return WindDriftInches - inchCorection;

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

            // As in WindDrift, any unit other than MRADS or MOA falls through to inches.
            return ComeUpInches;
        }
    }
}
