/*
 * Pairs a list of FourDofOutput rows with an HTE_Status value.
 */
using System.Collections.Generic;

namespace Melvalio.Shared.Models
{
    public class Table4DofCalculationResult
    {
        public List<FourDofOutput> Outputs { get; set; }
        public global::HTE_Status Status { get; set; }
    }
}
