/*
 * Lists the members of enum T as KeyValuePair models, with the member name as Key and its Int32
 * value as Value, sorted by Name. ToFriendlyList builds Name by splitting the capitalized words of
 * the member name. ToFriendlyListUsingDisplay takes Name from the member's Display attribute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Obnolia.Extensions
{
    public class Enum<T> where T: struct, IConvertible
    {
        public static IEnumerable<Models.KeyValuePair> ToFriendlyList
        {
            get
            {
                // Convert.ToInt32 throws OverflowException when a member's value does not fit in
                // an int, for example a large ulong.
                return Enum.GetValues(typeof(T)).Cast<T>()
                    .Select(a => new Models.KeyValuePair()
                    {
                        Key = a.ToString(),
                        Name = a.ToString().SplitCapitalizedWords(),
                        Value = Convert.ToInt32(a)
                    })
                    .OrderBy(kvp => kvp.Name)
                    .ToList();
            }

        }

        public static IEnumerable<Models.KeyValuePair> ToFriendlyListUsingDisplay
        {
            get
            {
                // A member without a DisplayAttribute gets a null Name, and OrderBy sorts null
                // names before all others.
                return Enum.GetValues(typeof(T)).Cast<T>()
                    .Select(a => new Models.KeyValuePair()
                    {
                        Key = a.ToString(),
                        Name = a.GetType().GetTypeInfo().GetField(a.ToString()).GetCustomAttribute<System.ComponentModel.DataAnnotations.DisplayAttribute>()?.Name,
                        Value = Convert.ToInt32(a)
                    })
                    .OrderBy(kvp => kvp.Name)
                    .ToList();
            }
        }
    }
}
