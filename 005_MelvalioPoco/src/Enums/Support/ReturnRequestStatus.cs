/*
 * Return request states numbered in steps of ten, leaving gaps such as ItemsReplaced at 45.
 */
namespace Melvalio.Poco.Enums.Support;

public enum ReturnRequestStatus
{
    Pending = 0,
    Received = 10,
    ReturnAuthorized = 20,
    ItemsRepaired = 30,
    ItemsRefunded = 40,
    ItemsReplaced = 45,
    RequestRejected = 50,
    Cancelled = 60
}
