/*
 * Shipping states with Display labels, spaced by ten; PartiallyShipped sits at 25, between 20 and
 * 30.
 */
using System.ComponentModel.DataAnnotations;

// ReSharper disable InconsistentNaming
namespace Melvalio.Poco.Models.Shipping;

public enum ShippingStatus
{
    /// <summary>
    /// Pending at 0 is also the default for an unset field.
    /// </summary>
    [Display(Name = "Pending")]
    Pending = 0,
    [Display(Name = "Shipping Not Required")]
    ShippingNotRequired = 10,
    [Display(Name = "Not Yet Shipped")]
    NotYetShipped = 20,
    [Display(Name = "Partially Shipped")]
    PartiallyShipped = 25,
    [Display(Name = "Shipped")]
    Shipped = 30,
    [Display(Name = "Delivered")]
    Delivered = 40
}
