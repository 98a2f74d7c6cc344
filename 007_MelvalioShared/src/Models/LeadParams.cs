/*
 * Settings for leading a moving target: on or off, target speed with its units, and target
 * direction.
 */
using Melvalio.Shared.UnitConversion;

namespace Melvalio.Shared.Models
{
    public class LeadParams
    {
        public bool LeadEnabled { get; set; }

        public UnitOfMeasure TargetSpeedUnits { get; set; }

        public float TargetSpeed { get; set; }

        public float TargetDirection { get; set; }
    }
}
