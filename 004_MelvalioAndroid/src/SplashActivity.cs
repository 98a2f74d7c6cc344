/*
 * Routes the user at app launch. It initializes the local database on a background task, then
 * sends the user to login if they are not logged in, if the stored portal URL differs from the
 * current one, or if the refresh token was issued over a year ago. Otherwise, when online, it
 * refreshes the token first. It then opens EULA acceptance or the main screen depending on the
 * first stored user profile.
 */
using Android.App;
using Android.Content;
using Android.OS;
using System;
using System.Threading.Tasks;
using Android.Content.PM;
using Melvalio.Android.Activities.Accept;
using Plugin.Settings;
using Plugin.Connectivity;
using Melvalio.Shared.Models;
using Melvalio.Shared;
using Melvalio.SDK.Services;

namespace Melvalio.Android
{
    /// <summary>
    /// NoHistory keeps the splash off the back stack. The intent filter lets browsable links with
    /// the melvalio4dof scheme launch it.
    /// </summary>
    [Activity(
        MainLauncher = true,
        NoHistory = true,
        ScreenOrientation = ScreenOrientation.Portrait,
        Theme ="@style/Theme.MyTheme")]
    [IntentFilter(new[] { Intent.ActionView }, Categories = new[] { Intent.CategoryBrowsable, Intent.CategoryDefault }, DataScheme = "melvalio4dof")]
    public class SplashActivity : BaseActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Cleared before base.OnCreate runs, because the database is initialized later on the
            // background task instead.
            ShouldInitializeDb = false;
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.activity_splash);
            // The empty default means any non-empty current portal URL differs from it and forces
            // a login below.
            var portalUrl = CrossSettings.Current.TryGetValueOrDefault("PortalUrl", "");
            DateTime refreshTokenIssueDate;
            if (CrossSettings.Current.GetValueOrDefault("UseOldApi", false))
            {
                var accessToken = AccessToken;
                var accessTokenIssueDateText = CrossSettings.Current.TryGetValueOrDefault("AccessTokenIssueDate", default(DateTime).ToString());
                var accessTokenIssueDate =
                    DateTime.Parse(string.IsNullOrEmpty(accessTokenIssueDateText) ? default(DateTime).ToString() : accessTokenIssueDateText);
                // DateTime.Parse throws on text it cannot parse. A missing key falls back to the
                // string form of the year-1 default.
                refreshTokenIssueDate =
                    DateTime.Parse(CrossSettings.Current.TryGetValueOrDefault("RefreshTokenTokenIssueDate", default(DateTime).ToString()));
            }
            else
            {
                // A missing token yields year 1, so the one-year check below always sends the user
                // to login.
                refreshTokenIssueDate = new AuthenticationService().GetCurrentAccessToken()?.RefreshTokenIssueDateUtc ?? default(DateTime);
            }

            Task.Run(() =>
            {
                // The database must be ready before UserProfiles is queried further down.
                RunSync(() => InitializeDb());
                if (!ServiceApi.IsLoggedIn() || portalUrl != ServiceApi.PortalURL)
                {
                    StartActivity(typeof(LoginActivity));
                    Finish();
                }
                else if (DateTime.UtcNow > refreshTokenIssueDate.AddYears(1))
                {
                    StartActivity(typeof(LoginActivity));
                    Finish();
                }
                else
                {
                    if (CrossConnectivity.Current.IsConnected)
                    {
                        // Skipped when offline, where the cached profile is used directly.
                        Task response = new ServiceApi(false).RefreshToken(CrossSettings.Current.TryGetValueOrDefault("RefreshToken", ""));
                        // On failure, this callback sends the user to login.
                        response.HandleError(this, false, () =>
                            {
                                StartActivity(typeof(LoginActivity));
                                Finish();
                            });

                        // Because of OnlyOnRanToCompletion, a faulted or cancelled refresh never
                        // also opens the main or EULA screen.
                        response.ContinueWith((response2) =>
                        {
                            var result = UserProfiles.FirstOrDefault(this);
                            // The condition is true only when a profile exists with AcceptedEula
                            // false. A null profile gives null rather than false, so the user goes
                            // to MainActivity.
                            if (result?.AcceptedEula == false)
                            {
                                StartActivity(typeof(AcceptActivity));
                            }
                            else
                            {
                                StartActivity(typeof(MainActivity));
                                Finish();
                            }
                        }, TaskContinuationOptions.OnlyOnRanToCompletion);
                    }
                    else
                    {
                        // Same routing as the online path, but using whatever profile is already
                        // stored locally.
                        var userProfile = UserProfiles.FirstOrDefault(this);
                        if (userProfile?.AcceptedEula == false)
                        {
                            StartActivity(typeof(AcceptActivity));
                        }
                        else
                        {
                            StartActivity(typeof(MainActivity));
                            Finish();
                        }
                    }
                }
            });
        }
    }
}
