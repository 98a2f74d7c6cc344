/*
 * Stores photo bytes with the optional id of a calculation result.
 */
using Melvalio.Shared.Models;

namespace Melvalio.Shared
{
    public class ResultPhoto : ObnoliaTableData
    {
        public byte[] Photo { get; set; }

        public string? CalculationResultId { get; set; }
    }
}
