/*
 * Per-user record of update opt-in, EULA acceptance and the stored Android and iOS version
 * strings.
 */
namespace Melvalio.Shared.Models
{
    public class UserProfile : ObnoliaTableData
    {
        public bool ReceiveUpdates { get; set; }
        public bool AcceptedEula { get; set; }
        public string UserId { get; set; }
        public string AndroidVersion { get; set; }
        public string IosVersion { get; set; }
    }
}
