/*
 * Photo bytes attached to a group analysis through its id.
 */
namespace Melvalio.Shared.Models
{
    public class GroupAnalysisImage : ObnoliaTableData
    {
        public byte[] Photo { get; set; }
        public string GroupAnalysisId { get; set; }
    }
}
