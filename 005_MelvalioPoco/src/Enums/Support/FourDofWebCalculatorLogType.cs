/*
 * Enumerates log entry kinds; Undefined is 0, so a log whose type is never set reads as Undefined.
 */
namespace Melvalio.Poco.Enums.Support
{
    public enum FourDofWebCalculatorLogType
    {
        Undefined,
        Calculation
    }
}
