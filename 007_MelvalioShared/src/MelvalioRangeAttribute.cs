using System;

namespace Melvalio.Shared
{
    // The ranges are read back from the constructor arguments (ObjectExtensions.Validate)
    [AttributeUsage(AttributeTargets.Property)]
    public class MelvalioRangeAttribute : Attribute
    {
        public MelvalioRangeAttribute(double min, double max, double minMetric, double maxMetric)
        {
        }
    }
}
