/*
 * Bit flags for mobile user types, so one value can combine several, such as 3 for FourDof and
 * ReloadingGuide.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Melvalio.Poco.Enums.Support;

[Flags]
public enum MobileUserType
{
    [Display(Name = "None")]
    None = 0,
    [Display(Name = "4DOF")]
    FourDof = 1,
    [Display(Name = "Reloading Guide")]
    ReloadingGuide = 2,
    [Display(Name = "Melvalio Security")]
    MelvalioSecurity = 4,
    [Display(Name = "Loyalty")]
    Loyalty = 8
}
