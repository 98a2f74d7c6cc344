/*
 * Exposes the shared math clamp as an extension on double, forwarding the value, bounds and
 * precision unchanged.
 */
using Melvalio.Shared.Models;

namespace Melvalio.Shared
{
    public static class DoubleExtensions
    {
        public static double Clamp(this double value, float min, float max, int precision)
        {
            return ObnoliaMath.Clamp(value, min, max, precision);
        }
    }
}
