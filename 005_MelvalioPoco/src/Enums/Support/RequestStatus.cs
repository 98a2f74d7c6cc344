/*
 * Request states with no explicit numbers: Pending 0, Approved 1, Denied 2.
 */
namespace Melvalio.Poco.Enums.Support;

public enum RequestStatus
{
    Pending,
    Approved,
    Denied
}
