/*
 * Converts a scope correction between MOA, milliradians and a linear size at a range, through one
 * stored value in milliradians: From divides the input into mrads and As multiplies them out to
 * the wanted unit.
 */
using UnitsNet;
using UnitsNet.Units;

namespace Melvalio.Shared.UnitConversion
{
    public class ResultsInConversion
    {
        // MOA per milliradian, the engine's ScopeAdj (FourDofEngine.HTE_Analysis)
        private const float MoaPerMrad = 3.438f;

        /// <summary>
        /// The correction in milliradians, fixed at construction; only From creates instances.
        /// </summary>
        private readonly float mrads;

        private ResultsInConversion(float mrads)
        {
            this.mrads = mrads;
        }

        // Inches (cm when isMetric) at distance in yards (meters when isMetricRange)
        public static ResultsInConversion From(ResultsIn from, float value, bool isMetric, bool isMetricRange, float distance)
        {
            switch (from)
            {
                case ResultsIn.MOA:
                    return new ResultsInConversion(value / MoaPerMrad);
                case ResultsIn.MRADS:
                    return new ResultsInConversion(value);
                default:
                    // Any value other than MOA and MRADS is linear: at 100 yards in inches,
                    // LinearPerMrad gives 3600 / 1000 = 3.6, so 7.2 inches becomes 2 mrads; a
                    // distance of 0 makes the divisor 0.
                    return new ResultsInConversion(value / LinearPerMrad(distance, isMetric, isMetricRange));
            }
        }

        public float As(ResultsIn to, float distance, bool isMetric, bool isMetricRange)
        {
            switch (to)
            {
                case ResultsIn.MOA:
                    return mrads * MoaPerMrad;
                case ResultsIn.MRADS:
                    return mrads;
                default:
                    return mrads * LinearPerMrad(distance, isMetric, isMetricRange);
            }
        }

        // one milliradian subtends a thousandth of the range
        private static float LinearPerMrad(float distance, bool isMetric, bool isMetricRange)
        {
            var range = Length.From(distance, isMetricRange ? LengthUnit.Meter : LengthUnit.Yard);
            return (float)range.As(isMetric ? LengthUnit.Centimeter : LengthUnit.Inch) / 1000f;
        }
    }
}
