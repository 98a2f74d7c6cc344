/*
 * Four ordered stages: Years, then Months, then Days, then Done.
 */
namespace Obnolia.Extensions.SupportingClasses
{
    public enum Phase
    {
        Years,
        Months,
        Days,
        Done
    }
}
