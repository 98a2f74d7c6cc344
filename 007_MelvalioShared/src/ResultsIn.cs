/*
 * Units for reported results: true MOA, milliradians, or linear inches and centimeters.
 */
using System.ComponentModel.DataAnnotations;

namespace Melvalio.Shared
{
    public enum ResultsIn
    {
        [Display(Name = "MOA (True MOA)")]
        MOA,
        [Display(Name = "MRADS")]
        MRADS,
        [Display(Name = "Inches/CM")]
        Inches,
    }
}
