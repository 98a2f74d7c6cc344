/*
 * Changes DateTime values in place across an object graph through reflection, applying either
 * DateTime.SpecifyKind or ToUniversalTime. Both public entry points hand a conversion delegate to
 * Walk, which recurses into collections and into class-typed or enumerable properties. The two
 * caller-owned dictionaries are shared by every recursive call and live on after it. One caches
 * each type's ClassProperty list by full name. The other records the last child seen per type and
 * property name, so a repeated reference is not walked again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Obnolia.Extensions.SupportingClasses
{
    /// <summary>
    /// Walks an object graph and sets the kind of every DateTime it holds (or converts them to UTC).
    /// onlyUtcDateTimes limits it to properties whose name ends in "Utc".
    /// </summary>
    public static class DateTimeHelper
    {
        public static void SpecifyKindRecursive(object item, DateTimeKind kind, bool onlyUtcDateTimes, ref Dictionary<Tuple<string, string>, object> typeDictionary, ref Dictionary<string, List<ClassProperty>> cachedClasses)
        {
            // The delegate keeps each value's ticks and changes only its Kind.
            Walk(item, date => DateTime.SpecifyKind(date, kind), onlyUtcDateTimes, typeDictionary, cachedClasses);
        }

        public static void ToUniversalRecursive(object item, bool onlyUtcDateTimes, ref Dictionary<Tuple<string, string>, object> typeDictionary, ref Dictionary<string, List<ClassProperty>> cachedClasses)
        {
            // Unlike SpecifyKind, this shifts the clock time, and the result depends on each
            // value's current Kind.
            Walk(item, date => date.ToUniversalTime(), onlyUtcDateTimes, typeDictionary, cachedClasses);
        }

        private static void Walk(object item, Func<DateTime, DateTime> change, bool onlyUtcDateTimes, Dictionary<Tuple<string, string>, object> typeDictionary, Dictionary<string, List<ClassProperty>> cachedClasses)
        {
            if (item == null || item is string) return;
            var type = item.GetType();
            // A collection is only iterated, element by element; its own properties are never
            // inspected.
            if (item is IEnumerable items)
            {
                foreach (var individual in items) Walk(individual, change, onlyUtcDateTimes, typeDictionary, cachedClasses);
                return;
            }
            // The cache is keyed by the type's full name, so the reflection below runs once per
            // type across all calls that share the dictionary.
            if (!cachedClasses.TryGetValue(type.FullName, out var properties))
            {
                properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(p => p.CanRead && p.GetIndexParameters().Length == 0)
                    .Select(p => new ClassProperty
                    {
                        Property = p,
                        IsDateTime = p.PropertyType == typeof(DateTime),
                        IsNullableDateTime = p.PropertyType == typeof(DateTime?),
                        IsEnumerable = p.PropertyType != typeof(string) && typeof(IEnumerable).IsAssignableFrom(p.PropertyType),
                        IsClass = p.PropertyType.GetTypeInfo().IsClass && p.PropertyType != typeof(string)
                    }).ToList();
                cachedClasses[type.FullName] = properties;
            }
            foreach (var property in properties)
            {
                var info = property.Property;
                if (property.IsDateTime || property.IsNullableDateTime)
                {
                    // Read-only dates are skipped. With onlyUtcDateTimes, a property such as
                    // CreatedLocal is also left alone, while CreatedUtc is changed.
                    if (!info.CanWrite || (onlyUtcDateTimes && !info.Name.EndsWith("Utc"))) continue;
                    // Unboxing to DateTime? serves both the plain and the nullable property; a
                    // null value is left untouched.
                    var value = (DateTime?)info.GetValue(item);
                    if (value.HasValue) info.SetValue(item, change(value.Value));
                }
                else if (property.IsClass || property.IsEnumerable)
                {
                    var child = info.GetValue(item);
                    var key = Tuple.Create(type.FullName, info.Name);
                    // With A.Child = B and B.Parent = A, walking A records B and walking B records
                    // A. The second visit to A then finds B already recorded under (A's type,
                    // Child), which ends the cycle.
                    if (child == null || (typeDictionary.TryGetValue(key, out var seen) && ReferenceEquals(seen, child))) continue;
                    typeDictionary[key] = child;
                    Walk(child, change, onlyUtcDateTimes, typeDictionary, cachedClasses);
                }
            }
        }
    }
}
