using Melvalio.Shared.Models;
using System.ComponentModel.DataAnnotations;

namespace Melvalio.Shared
{
    public enum DialAngleUnit
    {
        [Display(Name = "Degrees")]
        Degrees,
        [Display(Name = "O'Clock")]
        HoursMinutes,
    }

    public enum UnitOfMeasure
    {
        [Display(Name = "US Standard")]
        UsStandard,
        [Display(Name = "US Standard")]
        English = UsStandard,
        [Display(Name = "US Standard")]
        Imperial = UsStandard,
        [Display(Name = "Metric")]
        Metric,
    }
}
