/*
 * Enumerates five source services with Display labels; Unknown is 0, so an unset source reads as
 * Unknown.
 */
using System.ComponentModel.DataAnnotations;

namespace Melvalio.Poco.Enums.Support
{
    public enum FromService
    {
        [Display(Name = "Unknown")]
        Unknown,
        [Display(Name = "Ecomm")]
        Ecomm,
        [Display(Name = "Harris")]
        HarrisData,
        [Display(Name = "Sso")]
        Sso,
        [Display(Name = "Support")]
        Support
    }
}
