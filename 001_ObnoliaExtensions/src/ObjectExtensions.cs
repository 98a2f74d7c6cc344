/*
 * Walks an object, or each element of a collection, through DateTimeHelper to set the kind of its
 * DateTime values or convert them to UTC. It also runs DataAnnotations validation. Both date
 * methods return default for a null item. Each call creates two fresh dictionaries and passes them
 * by ref to every DateTimeHelper call, so all elements of one collection share them. Both methods
 * return the same item reference they were given.
 */
using Obnolia.Extensions.SupportingClasses;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace Obnolia.Extensions
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// Return an item with all dates being of a specific kind... utc is the default
        /// Will not throw if your item is a collection... it will iterate through it
        /// </summary>
        /// <returns></returns>
        public static T SpecifyDateTimeKind<T>(this T item, DateTimeKind kind = DateTimeKind.Utc, bool onlyUtcDateTimes = false)
        {
            if (item == null) return default(T);

            var typeDictionary = new Dictionary<Tuple<string, string>, object>();
            var cachedClasses = new Dictionary<string, List<ClassProperty>>();
            // Any type that implements the non-generic IEnumerable, string included, is walked
            // element by element. A string item therefore passes each of its chars.
            if (item.GetType().GetTypeInfo().GetInterface("IEnumerable") == null)
            {
                DateTimeHelper.SpecifyKindRecursive(item, kind, onlyUtcDateTimes, ref typeDictionary, ref cachedClasses);
            }
            else
            {
                // Each element is passed as object and is not checked, so null elements reach
                // SpecifyKindRecursive unchanged.
                foreach (var individual in item as IEnumerable)
                {
                    DateTimeHelper.SpecifyKindRecursive(individual, kind, onlyUtcDateTimes, ref typeDictionary, ref cachedClasses);
                }
            }

            return item;
        }

        /// <summary>
        /// Quickly change known deserialized items into Utc
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <returns></returns>
        public static T ToUniversalTime<T>(this T item, bool onlyUtcDateTimes = false)
        {
            if (item == null) return default(T);

            var typeDictionary = new Dictionary<Tuple<string, string>, object>();
            var cachedClasses = new Dictionary<string, List<ClassProperty>>();
            if (item.GetType().GetTypeInfo().GetInterface("IEnumerable") == null)
            {
                DateTimeHelper.ToUniversalRecursive(item, onlyUtcDateTimes, ref typeDictionary, ref cachedClasses);
            }
            else
            {
                // Only the top level is split into elements; any nested collections are left to
                // ToUniversalRecursive.
                foreach (var individual in item as IEnumerable)
                {
                    DateTimeHelper.ToUniversalRecursive(individual, onlyUtcDateTimes, ref typeDictionary, ref cachedClasses);
                }
            }

            return item;
        }

        /// <summary>
        /// Throws ArgumentNullException for a null object, from ValidationContext. With
        /// validateAllProperties true, every validation attribute is checked; with false, only
        /// Required is checked.
        /// </summary>
        public static List<ValidationResult> GetValidationResults<T>(this T objectToValidate, bool validateAllProperties = true) where T : class
        {
            var context = new ValidationContext(objectToValidate);
            var results = new List<ValidationResult>();

            // The bool result is discarded, so callers judge validity by whether the returned list
            // is empty.
            Validator.TryValidateObject(objectToValidate, context, results, validateAllProperties);

            return results;
        }
    }
}
