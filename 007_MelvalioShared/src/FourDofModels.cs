/*
 * Holds the inputs and outputs of the FourDof solver and turns raw HTE_OutputParams into displayed
 * figures. FourDofInput bundles user, projectile and lead parameters. The static helpers read its
 * options, pick the MOA, MRADS or Inches field of the solver output that matches ResultsIn, and
 * apply corrections such as gyroscopic drift, vertical wind jump and target lead. Every helper
 * except GetLead returns 0 for an unmatched ResultsIn; GetLead instead hands the value to
 * ResultsInConversion.
 */
using Melvalio.Shared.Models;
using Melvalio.Shared.UnitConversion;
using UnitsNet;
using UnitsNet.Units;

namespace Melvalio.Shared
{
    public class FourDofInput
    {
        public HTE_UserInputParams UserInput { get; set; }
        public HTE_ProjParams BulletInput { get; set; }
        public LeadParams LeadInput { get; set; }
        
        /// <summary>
        /// All three parameter objects are created here, so a new FourDofInput never has null
        /// members, though the public setters can still replace them with null.
        /// </summary>
        public FourDofInput()
        {
            UserInput = new HTE_UserInputParams();
            BulletInput = new HTE_ProjParams();
            LeadInput = new LeadParams();
        }
    }

    public class FourDofOutput
    {
        public double Range { get; set; }
        public double TotalComeUp { get; set; }
        public double TotalWindage { get; set; }
        public double Gyro { get; set; }
        public double NoWindTrajectory { get; set; }
        

        public double AerodynamicJump { get; set; }
        public double WindDrift { get; set; }
        public double SpinDrift { get; set; }
        public double Velocity { get; set; }
        public double Energy { get; set; }
        public double TimeOfFlight { get; set; }

        // Standard calculations
        public double StandardWindage { get; set; }
        public double StandardComeUp { get; set; }

        public double StandardComeUpMAO { get; set; }
        public double StandardComeUpMILS { get; set; }
        public double StandardWindageMILS { get; set; }
        public double StandardWindageMOA { get; set; }

        public double Trajectory { get; set; }

        public static float GetWindage(FourDofInput fourDofInput, HTE_OutputParams output, ResultsIn resultsIn, string dragFunction)
        {
            // For G1 or G7, the solver's spin drift is ignored and a gyroscopic term proportional
            // to come-up is added instead. gyroScaled falls linearly with twist: UnitsOption 1
            // with twist 10 gives -0.019 + 0.0475 = 0.0285, while any other option with twist 254
            // gives 0.0475 - 0.01778 = 0.02972.
            if (dragFunction == InputNames.DragFunctionDefault || dragFunction == "G7")
            {
                float gyroScaled = fourDofInput.UserInput.UnitsOption == 1 ? -0.0019f * (float)fourDofInput.UserInput.GunBarrelTwist + 0.0475f : -0.00007f * (float)fourDofInput.UserInput.GunBarrelTwist + 0.0475f;

                switch (resultsIn)
                {
                    case ResultsIn.MOA:
                        return output.WindDriftMOA + output.ComeUpMOA * gyroScaled;
                    case ResultsIn.MRADS:
                        return output.WindDriftMrads + output.ComeUpMrads * gyroScaled;
                    case ResultsIn.Inches:
                        return output.WindDrift + output.Trajectory * gyroScaled;
                    default:
                        return 0;
                }
            }

            // Other drag functions use the solver's own spin drift and simply add it to wind
            // drift.
            float spinDift = 0;
            float windDrift = 0;

            switch (resultsIn)
            {
                case ResultsIn.MOA:
                    spinDift = output.SpinDriftMOA;
                    windDrift = output.WindDriftMOA;
                    break;
                case ResultsIn.MRADS:
                    spinDift = output.SpinDriftMrads;
                    windDrift = output.WindDriftMrads;
                    break;
                case ResultsIn.Inches:
                    spinDift = output.SpinDrift;
                    windDrift = output.WindDrift;
                    break;
            }

            return windDrift + spinDift;
        }

        public static float GetNoWindTrajectory(FourDofInput fourDofInput, HTE_OutputParams output, ResultsIn resultsIn)
        {
            // ZeroRangeOption 1 removes vertical wind jump from the no-wind trajectory, while
            // GetTotalComeUp removes it for option 2 instead. Every other option keeps the term in
            // both figures.
            var vertWindJumpFactor = 1;
            if (fourDofInput.UserInput.ZeroRangeOption == 1) vertWindJumpFactor = 0;

            switch (resultsIn)
            {
                case ResultsIn.MOA:
                    return output.ComeUpMOA - output.VertWindJumpMOA * vertWindJumpFactor;
                case ResultsIn.MRADS:
                    return output.ComeUpMrads - output.VertWindJumpMrads * vertWindJumpFactor;
                case ResultsIn.Inches:
                    return output.Trajectory - output.VertWindJump * vertWindJumpFactor;
                default:
                    return 0;
            }
        }

