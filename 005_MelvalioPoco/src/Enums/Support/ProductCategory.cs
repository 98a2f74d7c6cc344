/*
 * Product categories with Display labels, numbered from 0 in declaration order.
 */
using System.ComponentModel.DataAnnotations;

// ReSharper disable InconsistentNaming
namespace Melvalio.Poco.Enums.Support;

public enum ProductCategory
{
    [Display(Name = "Ammunition")]
    Ammunition,
    [Display(Name = "Frontier")]
    Frontier,
    [Display(Name = "Bullets")]
    Bullets,
    [Display(Name = "Cartridge Cases")]
    CartridgeCases,
    [Display(Name = "Reloading")]
    Reloading,
    [Display(Name = "Security")]
    Security,
    [Display(Name = "Shop")]
    Shop,
    /// <summary>
    /// Named General in code but labelled "General Inquiry" for display.
    /// </summary>
    [Display(Name = "General Inquiry")]
    General
}
