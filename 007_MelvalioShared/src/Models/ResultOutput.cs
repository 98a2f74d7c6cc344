/*
 * Pairs a JSON results payload with a calculation result id string.
 */
namespace Melvalio.Shared.Models
{
    public class ResultOutput : ObnoliaTableData
    {
        public string ResultsJson { get; set; }
        public string CalculationResultId { get; set; }
    }
}
