/*
 * Lists the categories a knowledge base entry can belong to, each with a Display name for labels.
 */
using System.ComponentModel.DataAnnotations;

// ReSharper disable InconsistentNaming
namespace Melvalio.Poco.Enums.Support;

/// <summary>
/// Members are numbered from 0 in order, so inserting one renumbers those after it.
/// </summary>
public enum KnowledgeBaseCategory
{
    [Display(Name = "Ammunition")]
    Ammunition,
    [Display(Name = "Cartridge Case")]
    CartridgeCase,
    [Display(Name = "Branded Accessories")]
    BrandedAccessories,
    [Display(Name = "Bullets")]
    Bullets,
    [Display(Name = "Muzzleloading")]
    Muzzleloading,
    [Display(Name = "Reloading")]
    Reloading,
    [Display(Name = "Security")]
    Security,
    [Display(Name = "Careers")]
    Careers
}
