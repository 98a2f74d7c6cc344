/*
 * Reads DataAnnotations Display names from enum fields. GetDisplayAttribute returns the name for a
 * single value. GetDisplayWithOrder returns the display names of every member of the value's enum
 * type, ordered by EnumOrderAttribute.Order.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;

namespace Obnolia.Extensions
{
    public static class EnumExtensions
    {
        public static string GetDisplayAttribute(this Enum enumValue)
        {
            // Returns null when the member has no Display attribute.
            return enumValue.GetType().GetTypeInfo().GetField(enumValue.ToString())
                    .GetCustomAttribute<DisplayAttribute>()
                    ?.Name;
        }

        public static IEnumerable<string> GetDisplayWithOrder(this Enum enumVal)
        {
            return GetDisplayWithOrder(enumVal.GetType());
        }

        private static IEnumerable<string> GetDisplayWithOrder(this Type type)
        {
            if (!type.GetTypeInfo().IsEnum)
                throw new ArgumentException("Type must be an enum");

            // Only static fields are enum members, so the filter drops the instance field that
            // holds the underlying value. A member without EnumOrder counts as order 0. OrderBy is
            // stable, so ties keep the order GetFields returned. A member without Display yields a
            // null entry. The query is lazy and runs only when enumerated.
            return type
                .GetTypeInfo().GetFields()
                .Where(m => m.IsStatic)
                .Select(f => new { field = f, attribute = f.GetCustomAttribute<EnumOrderAttribute>() })
                .Select(fieldInfo => new
                {
                    name = fieldInfo.field.GetCustomAttribute<DisplayAttribute>()?.Name,
                    order = fieldInfo.attribute?.Order ?? 0
                })
                .OrderBy(m => m.order)
                .Select(m => m.name);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class EnumOrderAttribute : Attribute
    {
        public int Order { get; set; }
    }
}
