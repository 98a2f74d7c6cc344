/*
 * Ways a customer's product case can be resolved, each with a Display label; WarrantyReplacement
 * is 0 and thus the default.
 */
using System.ComponentModel.DataAnnotations;

namespace Melvalio.Poco.Enums.Support;

public enum ProductCustomerResolution
{
    [Display(Name = "Warranty Replacement")]
    WarrantyReplacement,
    [Display(Name = "Retail Order Replacement")]
    RetailOrderReplacement,
    [Display(Name = "Repair Authorized")]
    RepairAuthorized,
    [Display(Name = "No Replacement")]
    NoReplacement,
    [Display(Name = "Return Authorized")]
    ReturnAuthorized
}
