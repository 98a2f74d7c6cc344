/*
 * Flat view of an Ammunition record, with the type name resolved from a list and a composed
 * display Name.
 */
using System.Collections.Generic;
using System.Linq;

namespace Melvalio.Shared.Models
{
    public class AmmunitionViewModel
    {
        public string Id { get; set; }
        /// <summary>
        /// A fixed prefix followed by cartridge, weight, "GR." and type name. When there is no
        /// type, the name ends in a space.
        /// </summary>
        public string Name => $"MELVALIO {Cartridge} {Weight} GR. {AmmunitionType}";
        public string AmmunitionType { get; set; }
        public double BallisticCoefficient { get; set; }
        public double Weight { get; set; }
        public double MuzzleVelocity { get; set; }
        public string Cartridge { get; set; }
        public double BoreDiameter { get; set; }
        public string ProductLine { get; set; }
        public string Grouping { get; set; }
        public string CartridgeId { get; set; }
        public AmmunitionViewModel(Ammunition ammo, List<AmmunitionType> types)
        {

            // A null ammo leaves every property at its default. Otherwise types must be non-null,
            // and a type id with no match gives a null AmmunitionType.
            if(ammo == null)
            {
                return;
            }
            Id = ammo.Id;
            AmmunitionType = types.FirstOrDefault(m => m.Id == ammo.AmmunitionTypeId)?.Name;
            Cartridge = ammo.Cartridge;
            MuzzleVelocity = ammo.MuzzleVelocity;
            Weight = ammo.Weight;
            BallisticCoefficient = ammo.BallisticCoefficient;
            BoreDiameter = ammo.BoreDiameter;
            ProductLine = ammo.ProductLine;
            Grouping = ammo.Grouping;
            CartridgeId = ammo.CartridgeId;
        }
    }
}
