/*
 * Vendor resolution outcomes; member Returned is labelled "Returned to Vendor" for display.
 */
using System.ComponentModel.DataAnnotations;

namespace Melvalio.Poco.Enums.Support;

public enum VendorResolution
{
    [Display(Name = "Returned to Vendor")]
    Returned,
    [Display(Name = "Scrapped")]
    Scrapped,
    [Display(Name = "Restocked")]
    Restocked
}
