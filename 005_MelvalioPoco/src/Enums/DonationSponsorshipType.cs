/*
 * Enumerates donation and sponsorship request kinds, each with a longer Display label, such as the
 * example list attached to EventSponsorship; values run 0 to 3.
 */
using System.ComponentModel.DataAnnotations;

namespace Melvalio.Poco.Enums
{
    public enum DonationSponsorshipType
    {
        [Display(Name = "Donation/Fundraiser Event")]
        DonationFundraiserEvent,
        [Display(Name = "Event Sponsorship (shooting competition, hunting contest, etc.)")]
        EventSponsorship,
        [Display(Name = "Advertising")]
        Advertising,
        [Display(Name = "Other (non-date specific requests)")]
        Other
    }
}
