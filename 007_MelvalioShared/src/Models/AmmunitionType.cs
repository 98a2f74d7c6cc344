/*
 * Named ammunition type; AmmunitionViewModel matches its Id against Ammunition.AmmunitionTypeId.
 */
namespace Melvalio.Shared.Models
{
    public class AmmunitionType : ObnoliaTableData
    {
        public string Name { get; set; }
    }
}
