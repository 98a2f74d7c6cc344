/*
 * Runs the app's start-up as a user would, through StandIn against the ServerFixture server. The
 * constructor gives each test a fresh install and waits for the login screen, kept in _login.
 * SignIn uses that screen's two steps: the email first, then the password field it reveals. The
 * tests check the first screen, the empty-email error, the password-reset dialogs, the EULA screen
 * on a first login, and the home screen's video pager and tile info after a login.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using AndroidX.ViewPager.Widget;
using Me.Dordavan;
using Melvalio.Android;
using Melvalio.Android.Activities.Accept;
using Melvalio.Android.Fragments;
using Melvalio.Shared.Helpers;
using Microsoft.Maui.Storage;
using Xunit;

namespace Melvalio.Tests
{
    // The app's start through the Android stand-in, as a user goes: opening the app, then signing in on the login screen.
    public class StartTests : IClassFixture<ServerFixture>
    {
        readonly ServerFixture _server;
        readonly LoginActivity _login;

        // Each test is a fresh install: no settings, no local tables; the app is started from its launcher.
        public StartTests(ServerFixture server)
        {
            _server = server;
            Preferences.Clear();
            // The sync clients are static on BaseActivity, so they are cleared along with the
            // settings to keep one test's tables out of the next.
            BaseActivity.Client = null;
            BaseActivity.AlwaysSyncClient = null;
            StandIn.CreateApplication<MainApplication>();
            // Starting from the launcher lets the app pick its first screen; with no account, that
            // is the login screen.
            StandIn.StartLauncher();
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity is LoginActivity));
            _login = (LoginActivity)StandIn.CurrentActivity;
        }

        [Fact]
        public void WithNoAccountTheLoginScreenOpens()
        {
            // Only the login activity exists, so nothing was opened before it or behind it.
            Assert.Equal(new[] { "LoginActivity" }, StandIn.Activities.Select(a => a.GetType().Name));
            Assert.Equal(ViewStates.Visible, _login.rlEmail.Visibility);
        }

        [Fact]
        public void AnEmptyEmailIsRefusedOnTheLoginScreen()
        {
            StandIn.Tap(_login.btnLogin);

            Assert.True(StandIn.RunUntil(() => StandIn.Dialogs.OfType<AlertDialog>().Any(d => d.Title == "Error")));
            Assert.Contains("The Email field is required.", StandIn.Dialogs.OfType<AlertDialog>().Single(d => d.Title == "Error").Message);
            Assert.Same(_login, StandIn.CurrentActivity);
            Assert.Equal(ViewStates.Visible, _login.rlEmail.Visibility);
        }

        [Fact]
        public async Task ALoginReachesHomeWithTheServersVideos()
        {
            // The expected video URLs come straight from the server, so the pager is compared with
            // the same list.
            var videos = JsonNode.Parse(await new HttpClient().GetStringAsync(_server.Url + "/api/Videos/HomeScreen")).AsArray().Select(v => (string)v["url"]).ToList();

            // The first-launch date is moved back so that the login is followed by the rating
            // prompt checked below.
            var rating = PreferencesHelper.GetJson<RatingModel>(nameof(RatingModel));
            rating.DateFirstLaunchUtc = DateTime.UtcNow.AddDays(-11); // the app was first opened 11 days ago
            PreferencesHelper.SetJson(nameof(RatingModel), rating);

            SignIn("shooter@example.com", "Range-2024");
            Assert.True(StandIn.RunUntil(() => StandIn.Dialogs.OfType<AlertDialog>().Any(d => d.Title == "Rate this app")));
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity is MainActivity main
                && main.FragmentManager.Fragments.OfType<HomeFragment>().SingleOrDefault()?.View.FindViewById<ViewPager>(Resource.Id.vpPager).Adapter != null));
            var home = StandIn.CurrentActivity.FragmentManager.Fragments.OfType<HomeFragment>().Single().View;
            var pager = home.FindViewById<ViewPager>(Resource.Id.vpPager);
            var indicator = home.FindViewById<CircleIndicator>(Resource.Id.ciIndicator);
            // The adapter holds every video, but the pager only has the current page and its
            // neighbour as children: at page 0 that is the first two URLs, at page 1 the whole
            // list.
            Assert.Equal(videos.Count, pager.Adapter.Count);
            Assert.Equal(videos.Take(2), Pages(pager));
            // The indicator marks the current page with alpha 1 and every other page with 0.5.
            Assert.Equal(new[] { 1f, 0.5f, 0.5f }, Dots(indicator));

            // Set through StandIn.Run so that the pager and indicator update as they would on the
            // UI loop.
            StandIn.Run(() => pager.CurrentItem = 1);
            Assert.Equal(videos, Pages(pager));
            Assert.Equal(new[] { 0.5f, 1f, 0.5f }, Dots(indicator));

            // A tile's info button shows that tile's text.
            Assert.True(StandIn.Tap(home.FindViewById(Resource.Id.btnHelpInfo)));
            Assert.Equal("Tutorials and support", home.FindViewById<TextView>(Resource.Id.lblDetails).Text);
            Assert.True(StandIn.Tap(home.FindViewById(Resource.Id.btnWebInfo)));
            Assert.StartsWith("Open the Melvalio website", home.FindViewById<TextView>(Resource.Id.lblDetails).Text);
        }

        [Fact]
        public void APasswordResetIsSentOnlyForAKnownEmail()
        {
            // A known email gets the Email Sent dialog.
            RequestReset("shooter@example.com");
            Assert.True(StandIn.RunUntil(() => StandIn.Dialogs.OfType<AlertDialog>().Any(d => d.Title == "Email Sent")));

            RequestReset("nobody@example.com");
            Assert.True(StandIn.RunUntil(() => StandIn.Dialogs.OfType<AlertDialog>().Any(d => d.Title == "Error")));
            // The unknown email adds an Error dialog but no second Email Sent dialog.
            Assert.Single(StandIn.Dialogs.OfType<AlertDialog>(), d => d.Title == "Email Sent");

            // Types the email, opens Forgot Password, and confirms with the positive button of the
            // newest dialog.
            void RequestReset(string email)
            {
                StandIn.Type(_login.txtEmail, email);
                Assert.True(StandIn.Tap(_login.btnForgotPassword));
                Assert.True(StandIn.Tap(StandIn.Dialogs.OfType<AlertDialog>().Last().GetButton((int)DialogButtonType.Positive)));
            }
        }

        [Fact]
        public void AFirstLoginWithoutTheEulaShowsTheAcceptScreen()
        {
            // This account has not accepted the EULA, so the login leads to the accept screen
            // instead of home.
            SignIn("guide@example.com", "Elk-Season-9");
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity is AcceptActivity));
        }

        /// <summary>
        /// The login takes two taps: the first, with only the email, reveals the password field,
        /// and the second signs in.
        /// </summary>
        void SignIn(string email, string password)
        {
            StandIn.Type(_login.txtEmail, email);
            StandIn.Tap(_login.btnLogin);
            Assert.True(StandIn.RunUntil(() => _login.rlPassword.Visibility == ViewStates.Visible));
            StandIn.Type(_login.txtPassword, password);
            StandIn.Tap(_login.btnLogin);
        }

        /// <summary>
        /// Reads the URL of each web view the pager currently holds as a child, in child order.
        /// </summary>
        static IEnumerable<string> Pages(ViewPager pager) =>
            Enumerable.Range(0, pager.ChildCount).Select(i => pager.GetChildAt(i).FindViewById<WebView>(Resource.Id.ListVideos_webview).Url);

        /// <summary>
        /// Each indicator dot's alpha, in child order.
        /// </summary>
        static IEnumerable<float> Dots(CircleIndicator indicator) => Enumerable.Range(0, indicator.ChildCount).Select(i => indicator.GetChildAt(i).Alpha);
    }
}
