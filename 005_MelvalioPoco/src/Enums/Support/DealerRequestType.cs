/*
 * Enumerates dealer request kinds; Both is a separate third member (2), not a flag combination of
 * Locator (0) and Reseller (1).
 */
using System.ComponentModel.DataAnnotations;

namespace Melvalio.Poco.Enums.Support
{
    public enum DealerRequestType
    {
        [Display(Name = "Retail Store Locator Request")]
        Locator,
        [Display(Name = "Melvalio ECommerce Reseller Request")]
        Reseller,
        [Display(Name = "Both Retail Store Locator and ECommerce Reseller")]
        Both
    }
}
