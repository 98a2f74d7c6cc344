/*
 * One numbered impact in a group analysis, with windage, elevation, distance and UTC creation
 * time.
 */
using System;

namespace Melvalio.Shared.Models
{
    public class GroupAnalysisMarker : ObnoliaTableData
    {
        public DateTime DateCreatedUtc { get; set; }
        public string GroupAnalysisId { get; set; }
        public int Number { get; set; }
        public decimal Windage { get; set; }
        public decimal Elevation { get; set; }
        public decimal Distance { get; set; }
    }
}
