/*
 * Lists the averaging modes: none, time-based or data-based.
 */
namespace Melvalio.Shared
{
    public enum AveragingType
    {
        None,
        Time,
        Data,
    }
}
