/*
 * Enumerates contact kinds, each given a readable name through the Display attribute, such as
 * "Retail Customer" for RetailCustomer.
 */
using System.ComponentModel.DataAnnotations;

namespace Melvalio.Poco.Enums
{
    public enum ContactType
    {
        [Display(Name = "Lead")]
        Lead,
        [Display(Name = "Retail Customer")]
        RetailCustomer,
        [Display(Name = "Corporate Customer")]
        CorporateCustomer,
        [Display(Name = "Mobile Only")]
        MobileOnly
    }
}
