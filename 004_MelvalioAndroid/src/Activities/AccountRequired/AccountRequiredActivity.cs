/*
 * Tells the user an account is needed and offers two actions. The back button closes the screen.
 * The register button opens AcceptActivity with "IsRegistering" set to true, which starts the
 * registration path there.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Melvalio.Android.Activities.Accept;

namespace Melvalio.Android.Activities.AccountRequired
{
    [Activity(Label = "AccountRequiredActivity", Theme = "@style/Theme.MyTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class AccountRequiredActivity : BaseActivity
    {
        public ImageButton btnBack { get; set; }

        public Button btnRegister { get; set; }

        public static Type ReturnActivityType;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            RequestWindowFeature(WindowFeatures.NoTitle);
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.AccountRequiredActivity);
            this.PopulateViewProperties();
            SetupViewBindings();
        }

        private void SetupViewBindings()
        {
            AddBackClickEvent();
            AddRegisterClickEvent();
        }

        private void AddBackClickEvent()
        {
            btnBack.Click += (sender, e) => { Finish(); }; 
        }

        private void AddRegisterClickEvent()
        {
            btnRegister.Click += (sender, e) =>
            {
                Intent intent = new Intent(this, typeof(AcceptActivity));
                // With this flag, AcceptActivity labels its button "Next" and forwards to
                // RegisterActivity instead of saving the EULA acceptance.
                intent.PutExtra("IsRegistering", true);
                StartActivity(intent);
            }; 
        }
    }
}
