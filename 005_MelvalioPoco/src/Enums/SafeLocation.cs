/*
 * Enumerates five physical locations, each with a readable Display label, for example FrontDesk2
 * shown as "Front Desk 2"; TechUpstairs1 is 0 and the default.
 */
using System.ComponentModel.DataAnnotations;

namespace Melvalio.Poco.Enums
{
    public enum SafeLocation
    {
        [Display(Name = "Tech Upstairs 1")]
        TechUpstairs1,
        [Display(Name = "Tech Upstairs 2")]
        TechUpstairs2,
        [Display(Name = "Front Desk 1")]
        FrontDesk1,
        [Display(Name = "Front Desk 2")]
        FrontDesk2,
        [Display(Name = "Production Office")]
        ProductionOffice
    }
}
