/*
 * Stores a named decimal sensitivity value as a table record.
 */
namespace Melvalio.Shared.Models
{
    public class SensitivityFactor : ObnoliaTableData
    {
        public string Name { get; set; }
        public decimal Value { get; set; }
    }
}
