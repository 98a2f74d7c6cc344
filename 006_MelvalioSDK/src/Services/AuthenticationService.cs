/*
 * Gets tokens from the sign-in server's token endpoint with either the password grant or the
 * refresh-token grant. It posts a form carrying the configured client id to the authority's
 * /connect/token address. A successful reply is read into a UserToken, stamped with the current
 * UTC time and the authority, saved as JSON in Preferences under the key the base class reads, and
 * returned. A failed status throws with a message chosen by the grant type. SignOut removes the
 * saved token, and the account check goes through the regular API client.
 */
using Melvalio.Poco.Exceptions;
using Melvalio.Poco.Models.Authentication;
using Melvalio.SDK.Configuration;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Melvalio.SDK.Services
{
    /// <summary>
    /// Sign-in against the SSO token service (GlobalConfig.Authority): the token it issues is kept in Preferences
    /// under UserTokenKey, where the SDK services read it.
    /// </summary>
    public class AuthenticationService : LowLevelBaseService
    {
        /// <summary>
        /// A single static client serves every token request, separate from the API client of the
        /// base class.
        /// </summary>
        private static readonly HttpClient _tokenClient = new HttpClient();

        public AuthenticationService() : base()
        {
        }

        public class AccountCheckResult
        {
            public bool AccountExists { get; set; }
        }

        /// <summary>
        /// Whether an account exists for email (the flag is the caller's; the API takes only the e-mail).
        /// </summary>
        public Task<AccountCheckResult> CheckForAccountAsync(string email, bool isRegistering)
        {
            return GetAsync<AccountCheckResult>("/api/Users/CheckForAccount?email=" + Uri.EscapeDataString(email ?? ""));
        }

        public UserToken? GetCurrentAccessToken()
        {
            return LoadStoredToken();
        }

        public void SignOut()
        {
            Preferences.Remove(UserTokenKey);
        }

        public Task<UserToken> LoginAsync(string email, string password)
        {
            return RequestTokenAsync(new Dictionary<string, string> { { "grant_type", "password" }, { "username", email ?? "" }, { "password", password ?? "" } });
        }

        public Task<UserToken> RefreshTokenAsync(string refreshToken)
        {
            return RequestTokenAsync(new Dictionary<string, string> { { "grant_type", "refresh_token" }, { "refresh_token", refreshToken ?? "" } });
        }

        private static async Task<UserToken> RequestTokenAsync(Dictionary<string, string> form)
        {
            form["client_id"] = GlobalConfig.ClientId;
            var response = await _tokenClient.PostAsync(GlobalConfig.Authority.TrimEnd('/') + "/connect/token", new FormUrlEncodedContent(form));
            // Any failing status becomes one of two fixed messages chosen by the grant type; the
            // reply body is not read.
            if (!response.IsSuccessStatusCode)
                throw new MelvalioException(form["grant_type"] == "password" ? "The e-mail or password is incorrect." : "Your session has expired, please sign in again.");

            var json = JObject.Parse(await response.Content.ReadAsStringAsync());
            var token = new UserToken
            {
                AccessToken = json.Value<string>("access_token"),
                RefreshToken = json.Value<string>("refresh_token"),
                ExpiresInSeconds = json.Value<int>("expires_in"),
                AccessTokenIssueDateUtc = DateTime.UtcNow,
                RefreshTokenIssueDateUtc = DateTime.UtcNow,
                Authority = GlobalConfig.Authority
            };
            // Saving the token here lets later requests that load the stored token use the new one
            // without it being passed in.
            Preferences.Set(UserTokenKey, JsonConvert.SerializeObject(token));
            return token;
        }
    }
}
