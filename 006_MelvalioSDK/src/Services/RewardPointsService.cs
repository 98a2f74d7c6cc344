/*
 * Fetches the current reward point balance and the point history, each by one GET to a fixed
 * relative path, deserialized by the base class's generic GetAsync.
 */
using Melvalio.Poco.Models.RewardPoints;
using Melvalio.Poco.Models.Security;

namespace Melvalio.SDK.Services
{
    public class RewardPointsService : LowLevelBaseService
    {
        /// <summary>
        /// The token is optional, and a null token is handed unchanged to the base constructor.
        /// </summary>
        public RewardPointsService(Poco.Models.Authentication.UserToken token = null) : base(token) { }

        public Task<RewardPointsCurrentAvailableModel> GetCurrentAvailableAsync() => GetAsync<RewardPointsCurrentAvailableModel>($"/api/RewardPoints/CurrentAvailable");
        public Task<List<RewardPointsHistoryModel>> GetHistoryAsync() => GetAsync<List<RewardPointsHistoryModel>>($"/api/RewardPoints/History");
    }
}
