/*
 * Manages the units used for impact height and windage offsets. It seeds Inches on first use and
 * builds the ImpactUnit pair shown to the user. When a unit changes, it rewrites the stored
 * ImpactHeight or ImpactWindage value so the offset keeps its meaning in the new unit. The static
 * DisplayString overloads format an offset in a chosen unit, converting at a reference distance of
 * 100.
 */
using System.Collections.Generic;
using Melvalio.Shared.UnitConversion;
using Microsoft.Maui.Storage;

namespace Melvalio.Shared.Helpers
{
    public class ImpactUnitsHelper
    {
        /// <summary>
        /// Stored choices live under these exact strings; changing either string leaves previously
        /// saved units under the old key.
        /// </summary>
        public const string ImpactHeightKey = "UserImpactHeighttUnit";
        public const string ImpactWindageKey = "UserImpactWindageUnit";

        public ImpactUnitsHelper()
        {
        }

        public void SetDefaultUserUnits()
        {
            // -1 marks an absent key. Until this runs, ImpactUnit and ConvertToNewUnit fall back
            // to MOA rather than the Inches seeded here.
            var impactHeightUnit = Preferences.Get(ImpactHeightKey, -1);
            var impactWindageUnit = Preferences.Get(ImpactWindageKey, -1);

            if (impactHeightUnit == -1)
            {
                Preferences.Set(ImpactHeightKey, (int)ResultsIn.Inches);
            }

            if (impactWindageUnit == -1)
            {
                Preferences.Set(ImpactWindageKey, (int)ResultsIn.Inches);
            }
        }

        public List<ImpactUnit> GetInupts()
        {
            return new List<ImpactUnit> { new ImpactUnit(ImpactHeightKey, "Impact Height"), new ImpactUnit(ImpactWindageKey, "Impact Windage") };
        }

        public void ConvertToNewUnit(ImpactUnit unit, ResultsIn newValue, UnitOfMeasure inputUnits, UnitOfMeasure outpuUnits, float distance)
        {
            // The old unit must be read before the new one is written; reversing the order would
            // make both equal and skip the conversion.
            ResultsIn oldValue = (ResultsIn)Preferences.Get(unit.Key, (int)ResultsIn.MOA);
            Preferences.Set(unit.Key, (int)newValue);
            if (oldValue != newValue)
            {
                switch (unit.Key)
                {
                    case ImpactHeightKey:
                        var height = Preferences.Get("ImpactHeight", 0f);
                        // Converts the stored offset from the old unit to the new one at the given
                        // distance; the metric flags come from the input and output unit systems.
                        var convertedHeight = ResultsInConversion.From(oldValue, height, inputUnits == UnitOfMeasure.Metric, outpuUnits == UnitOfMeasure.Metric, distance).As(newValue, distance, inputUnits == UnitOfMeasure.Metric, outpuUnits == UnitOfMeasure.Metric); ;
                        Preferences.Set("ImpactHeight", convertedHeight);
                        break;
                    case ImpactWindageKey:
                        var windage = Preferences.Get("ImpactWindage", 0f);
                        var convertedWindage = ResultsInConversion.From(oldValue, windage, inputUnits == UnitOfMeasure.Metric, outpuUnits == UnitOfMeasure.Metric, distance).As(newValue, distance, inputUnits == UnitOfMeasure.Metric, outpuUnits == UnitOfMeasure.Metric); ;
                        Preferences.Set("ImpactWindage", convertedWindage);
                        break;
                    // Any other key only has its unit preference updated; no stored value is
                    // converted.
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Treats the offset as MOA and converts it at distance 100. Inches get a " per 100 Meters"
        /// or " per 100 Yards" suffix chosen by the output units. "0.##" keeps up to two decimals,
        /// so 1.234 shows as 1.23 and 2 as 2.
        /// </summary>
        public static string DisplayString(ResultsIn resultsIn, float windageOffsetMoa, UnitOfMeasure inputUnits, UnitOfMeasure outputUnits)
        {
            var resultsForRowString = "";
            string inchesDownRange = "";
            if (resultsIn == ResultsIn.Inches) {
                inchesDownRange = " per 100 " + (outputUnits == UnitOfMeasure.Metric ? "Meters" : "Yards");
            }
            var resultsForRow = ResultsInHelper.GetDisplayName(resultsIn) + inchesDownRange;
            var theResults = ResultsInConversion.From(ResultsIn.MOA, windageOffsetMoa, inputUnits == UnitOfMeasure.Metric, outputUnits == UnitOfMeasure.Metric, 100)
                .As(resultsIn, 100, inputUnits == UnitOfMeasure.Metric, outputUnits == UnitOfMeasure.Metric);
            resultsForRowString = theResults.ToString("0.##") + " " + resultsForRow;
            return resultsForRowString;
        }

        /// <summary>
        /// Same formatting as the MOA overload, but the offset's source unit is given by fromUnits
        /// instead of being assumed MOA.
        /// </summary>
        public static string DisplayString(ResultsIn resultsIn, float windageOffset, ResultsIn fromUnits, UnitOfMeasure inputUnits, UnitOfMeasure outputUnits)
        {
            var resultsForRowString = "";
            string inchesDownRange = "";
            if (resultsIn == ResultsIn.Inches)
            {
                inchesDownRange = " per 100 " + (outputUnits == UnitOfMeasure.Metric ? "Meters" : "Yards");
            }
            var resultsForRow = ResultsInHelper.GetDisplayName(resultsIn) + inchesDownRange;
            var theResults = ResultsInConversion.From(fromUnits, windageOffset, inputUnits == UnitOfMeasure.Metric, outputUnits == UnitOfMeasure.Metric, 100)
                .As(resultsIn, 100, inputUnits == UnitOfMeasure.Metric, outputUnits == UnitOfMeasure.Metric);
            resultsForRowString = theResults.ToString("0.##") + " " + resultsForRow;
            return resultsForRowString;
        }
    }
}
