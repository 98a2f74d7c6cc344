/*
 * Holds one reflected property with flags about its type, worked out once per type so
 * DateTimeHelper can reuse them on later visits.
 */
using System.Reflection;

namespace Obnolia.Extensions.SupportingClasses
{
    public class ClassProperty
    {
        public PropertyInfo Property { get; set; }
        public bool IsDateTime { get; set; }
        public bool IsNullableDateTime { get; set; }
        public bool IsClass { get; set; }
        public bool IsEnumerable { get; set; }
    }
}
