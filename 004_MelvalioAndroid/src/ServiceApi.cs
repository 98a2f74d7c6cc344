using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvalio.Poco.Enums;
using Melvalio.Poco.Models.Authentication;
using Melvalio.SDK.Services;
using Melvalio.Shared.Helpers;
using Melvalio.Shared.Models;
using Plugin.Settings;

namespace Melvalio.Shared
{
	/// <summary>
	/// The app's calls to the Melvalio portal API: sign-in, token refresh, password reset and the home screen videos.
	/// </summary>
	public class ServiceApi : LowLevelBaseService
	{
		// The Melvalio server the app and the SDK talk to (on this machine: stubs/Server, see MelvalioSdkConfiguration).
		public static string PortalURL => Environment.GetEnvironmentVariable("MELVALIO_API_URL");
		public static string PortalURLNew => PortalURL;

		public static ApiEnvironment ApiEnvironment = ApiEnvironment.Production;
		public static string ClientId = "melvalio-mobile";
		public static string ObnoliaApiKey = "YOUR_OBNOLIA_API_KEY";
		public static string HubName = "melvalio";
		public static string HubConnectionString = "YOUR_NOTIFICATION_HUB_CONNECTION_STRING";
		public static string LoginText = "Sign in or create an account";
		public static string QrCodeGenerationFailError = "The QR code could not be created. Please try again.";

		/// <param name="background">the old client's flag; every caller passes false and no call depends on it</param>
		public ServiceApi(bool background)
		{
			_overrideBaseUrlWithThisUrl = PortalURLNew;
		}

		public static bool IsLoggedIn()
		{
			return !string.IsNullOrEmpty(CrossSettings.Current.GetValueOrDefault("AccessToken", ""));
		}

		// The server serves the lookup tables without a token, so a guest needs no anonymous account.
		public Task AnnonymousLoginIfNecessary()
		{
			return Task.CompletedTask;
		}

		public async Task<AccessTokenResponse> Login(string email, string password)
		{
			var token = await new AuthenticationService().LoginAsync(email, password);
			CrossSettings.Current.AddOrUpdateValue("PortalUrl", PortalURL);
			return ToResponse(token, email);
		}

		public async Task<AccessTokenResponse> LoginSso(string email, string password, bool saveUser)
		{
			var login = await Login(email, password);
			LocalSettings.SaveLogin(login);
			if (saveUser)
				PreferencesHelper.SetJson("SsoUser", await new UserService().GetMyInfoAsync());
			return login;
		}

		public async Task RefreshToken(string refreshToken)
		{
			var token = await new AuthenticationService().RefreshTokenAsync(refreshToken);
			LocalSettings.SaveLogin(ToResponse(token, null));
		}

		public Task ForgotPassword(string email)
		{
			return PostAsync<object>("/api/Users/ForgotPassword", new ForgotPasswordModel { Email = email, ClientId = ClientId });
		}

		public Task<List<VideoViewModel>> GetHomeScreenVideos()
		{
			return GetAsync<List<VideoViewModel>>("/api/Videos/HomeScreen");
		}

		private static AccessTokenResponse ToResponse(UserToken token, string userName)
		{
			return new AccessTokenResponse
			{
				access_token = token.AccessToken,
				token_type = "bearer",
				expires_in = token.ExpiresInSeconds.ToString(),
				userName = userName,
				refresh_token = token.RefreshToken
			};
		}
	}
}
