/*
 * Shows the signed-in user's profile screen. OnCreateView inflates the layout, then OnViewCreated
 * fills it from the user record stored as JSON under the "SsoUser" setting and wires up the
 * controls. The menu button opens the main activity's drawer. Sign-out asks for confirmation
 * before logging out. The updates switch sends the new preference to the user service and saves
 * the record again once the call succeeds.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Melvalio.Android.Fragments;
using Melvalio.Poco.Models.Users;
using Melvalio.SDK.Services;
using Plugin.Connectivity;
using Plugin.Settings;
using System;
using TaskExtensions;

namespace Melvalio.Android
{
    public class ProfileFragment : BaseFragment
    {
        public ImageButton btnMenu { get; set; }
        public TextView lblUsername { get; set; }
        public Switch swReceiveUpdates { get; set; }
        public Button btnSignOut { get; set; }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.Menu_ProfileView, null);
            this.PopulateViewProperties(view);

            return view;
        }

        /// <summary>
        /// Android calls this after OnCreateView returns, so the control properties used here have
        /// already been populated from the inflated view.
        /// </summary>
        public override async void OnViewCreated(View view, Bundle savedInstanceState)
        {

            this.btnMenu.Click += (sender, args) =>
            {
                MainActivity.Instance.dlDrawer.OpenDrawer(MainActivity.Instance.flMenuContainer);
            };

            // The same key is written back after a successful update, so the screen reopens with
            // the last preference the server accepted.
            MyInfoViewModel user = CrossSettings.Current.GetValueOrDefaultJson<MyInfoViewModel>("SsoUser", "");

            lblUsername.Text = user?.Email;
            // A missing user or an unset preference shows the switch as off.
            swReceiveUpdates.Checked = user?.ShouldReceiveMarketingUpdates ?? false;

            btnSignOut.Click += (sender, e) =>
            {
                {
                    AlertDialog.Builder alert = new AlertDialog.Builder(this.Activity);
                    alert.SetTitle("Logout");
                    alert.SetMessage("Are you sure you want to logout? Any unsynced changes will be lost.");
                    // Only this button logs out; Cancel just closes the dialog.
                    alert.SetPositiveButton("Logout", async (sender2, e2) =>
                    {
                        await MainActivity.Instance.Logout();

                    });
                    alert.SetNegativeButton("Cancel", (sender2, e2) =>
                    {

                    });

                    alert.Show();
                }
            };
           
            swReceiveUpdates.CheckedChange += async (sender, args) =>
            {
                // Setting Checked in code, as the offline branch below does, raises this event
                // again. Comparing with the stored value stops that change from starting another
                // request or alert.
                if (user.ShouldReceiveMarketingUpdates != swReceiveUpdates.Checked)
                {
                    if (CrossConnectivity.Current.IsConnected)
                    {
                        // The in-memory user is changed before the request, but it is saved to
                        // settings only in the success callback.
                        user.ShouldReceiveMarketingUpdates = swReceiveUpdates.Checked;

                        (this.Activity as IActivityProgresDialog).ShowProgressDialog(true);

                        // The task is not awaited; the callbacks attached next react to its
                        // outcome.
                        var response = new UserService().UpdateAsync(new UserViewModel()
                        {
                            Id = user.Id,
                            FirstName = user.FirstName,
                            LastName = user.LastName,
                            Email = user.Email,
                            IsActive = true,
                            ShouldReceiveMarketingUpdates = user.ShouldReceiveMarketingUpdates
                        });

                        response.HandleError(this.Activity as IActivityProgresDialog, showContactSupport: true);
                        // On success the progress dialog is hidden and the updated user replaces
                        // the stored record.
                        response.OnSucess(this.Activity as IActivityProgresDialog, (response) =>
                        {
                            (this.Activity as IActivityProgresDialog).HideProgressDialog();

                            CrossSettings.Current.AddOrUpdateJson<MyInfoViewModel>("SsoUser", user);
                        });
                    }
                    else
                    {
                        // Offline, the switch goes back to the stored value, so the screen does
                        // not show a preference that was never sent.
                        this.swReceiveUpdates.Checked = user.ShouldReceiveMarketingUpdates ?? false;


                        AlertDialog.Builder alert = new AlertDialog.Builder(this.Activity);
                        alert.SetTitle("Connectivity Required");
                        alert.SetMessage("You must have connectivity to update this setting");
                        alert.SetPositiveButton("Ok", (sender2, e) =>
                        {

                        });

                        alert.Show();
                    }
                }
            };
        }
    }
}
