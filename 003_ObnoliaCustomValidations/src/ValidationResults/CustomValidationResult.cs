/*
 * Holds the outcome of IValidatable.Validate as two collections: a list of strings and a map from
 * string keys to string lists.
 */
using System.Collections.Generic;

namespace Obnolia.CustomValidations.ValidationResults
{
    public class CustomValidationResult
    {
        public List<string> PropertiesToRemove { get; set; }
        public Dictionary<string, List<string>> NewValidationErrors { get; set; } 

        /// <summary>
        /// Both collections start empty, so callers can add entries without null checks.
        /// </summary>
        public CustomValidationResult()
        {
            PropertiesToRemove = new List<string>();
            NewValidationErrors = new Dictionary<string, List<string>>();
        }
    }
}
