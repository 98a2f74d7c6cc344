/*
 * Kinds of organization, each carrying a Display label; Dealer is the default value 0.
 */
using System.ComponentModel.DataAnnotations;

namespace Melvalio.Poco.Enums.Support;

public enum OrganizationType
{
    [Display(Name = "Dealer")]
    Dealer,
    [Display(Name = "Organization")]
    Organization,
    [Display(Name = "Retailer")]
    Retailer,
    [Display(Name = "Vendor")]
    Vendor
}
