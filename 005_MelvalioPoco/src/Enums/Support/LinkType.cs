/*
 * Names the kinds of link, each with a Display label such as "Law Enforcement".
 */
using System.ComponentModel.DataAnnotations;

namespace Melvalio.Poco.Enums.Support;

public enum LinkType
{
    [Display(Name = "Law Enforcement")]
    LawEnforcement,
    [Display(Name = "Corporate")]
    Corporate,
    [Display(Name = "Alternate Address")]
    AlternateAddress
}
