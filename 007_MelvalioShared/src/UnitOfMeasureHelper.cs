/*
 * Maps UnitOfMeasure values to the display text stored in an attribute on each enum field, and
 * maps display text back to values by comparison.
 */
using System.Linq;
using System.Reflection;

namespace Melvalio.Shared
{
    public class UnitOfMeasureHelper
    {
        public static string GetDisplayName(UnitOfMeasure result)
        {
            var fieldInfo = result.GetType().GetRuntimeField(result.ToString());
            var attributes = fieldInfo.CustomAttributes;
            return attributes.FirstOrDefault()?.NamedArguments.FirstOrDefault().TypedValue.Value.ToString();
        }

        /// <summary>
        /// Null or unrecognised names fall back to UsStandard rather than throwing.
        /// </summary>
        public static UnitOfMeasure FromDisplayName(string name)
        {
            if (name == GetDisplayName(UnitOfMeasure.UsStandard))
            {
                return UnitOfMeasure.UsStandard;
            }
            else if (name == GetDisplayName(UnitOfMeasure.Metric))
            {
                return UnitOfMeasure.Metric;
            }
            else
            {
                return UnitOfMeasure.UsStandard;
            }
        }
    }
}
