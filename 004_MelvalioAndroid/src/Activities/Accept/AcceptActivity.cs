/*
 * Shows the shooting safety rules with two switches, and enables the register button only while
 * both switches are on. The "IsRegistering" extra is read once in SetupViewBindings and decides
 * both the button label and what a tap does. When the extra is true, the tap forwards the received
 * "Email" extra to RegisterActivity. When it is false, the tap sets AcceptedEula on the local
 * profile, saves it, pushes pending changes if a connection is reported, and opens MainActivity.
 * SetupViewBindings reads the view properties, so it runs after SetContentView and
 * PopulateViewProperties.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using Android.Graphics;
using Melvalio.Android.Activities.Register;
using Microsoft.WindowsAzure.MobileServices;
using Plugin.Connectivity;

namespace Melvalio.Android.Activities.Accept
{
    [Activity(Label = "AcceptActivity", Theme = "@style/Theme.MyTheme", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait)]
    public class AcceptActivity : BaseActivity
    {

        public Button btnRegister { get; set; }  
        public ImageButton btnBack { get; set; }
        public Switch swAccept1 { get; set; }
        public Switch swAccept2 { get; set; }
        public TextView lblParagraph1 { get; set; }
        /// <summary>
        /// Copied from the "IsRegistering" intent extra, which defaults to false. It chooses
        /// between the registration path and the plain acceptance path.
        /// </summary>
        private bool _isRegistering; 

        /// <summary>
        /// Holds the most recently created AcceptActivity, assigned at the start of OnCreate.
        /// </summary>
        public static AcceptActivity Instance;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            Instance = this; 

            // Window features must be requested before content is added, so this comes before
            // base.OnCreate and SetContentView.
            RequestWindowFeature(WindowFeatures.NoTitle);
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.AcceptActivity);
            this.PopulateViewProperties();
            SetupViewBindings();
        }

        private void SetupViewBindings()
        {
            _isRegistering = Intent.GetBooleanExtra("IsRegistering", false);
            // Runs once before the change handlers are attached, so the button state matches the
            // switches' initial values.
            CheckAcceptance();

            swAccept1.CheckedChange += (sender, e) =>
            {
                CheckAcceptance(); 
            }; 

            swAccept2.CheckedChange += (sender, e) =>
            {
                CheckAcceptance(); 
            };
            AddBackClickEvent(); 
            AddRegisterClickEvent(); 

lblParagraph1.Text = @"Always follow the safety rules of shooting:
1. Treat every firearm as if it is loaded
2. Never point a firearm at anything you don’t intend to shoot
3. Keep your firearm on safe until you intend to fire
4. Keep your finger straight and off the trigger until you intend to fire
5. Always be sure of your target and have a safe bullet backstop
6. Ensure that there are no obstructions anywhere along your bullet’s trajectory
7. If you see any unsafe gun handling, call cease fire and address it";

        }

        /// <summary>
        /// Both switches on gives the parent RelativeLayout a red at alpha 255 and enables the
        /// button. Otherwise the same red is drawn at alpha 153 (153/255 = 60 percent) and the
        /// button is disabled.
        /// </summary>
        private void CheckAcceptance()
        {
            if (swAccept1.Checked && swAccept2.Checked)
            {
                ((RelativeLayout)btnRegister.Parent).SetBackgroundColor(new Color(210, 38, 48, 255));
                btnRegister.Enabled = true; 
            }
            else
            {
                ((RelativeLayout)btnRegister.Parent).SetBackgroundColor(new Color(210, 38, 48, 153));
                btnRegister.Enabled = false; 
            }

        }

        private void AddBackClickEvent()
        {
            btnBack.Click += (sender, e) => { Finish(); };
        }

        private void AddRegisterClickEvent()
        {
            // The label tells the user where the tap leads: "Next" continues registration, and
            // "Accept" finishes acceptance.
            if (!_isRegistering)
            {
                btnRegister.Text = "Accept";
            }
            else
            {
                btnRegister.Text = "Next"; 
            }
            btnRegister.Click += async (sender, e) =>
            {
                if (_isRegistering)
                {
                    // This activity is not finished here, so pressing back on RegisterActivity
                    // returns to this screen.
                    Intent intent = new Intent(this, typeof(RegisterActivity));
                    intent.PutExtra("Email", Intent.GetStringExtra("Email"));
                    intent.PutExtra("IsRegistering", true);
                    StartActivity(intent);
                }
                else
                {
                    // The acceptance is saved locally first. A failed push is only written to the
                    // console and does not stop navigation to MainActivity.
                    ShowProgressDialog(true); 
                    var userProfile = UserProfiles.FirstOrDefault(this);
                    userProfile.AcceptedEula = true; 
                    await UserProfiles.UpdateAsync(userProfile); 
                    if (CrossConnectivity.Current.IsConnected)
                    {
                        try
                        {
                           await AlwaysSyncClient.SyncContext.PushAsync();

                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine(ex); 
                        }
                    }

                    HideProgressDialog(); 
                    StartActivity(typeof(MainActivity));
                    // Finishing removes this screen from the back stack, so back from MainActivity
                    // does not return here.
                    Finish(); 
                }
    	    }; 
        }
    }
}
