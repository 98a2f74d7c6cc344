/*
 * Enumerates seven address roles, each with a Display label such as "Drop Ship" for DropShip; Home
 * is 0 and so the default for an unset value.
 */
using System.ComponentModel.DataAnnotations;

namespace Melvalio.Poco.Enums.Support
{
    public enum AddressType
    {
        [Display(Name = "Home")]
        Home,
        [Display(Name = "Business")]
        Business,
        [Display(Name = "Billing")]
        Billing,
        [Display(Name = "Shipping")]
        Shipping,
        [Display(Name = "Drop Ship")]
        DropShip,
        [Display(Name = "Point of Origin")]
        PointOfOrgin,
        [Display(Name = "Other")]
        Other
    }
}
