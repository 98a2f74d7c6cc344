/*
 * Authorization document states with fixed values, from Submitted at 0 to Expired at 3.
 */
namespace Melvalio.Poco.Models.Loyalty;

public enum AuthorizationDocumentStatus
{
    Submitted = 0,
    Approved = 1,
    Denied = 2,
    Expired = 3
}
