/*
 * Ammunition record holding ballistic figures and cartridge fields, linked to an AmmunitionType
 * through AmmunitionTypeId. AmmunitionViewModel copies these fields and resolves the type name
 * from a list.
 */
namespace Melvalio.Shared.Models
{
    public class Ammunition : ObnoliaTableData
    {
        public string Cartridge { get; set; }
        public string AmmunitionTypeId { get; set; }
        public double BallisticCoefficient { get; set; }
        public double Weight { get; set; }
        public double MuzzleVelocity { get; set; }
        public string Grouping { get; set; }
        public double BoreDiameter { get; set; }
        public string ProductLine { get; set; }
        public string CartridgeId { get; set; }
        public virtual AmmunitionType AmmunitionType { get; set; }
    }
}
