/*
 * Calls the Melvalio SDK services directly against the ServerFixture server, with no UI involved.
 * Each test starts from cleared Preferences, online connectivity and the SDK configured for
 * production with the melvalio-mobile client, and the endpoints then resolve to the fixture's URL.
 * The tests sign in through AuthenticationService and check endpoint caching, registration,
 * profile updates, reward points, safes and notification preferences.
 */
using System.Linq;
using System.Threading.Tasks;
using Melvalio.Poco.Enums;
using Melvalio.Poco.Exceptions;
using Melvalio.Poco.Models.Authentication;
using Melvalio.Poco.Models.Security;
using Melvalio.Poco.Models.Users;
using Melvalio.SDK.Configuration;
using Melvalio.SDK.Endpoints;
using Melvalio.SDK.Services;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;
using Xunit;

namespace Melvalio.Tests
{
    public class SdkTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture _server;

        public SdkTests(ServerFixture server)
        {
            _server = server;
            Preferences.Clear();
            // Connectivity is shared between tests and one test turns it off, so each test sets it
            // back online first.
            Connectivity.Current.NetworkAccess = NetworkAccess.Internet;
            MelvalioSdkConfiguration.Configure(ApiEnvironment.Production, "melvalio-mobile");
        }

        [Fact]
        public void ConfigureLoadsEndpointsAndKeepsThemForOffline()
        {
            // Online, the manager loads the endpoint list, and every lookup resolves to the
            // fixture's URL.
            var online = new EndpointManager();
            Assert.Equal(_server.Url, online.GetApiEndpointForSso());
            Assert.Equal(_server.Url, online.GetSsoAuthorityEndpoint());
            Assert.Equal(_server.Url, online.GetEndpointForClientName("Melvalio Security"));

            // Offline, a new manager still answers from the list kept in Preferences under
            // ApiEndpoints; once that entry is removed it has nothing to return and gives null.
            Connectivity.Current.NetworkAccess = NetworkAccess.None;
            Assert.Equal(_server.Url, new EndpointManager().GetEndpointForClientId("melvalio-ecom"));
            Preferences.Remove("ApiEndpoints");
            Assert.Null(new EndpointManager().GetEndpointForClientName("Melvalio Security"));
            // Back online, so the shared Connectivity state does not carry into later tests.
            Connectivity.Current.NetworkAccess = NetworkAccess.Internet;
        }

        [Fact]
        public async Task UserServiceRegistersSignsInAndUpdatesProfile()
        {
            await new UserService().AddAsync(new UserViewModel { Email = "new.shooter@example.com", Password = "Zero-At-100", FirstName = "Nia", LastName = "Range" });
            // LoginAsync's token is handed to UserService so that its calls run as the new user.
            var users = new UserService(await new AuthenticationService().LoginAsync("new.shooter@example.com", "Zero-At-100"));

            var me = await users.GetMyInfoAsync();
            // The profile carries the client id given to Configure.
            Assert.Equal("melvalio-mobile", me.ClientId);
            await users.UpdateAsync(new UserViewModel { Id = me.Id, FirstName = "Nia", LastName = "Ranger", Email = me.Email, IsActive = true, ShouldReceiveMarketingUpdates = true });
            Assert.Equal("Ranger", (await users.GetMyInfoAsync()).LastName);

            // A token the server never issued is refused: the SDK throws MelvalioException, whose
            // readable message starts with the 401 status.
            var refused = await Assert.ThrowsAsync<MelvalioException>(() => new UserService(new UserToken { AccessToken = "not-issued" }).GetMyInfoAsync());
            Assert.StartsWith("401", refused.HumanReadableMessage);
        }

        [Fact]
        public async Task RewardPointsServiceSumsHistory()
        {
            var points = new RewardPointsService(await new AuthenticationService().LoginAsync("shooter@example.com", "Range-2024"));
            var history = await points.GetHistoryAsync();
            // The test account has three history entries, and the available balance must equal
            // their sum.
            Assert.Equal(3, history.Count);
            Assert.Equal(history.Sum(h => h.Points), (await points.GetCurrentAvailableAsync()).Points);
        }

        [Fact]
        public async Task SecurityServiceManagesSafesAndPreferences()
        {
            await new AuthenticationService().LoginAsync("shooter@example.com", "Range-2024");
            var security = new SecurityService();

            await security.RenameDeviceAsync(new SafeNameUpdateModel { DeviceId = "safe-001", Name = "Basement safe" });
            await security.DeleteDeviceFromAccountAsync(new DeviceUserViewModel { DeviceId = "safe-002" });
            // Of the account's safes, renaming safe-001 and deleting safe-002 leaves exactly the
            // renamed one.
            var device = Assert.Single(await security.GetDevicesAsync());
            Assert.Equal("Basement safe", device.Name);

            await security.UpdateMyPreferencesAsync(new NotificationPreferenceModel { MessageTypes = { MessageType.DeviceReset } });
            Assert.Equal(new[] { MessageType.DeviceReset }, (await security.GetMyPreferencesAsync()).MessageTypes);
            // Only checked to complete without throwing.
            await security.AddSecurityMobileUserRoleAsync();
        }
    }
}
