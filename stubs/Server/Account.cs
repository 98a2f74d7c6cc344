// Stand-in for a user record of the Melvalio web API (its profile, password, roles, reward points, safes, preferences).
using System.Collections.Generic;
using Melvalio.Poco.Models.Authentication;
using Melvalio.Poco.Models.RewardPoints;
using Melvalio.Poco.Models.Security;
using Melvalio.Poco.Models.Users;

namespace Melvalio.Stubs.Server
{
    public class Account : UserViewModel
    {
        public List<string> Roles { get; set; } = new List<string>();
        public List<RewardPointsHistoryModel> History { get; set; } = new List<RewardPointsHistoryModel>();
        public List<DeviceItem> Devices { get; set; } = new List<DeviceItem>();
        public NotificationPreferenceModel Preferences { get; set; } = new NotificationPreferenceModel();

        public static void CopyProfile(MelvalioSsoUser from, MelvalioSsoUser to)
        {
            to.FirstName = from.FirstName;
            to.LastName = from.LastName;
            to.Email = from.Email;
            to.ClientId = from.ClientId;
            to.AccountTypeIds = from.AccountTypeIds;
            to.ShouldReceiveMarketingUpdates = from.ShouldReceiveMarketingUpdates;
        }

        public UserViewModel View()
        {
            var view = new UserViewModel { Id = Id, IsActive = IsActive };
            CopyProfile(this, view);
            return view;
        }
    }
}
