/*
 * Loyalty order states numbered by position, Processing first at 0, then Pending.
 */
namespace Melvalio.Poco.Models.Loyalty;

public enum OrderStatus
{
    Processing,
    Pending,
    Complete,
    Cancelled
}
