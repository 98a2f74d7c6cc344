/*
 * Inserts spaces between run-together capitalized words.
 */
using System.Text.RegularExpressions;

namespace Obnolia.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// "PascalCaseName" becomes "Pascal Case Name"
        /// </summary>
        public static string SplitCapitalizedWords(this string value)
        {
            if (string.IsNullOrEmpty(value)) return value;
            // A space goes before a capital that follows a lowercase letter or digit, or before
            // the capital that ends a capital run, so "XMLFile" gives "XML File".
            return Regex.Replace(value, "(?<=[a-z0-9])(?=[A-Z])|(?<=[A-Z])(?=[A-Z][a-z])", " ");
        }
    }
}
