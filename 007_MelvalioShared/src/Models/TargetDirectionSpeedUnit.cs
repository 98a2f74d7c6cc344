/*
 * Target lead units; positions 0 to 3 match the helper's picker values.
 */
namespace Melvalio.Shared.Models
{
    public enum TargetDirectionSpeedUnit
    {
        Moa,
        Mrad,
        Feet,
        Meters
    }
}
