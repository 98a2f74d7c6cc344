/*
 * Runs a two-step sign-in screen. The first press checks whether the typed email has an account,
 * then shows the password step or opens registration. The second press signs in through an older
 * login call or an SSO call, chosen by the UseOldApi setting. It then pulls the user profile and
 * opens either the EULA acceptance screen or the main screen. Setup also starts a background purge
 * of several local stores, and the static Instance points at the live activity until it is
 * destroyed.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Melvalio.SDK.Services;
using Melvalio.Shared;
using Melvalio.Shared.Models;
using Microsoft.AppCenter.Analytics;
using Microsoft.WindowsAzure.MobileServices;
using Plugin.Settings;

namespace Melvalio.Android
{
	[Activity(Label = "Login", Theme = "@style/Theme.MyTheme", ScreenOrientation = ScreenOrientation.Portrait)]
	public class LoginActivity : BaseActivity
	{


		public Button btnLogin { get; set; }
		public EditText txtEmail { get; set; }
		public EditText txtPassword { get; set; }
		public TextView lblCopyright { get; set; }
		/// <summary>
		/// Set in OnCreate and cleared in OnDestroy, so it is null while no login screen exists.
		/// </summary>
		public static LoginActivity Instance { get; set; }
		public Button btnRegister { get; set; }
		public Button btnForgotPassword { get; set; }
		public Button btnContinue { get; set; }
		public Button btnBack { get; set; }
		public RelativeLayout rlEmail { get; set; }
		public RelativeLayout rlPassword { get; set; }
		public TextView lblHeader { get; set; }

		protected override async void OnCreate(Bundle savedInstanceState)
		{
			Instance = this;
			base.OnCreate(savedInstanceState);
			// Window features must be requested before SetContentView adds content.
			this.RequestWindowFeature(WindowFeatures.NoTitle);
			SetContentView(Resource.Layout.LoginActivity);
			// Runs before SetupViewBindings, which dereferences the button and layout properties.
			this.PopulateViewProperties();
			SetupViewBindings();
		}
		protected override void OnDestroy()
		{
			base.OnDestroy();
			Instance = null;
			// Forces a collection in both the .NET and Java runtimes once the activity is torn
			// down.
			GC.Collect();
			Java.Lang.JavaSystem.Gc();
		}

		private async void SetupViewBindings()
		{
			//Login bindings
			AddContinueClickEvent();
			// Puts the form in the email step before any click.
			BackClicked();
			AddLoginClickEvent();
			AddBackClickEvent();
			btnForgotPassword.Click += (sender, args) =>
			{
				// The dialog's email box is prefilled from the login form; the confirmation
				// appears only if the request task ran to completion.
				var view = LayoutInflater.Inflate(Resource.Layout.ForgotPasswordDialog, null);
				view.FindViewById<EditText>(Resource.Id.txt_email).Text = txtEmail.Text;
				new AlertDialog.Builder(this).SetView(view)
						.SetNegativeButton("Cancel", (o, eventArgs) => { })
				.SetPositiveButton("Send Request", (o, eventArgs) =>
				{
					ShowProgressDialog(true);
					var forgotTask = new ServiceApi(false).ForgotPassword(view.FindViewById<EditText>(Resource.Id.txt_email).Text);
					forgotTask.HandleError(this, true);
					forgotTask.ContinueWith(task =>
					{
						RunOnUiThread(() =>
						{
							HideProgressDialog();
							new AlertDialog.Builder(this).SetTitle("Email Sent")
								.SetMessage("A password reset request email has been sent to you.")
								.SetPositiveButton("Ok", (sender1, clickEventArgs) =>
								{

								})
								.Show();
						});
					}, TaskContinuationOptions.OnlyOnRanToCompletion);
				}).Show();
			};

			//Register binding
			btnRegister.Click += (sender, e) =>
			{
				GoToRegister();
			};

			// Not awaited: the seven purges run in order on a pool thread while the screen stays
			// usable.
			Task.Run(async () =>
			{
				await UserProfiles.PurgeAsync();
				await Favorites.PurgeAsync();
				await CalculationResults.PurgeAsync();
				await PushNotifications.PurgeAsync();
				await UserPushNotifications.PurgeAsync();
				await ResultOutputs.PurgeAsync();
				await ResultPhotos.PurgeAsync();
			});
		}

		private void AddContinueClickEvent()
		{
			btnContinue.Click += (sender, e) =>
			{
				this.StartActivity(typeof(MainActivity));
				this.Finish();
			};
		}

		private void AddLoginClickEvent()
		{
			// One stopwatch serves every click; each attempt calls Restart, so the logged timing
			// runs from the request to just after the profile pull.
			var stopWatch = new System.Diagnostics.Stopwatch();
			btnLogin.Click += (sender, e) =>
			{
				// The visible email panel marks the first step, so the same button both checks the
				// account and signs in.
				if (rlEmail.Visibility == ViewStates.Visible)
				{
					ShowProgressDialog(true);
					var task = new AuthenticationService().CheckForAccountAsync(this.txtEmail.Text, false);
					task.HandleError(this, true);
					task.OnSucess(this, response =>
					{
						HideProgressDialog();
						if (response.Result.AccountExists)
						{
							lblHeader.Text = this.txtEmail.Text;
							btnLogin.Text = "SIGN IN";
							this.rlEmail.Visibility = ViewStates.Gone;
							this.rlPassword.Visibility = ViewStates.Visible;
							((ViewGroup)btnBack.Parent).Visibility = ViewStates.Visible;
						}
						else
						{
							GoToRegister();
						}
					});
				}
				else
				{
					ShowProgressDialog(true);
					//old Login
					if (CrossSettings.Current.GetValueOrDefault("UseOldApi", false))
					{
						stopWatch.Restart();
						var task = new ServiceApi(false).Login(this.txtEmail.Text, this.txtPassword.Text);
						task.HandleError(this, true);
						task.OnSucess(this, async response =>
						{
							// Only this path saves the login result locally before pulling the
							// profile.
							LocalSettings.SaveLogin(response.Result);
							await UserProfiles.PullAsync(true);
							// Not awaited, so navigation does not wait for the bullet data.
							Task.Run(async () =>
							{

								await Bullets.PullAsync();
							});
							stopWatch.Stop();
							Analytics.TrackEvent("Login", new System.Collections.Generic.Dictionary<string, string> { { "Login Timing", stopWatch.ElapsedMilliseconds.ToString() } });
							var profile = UserProfiles.FirstOrDefault(this);
							// A missing profile makes profile?.AcceptedEula null, which is not
							// equal to false, so that case goes to MainActivity. Only an explicit
							// false sends the user to accept the EULA.
							if (profile?.AcceptedEula == false)
							{
								this.StartActivity(typeof(Activities.Accept.AcceptActivity));
								this.Finish();
							}
							else
							{
								this.StartActivity(typeof(MainActivity));
								this.Finish();
							}
							HideProgressDialog();
						}
);
					}
					else
					{
						stopWatch.Restart();
						//new login
						var task = new ServiceApi(false).LoginSso(this.txtEmail.Text, this.txtPassword.Text, true);
						task.HandleError(this, true);
						task.OnSucess(this, async response =>
						{
							await UserProfiles.PullAsync(true);
							Task.Run(async () =>
							{

								await Bullets.PullAsync();
							});
							stopWatch.Stop();
							Analytics.TrackEvent("Login", new System.Collections.Generic.Dictionary<string, string> { { "Login Timing", stopWatch.ElapsedMilliseconds.ToString() } });
							var profile = UserProfiles.FirstOrDefault(this);
							if (profile?.AcceptedEula == false)
							{
								this.StartActivity(typeof(Activities.Accept.AcceptActivity));
								this.Finish();
							}
							else
							{
								this.StartActivity(typeof(MainActivity));
								this.Finish();
							}
							HideProgressDialog();
						});
					}
				}
			};
		}
		private void AddBackClickEvent()
		{
			btnBack.Click += (sender, e) =>
			{
				BackClicked();
			};
		}
		private void BackClicked()
		{
			this.rlEmail.Visibility = ViewStates.Visible;
			btnLogin.Text = "Continue";
			this.rlPassword.Visibility = ViewStates.Gone;
			lblHeader.Text = ServiceApi.LoginText;
			((ViewGroup)btnBack.Parent).Visibility = ViewStates.Gone;
		}
		/// <summary>
		/// Opens the acceptance screen in registering mode with the typed email; this activity is
		/// not finished, so back returns here.
		/// </summary>
		private void GoToRegister()
		{
			var intent = new Intent(this, typeof(Activities.Accept.AcceptActivity));
			intent.PutExtra("Email", this.txtEmail.Text);
			intent.PutExtra("IsRegistering", true);
			this.StartActivity(intent);
		}
	}
}
