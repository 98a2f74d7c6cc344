/*
 * Converts ResultsIn values to short unit labels and picker entries, and maps display names back
 * to enum values. GetAbbreviation builds each label, and TargetDirectionSpeedResultsInList calls
 * it without parentheses for its three entries. GetDisplayName reads a display text from the enum
 * field's attribute by reflection. FromDisplayName compares a name against each of those texts.
 */
using Melvalio.Shared.Helpers;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Melvalio.Shared
{
    public class ResultsInHelper
    {
        /// <summary>
        /// Labels depend on the unit system. Metric gives "MOA", "MRADS" and "CM"; US standard
        /// gives "MOA", "MRADS" and "IN".
        /// </summary>
        public static List<EnumValue> TargetDirectionSpeedResultsInList(UnitOfMeasure unitOfMeature) => new List<EnumValue>
        {
            new EnumValue
            {
                DisplayName = GetAbbreviation(ResultsIn.MOA, unitOfMeature, false),
                Value = (int)ResultsIn.MOA,
            },
            new EnumValue
            {
                DisplayName = GetAbbreviation(ResultsIn.MRADS, unitOfMeature, false),
                Value = 1,
            },
            new EnumValue
            {
                DisplayName = GetAbbreviation(ResultsIn.Inches, unitOfMeature, false),
                Value = 2,
            }
        };

        /// <summary>
        /// Any resultsIn other than MOA or MRADS counts as inches, and any units other than
        /// UsStandard gives CM. Example: (Inches, Metric, false) builds "(CM)", then strips both
        /// parentheses to return "CM".
        /// </summary>
        public static string GetAbbreviation(ResultsIn resultsIn, UnitOfMeasure units, bool includeParenthesis = true)
        {
            string abbreviation = "";
            if (resultsIn == ResultsIn.MOA)
            {
                abbreviation = "(MOA)";
            }
            else if (resultsIn == ResultsIn.MRADS)
            {
                abbreviation = "(MRADS)";
            }
            else
            {
                if (units == UnitOfMeasure.UsStandard)
                {
                    abbreviation = "(IN)";
                }
                else // assume metric
                {
                    abbreviation = "(CM)";
                }
            }

            if (!includeParenthesis)
            {
                return abbreviation.Replace("(", string.Empty).Replace(")", string.Empty);
            }

            return abbreviation;
        }

        /// <summary>
        /// Finds the enum field named by result.ToString() and returns the first named argument of
        /// its first attribute as a string. A field with no attributes yields null.
        /// </summary>
        public static string GetDisplayName(ResultsIn result)
        {
            var fieldInfo = result.GetType().GetRuntimeField(result.ToString());
            var attributes = fieldInfo.CustomAttributes;
            return attributes.FirstOrDefault()?.NamedArguments.FirstOrDefault().TypedValue.Value.ToString();
        }

        /// <summary>
        /// Checks MOA, then MRADS, then Inches. A name matching none of them, including null,
        /// returns MOA.
        /// </summary>
        public static ResultsIn FromDisplayName(string name)
        {
            if (name == GetDisplayName(ResultsIn.MOA))
            {
                return ResultsIn.MOA;
            }
            else if (name == GetDisplayName(ResultsIn.MRADS))
            {
                return ResultsIn.MRADS;
            }
            else if (name == GetDisplayName(ResultsIn.Inches))
            {
                return ResultsIn.Inches;
            }

            return ResultsIn.MOA;
        }
    }
}
