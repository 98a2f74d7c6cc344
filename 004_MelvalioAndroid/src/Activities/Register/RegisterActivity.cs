/*
 * Collects the registration form, checks it on the device, then runs RegisterAsync behind a
 * progress dialog. RegisterAsync creates the user through UserService, signs in with the same
 * credentials, stores a Registered flag and a UserProfile row, and pushes the sync context. On
 * success, any open login and accept screens are finished and onboarding starts. A failure is
 * passed to HandleError.
 */
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Melvalio.Android.Activities.Accept;
using Melvalio.Poco.Models.Users;
using Melvalio.SDK.Services;
using Melvalio.Shared;
using Melvalio.Shared.Models;
using Plugin.Settings;

namespace Melvalio.Android.Activities.Register
{
    /// <summary>
    /// Creates an account (after the EULA was accepted), signs it in and records the acceptance, then shows the onboarding.
    /// </summary>
    [Activity(Label = "RegisterActivity", Theme = "@style/Theme.MyTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class RegisterActivity : BaseActivity
    {
        public ImageButton btnBack { get; set; }
        public EditText txtFirstName { get; set; }
        public EditText txtLastName { get; set; }
        public EditText txtEmail { get; set; }
        public EditText txtPassword { get; set; }
        public EditText txtConfirmPassword { get; set; }
        public Switch swReceiveUpdates { get; set; }
        public Button btnRegister { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            RequestWindowFeature(WindowFeatures.NoTitle);
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.RegisterActivity);
            this.PopulateViewProperties();

            // The email is prefilled with the one passed in by the caller.
            txtEmail.Text = Intent.GetStringExtra("Email");
            btnBack.Click += (sender, e) => { Finish(); };
            btnRegister.Click += (sender, e) => { Register(); };
        }

        private void Register()
        {
            // Names and email are trimmed, but passwords are not, so spaces in a password count.
            var user = new UserViewModel
            {
                FirstName = txtFirstName.Text?.Trim(),
                LastName = txtLastName.Text?.Trim(),
                Email = txtEmail.Text?.Trim(),
                Password = txtPassword.Text,
                ConfirmPassword = txtConfirmPassword.Text,
                ShouldReceiveMarketingUpdates = swReceiveUpdates.Checked
            };

            string error = null;
            // An empty confirmation is not checked here; with password "abc" and confirmation "",
            // the match test below reports the mismatch.
            if (string.IsNullOrEmpty(user.FirstName) || string.IsNullOrEmpty(user.LastName) || string.IsNullOrEmpty(user.Email) || string.IsNullOrEmpty(user.Password))
                error = "Please fill in every field.";
            else if (user.Password != user.ConfirmPassword)
                error = "The passwords do not match.";
            if (error != null)
            {
                new AlertDialog.Builder(this).SetTitle("Register").SetMessage(error).SetPositiveButton("Ok", (sender, e) => { }).Show();
                return;
            }

            ShowProgressDialog(false);
            var task = RegisterAsync(user);
            task.HandleError(this, true);
            task.OnSucess(this, response =>
            {
                HideProgressDialog();
                // Finishing these keeps them off the back stack beneath onboarding.
                LoginActivity.Instance?.Finish();
                AcceptActivity.Instance?.Finish();
                StartActivity(typeof(OnboardingActivity));
                Finish();
            });
        }

        private async Task<UserProfile> RegisterAsync(UserViewModel user)
        {
            // The order matters: the account must exist before LoginSso, and the profile needs
            // created.Id.
            var created = await new UserService().AddAsync(user);
            await new ServiceApi(false).LoginSso(user.Email, user.Password, true);
            // If sign-in throws, neither the flag nor the profile is written.
            CrossSettings.Current.AddOrUpdateValue("Registered", true);

            // ReceiveUpdates is true only when the form's choice compared equal to true.
            var profile = new UserProfile { UserId = created.Id, AcceptedEula = true, ReceiveUpdates = user.ShouldReceiveMarketingUpdates == true };
            await UserProfiles.InsertAsync(profile);
            // The push sends the profile row just inserted.
            await AlwaysSyncClient.SyncContext.PushAsync();
            return profile;
        }
    }
}
