/*
 * Lists the barometric pressure units, each with its display abbreviation for labels.
 */
using System.ComponentModel.DataAnnotations;

namespace Melvalio.Shared.Helpers
{
    public enum PressureUnit
    {
        [Display(Name = "inHG")]
        InHG,
        [Display(Name = "mmHG")]
        MmHG,
        [Display(Name = "mbar")]
        Mbar,
        [Display(Name = "hPa")]
        HPa
    }
}
