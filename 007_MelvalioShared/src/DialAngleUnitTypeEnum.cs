/*
 * Defines how dial angles are shown, in degrees or as clock positions, and the two unit systems,
 * with Display names supplying the labels users see.
 */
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
        /// <summary>
        /// English and Imperial are equal to UsStandard, so a comparison against any of the three
        /// matches the same value.
        /// </summary>
        [Display(Name = "US Standard")]
        English = UsStandard,
        [Display(Name = "US Standard")]
        Imperial = UsStandard,
        [Display(Name = "Metric")]
        Metric,
        // Group analysis lengths (ImpactLocationActivity): Inch/Yard mean US Standard and Millimeter/Meter Metric, adjacent so Inch + 1 is Millimeter.
        [Display(Name = "US Standard")]
        Inch = UsStandard,
        [Display(Name = "Metric")]
        Millimeter = Metric,
        [Display(Name = "US Standard")]
        Yard = UsStandard,
        [Display(Name = "Metric")]
        Meter = Metric,
    }
}
