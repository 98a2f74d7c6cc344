/*
 * Per-user profile record that ties a UserId to a ReceiveUpdate flag.
 */
namespace Melvalio.Shared.Models
{
    public class ApplicationUserProfile : ObnoliaTableData
    {
        public string UserId { get; set; }
        public bool ReceiveUpdate { get; set; }
    }
}
