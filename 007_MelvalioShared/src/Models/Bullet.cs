/*
 * A stored projectile record built on ObnoliaTableData, with no behaviour of its own. Scalar
 * physical properties such as diameter, inertias, center-of-gravity position, minimum twist,
 * weight and form factor are decimals. Aerodynamic coefficient data is held as strings. It also
 * carries G1 and G7 coefficients, a flag for access by all users, and category and company
 * identifiers.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.ComponentModel.DataAnnotations;


namespace Melvalio.Shared.Models
{
    public class Bullet : ObnoliaTableData
    {
        public string Name { get; set; }

        public bool Is4Dof { get; set; }

        public decimal ReferenceDiameter { get; set; }

        public decimal TransverseInertia { get; set; }

        public decimal AxialInertia { get; set; }

        public decimal CgPosition { get; set; }

        public decimal GyroStableMinTwist { get; set; }

        public decimal AxialForceFormFactor { get; set; }

        /// <summary>
        /// This field and the coefficient fields after it, through MagnusMoment10, are text. Any
        /// code that uses them must parse them itself.
        /// </summary>
        public string MachNumber { get; set; }

        public string ZeroYawDrag { get; set; }

        public string YawDrag { get; set; }

        public string NormalForce { get; set; }

        public string MagnusForce { get; set; }

        public string PitchingMomemnt { get; set; }

        public string PitchDampingMoment { get; set; }

        public string RollDampingMoment { get; set; }

        public string MagnusMoment0 { get; set; }

        public string MagnusMoment1 { get; set; }

        public string MagnusMoment2 { get; set; }

        public string MagnusMoment3 { get; set; }

        public string MagnusMoment4 { get; set; }

        public string MagnusMoment5 { get; set; }

        public string MagnusMoment75 { get; set; }

        public string MagnusMoment10 { get; set; }

        public decimal Weight { get; set; }

        public decimal BoreDiameter { get; set; }

        public decimal G1Coefficient { get; set; }

        public decimal G7Coefficient { get; set; }

        public bool AllowAllUsers { get; set; }

        /// <summary>
        /// Links to other records are held as string identifiers.
        /// </summary>
        public string CategoryId { get; set; }

        public string CompanyId { get; set; }
    }
}
