/*
 * Names the points of an impact location group with display labels; Marker1, Marker2 and Impact
 * are aliases equal to Point1, Point2 and Hit.
 */
using Melvalio.Shared.Models;
using System.ComponentModel.DataAnnotations;

namespace Melvalio.Shared.Models
{
    public enum ImpactLocationPointType
    {
        [Display(Name = "Point 1")]
        Point1,
        [Display(Name = "Point 2")]
        Point2,
        [Display(Name = "Center")]
        Center,
        [Display(Name = "Hit")]
        Hit,
        [Display(Name = "Average")]
        Average,
        Marker1 = Point1,
        Marker2 = Point2,
        Impact = Hit
    }
}
