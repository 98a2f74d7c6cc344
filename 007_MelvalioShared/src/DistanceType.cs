/*
 * Two distance units, yards and meters, with the default values 0 and 1.
 */
namespace Melvalio.Shared
{
    public enum DistanceType
    {
        Yards,
        Meters,
    }
}
