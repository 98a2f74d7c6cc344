/*
 * Enumerates three resolution outcomes with Display labels; NA is shown as "N/A" and
 * RepairAuthorized is the default 0.
 */
using System.ComponentModel.DataAnnotations;

namespace Melvalio.Poco.Enums.Support
{
    public enum FirearmResolution
    {
        [Display(Name = "Repair Authorized")]
        RepairAuthorized,
        [Display(Name = "Replaced")]
        Replaced,
        [Display(Name = "N/A")]
        NA
    }
}
