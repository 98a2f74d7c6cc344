/*
 * Enumerates three application outcomes, with Pending as the default value 0.
 */
namespace Melvalio.Poco.Enums
{
    public enum LoyaltyOfferApplicationStatus
    {
        Pending,
        Approved,
        Denied
    }
}
