/*
 * Holds the same states as the loyalty application status: Pending (the default, 0), Approved and
 * Denied.
 */
namespace Melvalio.Poco.Enums
{
    public enum PromoOfferApplicationStatus
    {
        Pending,
        Approved,
        Denied
    }
}