        public static float GetTotalComeUp(FourDofInput fourDofInput, HTE_OutputParams m, ResultsIn resultsIn)
        {
            var vertWindJumpFactor = 1;
            if (fourDofInput.UserInput.ZeroRangeOption == 2) vertWindJumpFactor = 0;

            switch (resultsIn)
            {
                case ResultsIn.MOA:
                    // Come-up is negated so the returned correction has the opposite sign to the
                    // solver's figure, and vertical wind jump is subtracted along with it.
                    return -m.ComeUpMOA - m.VertWindJumpMOA * vertWindJumpFactor;
                case ResultsIn.MRADS:
                    return -m.ComeUpMrads - m.VertWindJumpMrads * vertWindJumpFactor;
                case ResultsIn.Inches:
                    return -m.Trajectory - m.VertWindJump * vertWindJumpFactor;
                default:
                    return 0;
            }
        }

        public static float GetLead(FourDofInput fourDofInput, HTE_OutputParams m, ResultsIn resultsIn)
        {
            // Lead is 0 unless lead input exists and is enabled.
            if (fourDofInput.LeadInput == null || !fourDofInput.LeadInput.LeadEnabled)
            {
                return 0f;
            }

            var isMetric = fourDofInput.LeadInput.TargetSpeedUnits == UnitOfMeasure.Metric;
            var angle = Angle.FromDegrees(fourDofInput.LeadInput.TargetDirection);
            // Only the crossing component of target motion counts, and Abs makes left and right
            // directions give the same positive lead: 90 degrees gives 1, and 30 degrees gives
            // 0.5.
            var sinTheta = (float)System.Math.Abs(System.Math.Sin(angle.Radians));
            var interval = 0f;

            if (isMetric)
            {
                // The lateral offset is crossing factor × speed × unit factor × time of flight.
                // For example, a 90 degree crossing at speed 10 with factor 17.6 and 0.5 s of
                // flight gives 88. This offset is then passed to ResultsInConversion as the Inches
                // result kind, together with the metric flag.
                interval = sinTheta * fourDofInput.LeadInput.TargetSpeed * 100 * m.TimeOfFlight;
            }
            else
            {
                interval = sinTheta * fourDofInput.LeadInput.TargetSpeed * 17.6f * m.TimeOfFlight;
            }

            // RangeUnitsOption 2 marks metric ranging. The offset is converted from the Inches
            // form into the requested ResultsIn at the current distance.
            bool isMetricRanging = fourDofInput.UserInput.RangeUnitsOption - 1 == 1;
            return ResultsInConversion.From(ResultsIn.Inches, interval, isMetric, isMetricRanging, fourDofInput.UserInput.Distance).As(resultsIn, fourDofInput.UserInput.Distance, isMetric, isMetricRanging);
        }

        public static double GetStandardWindage(FourDofOutput output, ResultsIn resultsIn)
        {
            // A null output, an unmatched ResultsIn, infinity or NaN all give 0, so a failed
            // standard calculation shows as zero rather than as a non-number.
            if (output != null)
            {
                switch (resultsIn)
                {
                    case ResultsIn.MOA:
                        return !double.IsInfinity(output.StandardWindageMOA) && !double.IsNaN(output.StandardWindageMOA) ? output.StandardWindageMOA : 0;
                    case ResultsIn.MRADS:
                        return !double.IsInfinity(output.StandardWindageMILS) && !double.IsNaN(output.StandardWindageMILS) ? output.StandardWindageMILS : 0;
                    case ResultsIn.Inches:
                        return !double.IsInfinity(output.StandardWindage) && !double.IsNaN(output.StandardWindage) ? output.StandardWindage : 0;
                }
            }

            return 0;
        }

        public static double GetStandardComeUp(FourDofOutput output, ResultsIn resultsIn)
        {
            // Applies the same guards as GetStandardWindage, but to the come-up fields.
            if (output != null)
            {
                switch (resultsIn)
                {
                    case ResultsIn.MOA:
                        return !double.IsInfinity(output.StandardComeUpMAO) && !double.IsNaN(output.StandardComeUpMAO) ? output.StandardComeUpMAO : 0;
                    case ResultsIn.MRADS:
                        return !double.IsInfinity(output.StandardComeUpMILS) && !double.IsNaN(output.StandardComeUpMILS) ? output.StandardComeUpMILS : 0;
                    case ResultsIn.Inches:
                        return !double.IsInfinity(output.StandardComeUp) && !double.IsNaN(output.StandardComeUp) ? output.StandardComeUp : 0;
                }
            }

            return 0;
        }
    }
}
