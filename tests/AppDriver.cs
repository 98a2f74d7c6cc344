using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using Melvalio.Android;
using Melvalio.Android.Fragments;
using Microsoft.Maui.Storage;
using Xunit;

namespace Melvalio.Tests
{
    // A fresh install started from the launcher and signed in as a user would (e-mail, Continue, password, Sign in),
    // up to the main screen showing Home. Needs the ServerFixture's server.
    public static class AppDriver
    {
        public static MainActivity SignIn(string email = "shooter@example.com", string password = "Range-2024")
        {
            // The store and the static clients outlive a test in this process, so they are reset
            // to make each sign-in a fresh install.
            Preferences.Clear();
            BaseActivity.Client = null;
            BaseActivity.AlwaysSyncClient = null;
            // The application object must exist before the launcher starts its first activity.
            StandIn.CreateApplication<MainApplication>();
            StandIn.StartLauncher();
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity is LoginActivity));
            var login = (LoginActivity)StandIn.CurrentActivity;
            StandIn.Type(login.txtEmail, email);
            // The first tap with only the e-mail reveals the password field, and the second tap
            // signs in.
            StandIn.Tap(login.btnLogin);
            Assert.True(StandIn.RunUntil(() => login.rlPassword.Visibility == ViewStates.Visible));
            StandIn.Type(login.txtPassword, password);
            StandIn.Tap(login.btnLogin);
            // MainActivity appears before Home is attached, so the wait covers both.
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity is MainActivity main && main.FragmentManager.Fragments.OfType<HomeFragment>().Any()));
            return (MainActivity)StandIn.CurrentActivity;
        }

        // Taps the list's row whose text view (textId) shows text; false while no row shows it.
        public static bool TapItem(ListView list, int textId, string text)
        {
            // -1 marks "no row", because 0 is a valid row index.
            var i = Enumerable.Range(0, list.ChildCount).FirstOrDefault(i => list.GetChildAt(i).FindViewById<TextView>(textId)?.Text == text, -1);
            if (i >= 0)
                StandIn.Run(() => list.PerformItemClick(list.GetChildAt(i), i, i));
            return i >= 0;
        }
    }
}
