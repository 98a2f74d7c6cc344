/*
 * Sets up process-wide services when the Android application starts: AppCenter analytics and crash
 * reporting, push notifications, the Melvalio SDK, the rating prompt and the unit system. The
 * class also registers itself for activity lifecycle callbacks, which keep CrossCurrentActivity
 * pointing at the most recently created, started or resumed activity. The HudHelper lookups and
 * the rating handlers read that activity later, so the registration must come first. Tapping a
 * push notification sets static SkipDataPull flags on three screens and then opens a details
 * screen with the notification's title, message and optional picture and link.
 */
using System;
using System.Linq;
using Android.App;
using Android.Runtime;
using Squareup.Picasso;
using Plugin.CurrentActivity;
using Plugin.PushNotifications;
using Plugin.PushNotifications.Abstractions;
using Melvalio.Shared;
using Melvalio.SDK.Configuration;
using Melvalio.Shared.Models;
using Melvalio.Shared.Helpers;
using Android.Net;
using Android.Content;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using Plugin.Settings;
using Android.OS;

namespace Melvalio.Android
{
	[Application]
	public class MainApplication : Application, Application.IActivityLifecycleCallbacks
	{
		public MainApplication (IntPtr handle, JniHandleOwnership transer) 
			: base (handle, transer) {}

		public override void OnCreate ()
		{
			base.OnCreate ();
			AppCenter.Start ("YOUR_APPCENTER_APP_SECRET",
				   typeof (Analytics), typeof (Crashes));
			// Registering here lets the callbacks below keep CrossCurrentActivity current before
			// any handler set up later in this method reads it.
			RegisterActivityLifecycleCallbacks (this);

			IPushNotificationConfigurationOptions pushConfig = new PushNotificationConfigurationOptionsBuilder ()
				.AddPushNotificationDrawable (Resource.Drawable.AppIcon)
				.AddChannel ("MelvalioId", "Melvalio4Dof")
				.AddDefaultTags (new string[] { "newmelvalio" })
				.AddConnectionStrings (ServiceApi.HubName, ServiceApi.HubConnectionString)
				.Build ();
			// Configuration runs before the event handlers below are attached.
			CrossPushNotifications.Current.Configure (pushConfig);

			// Incoming notifications are shown again as local notifications, passing the received
			// event args through unchanged.
			CrossPushNotifications.Current.PushNotificationReceived += (sender, e) => CrossPushNotifications.Current.ShowLocalNotification (e);
			CrossPushNotifications.Current.PushNotificationClicked += (sender, e) => {
				// These static flags are set before the activity starts, so the screens that own
				// them see the flags when they next come up.
				BaseActivity.SkipDataPull = true;
				MainActivity.SkipDataPull = true;
				Fragments.MenuFragment.SkipDataPull = true;
				var notificationsActivityIntent = new Intent(this, typeof(NotificationsDetailsActivity_Offline));
				notificationsActivityIntent.PutExtra("NotificationTitle", e.Title);
				notificationsActivityIntent.PutExtra("NotificationContent", e.Message);
				// Extras for the picture and the link are added only when the metadata key exists
				// and its value is non-empty, so the details screen finds either a usable value or
				// no extra.
				if (e.MetaData.ContainsKey("pictureUrl") && !string.IsNullOrEmpty(e.MetaData["pictureUrl"]))
				{
					notificationsActivityIntent.PutExtra("NotificationImageUrl", e.MetaData["pictureUrl"]);
				}
				if (e.MetaData.ContainsKey("url") && !string.IsNullOrEmpty(e.MetaData["url"]))
				{
					notificationsActivityIntent.PutExtra("NotificationUrl", e.MetaData["url"]);
				}
				// The intent is started from the Application context, not from an activity, and
				// Android requires NewTask in that case.
				notificationsActivityIntent.AddFlags (ActivityFlags.NewTask);
				StartActivity(notificationsActivityIntent);
			};

			//MelvalioSDK setup
			MelvalioSdkConfiguration.Configure (ServiceApi.ApiEnvironment, ServiceApi.ClientId, true);
			// These delegates give HudHelper access to BaseActivity.Bullets and return the first
			// match or the default value. The `as` cast passes null when the current activity is
			// not a BaseActivity.
			HudHelper.GetBulletById = (bulletId) =>
			{
				return BaseActivity.Bullets.Where (m => m.Id == bulletId).ToList ((Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity as BaseActivity)).FirstOrDefault ();
			};
			HudHelper.GetFirstBcBullet = () =>
			{
				// Name matching lowercases the name before testing for "melvalio", so "MelValio X"
				// matches. The Is4Dof flag selects between this lookup and the next one.
				return BaseActivity.Bullets.Where (m => m.Is4Dof == false && m.Name.ToLower ().Contains ("melvalio")).ToList ((Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity as BaseActivity)).FirstOrDefault ();
			};
			HudHelper.GetFirst4DofBullet = () =>
			{
				return BaseActivity.Bullets.Where (m => m.Is4Dof == true && m.Name.ToLower().Contains("melvalio")).ToList ((Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity as BaseActivity)).FirstOrDefault ();
			};

			//RatingHelper configuration
			RatingHelper.GoToStorePage += (sender, e) =>
			{
				var activity = CrossCurrentActivity.Current.Activity;
				// When there is no live activity, the request is dropped silently rather than
				// started from a finishing or destroyed activity.
				if (activity == null || activity.IsDestroyed || activity.IsFinishing) return;

				activity.StartActivity(new Intent(Intent.ActionView, global::Android.Net.Uri.Parse("market://details?id=" + activity.PackageName)));
			};
			RatingHelper.ShowRatingModal += (modalSender, modalArgs) =>
			{
				// Each modal gets its own helper instance, and the three button handlers call
				// methods on that instance.
				RatingHelper helper = new RatingHelper ();
				var activity = CrossCurrentActivity.Current.Activity;
				if (activity == null || activity.IsDestroyed || activity.IsFinishing) return;

				// The dialog is not cancelable, so it closes only through one of its three
				// buttons.
				new AlertDialog.Builder(activity)
					.SetTitle("Rate this app")
					.SetMessage(RatingHelper.RatingMessage)
					.SetNegativeButton(RatingHelper.DontRateButton, (sender, e) => { helper.NeverRate(); })
					.SetNeutralButton(RatingHelper.RemindMeLaterButton, (sender, e) => { helper.RemdinMeLater(); })
					.SetPositiveButton(RatingHelper.RateNowButton, (sender, e) => { helper.RateNow(); })
					.SetCancelable(false)
					.Show();
			};
			// This runs on every OnCreate, so each process start counts as one launch.
			new RatingHelper().RecordAppLaunch();

			// A true multihud setting forces ShowFirstTimeModal to false. When it is false, the
			// stored modal flag is left as it is.
			bool multihud = CrossSettings.Current.GetValueOrDefault ("com.obnolia.melvalio.multihud", false);
			if (multihud)
			{
				CrossSettings.Current.AddOrUpdateValue ("ShowFirstTimeModal", false);
			}
			EnvironmentalUnitsHelper.InitializeUnitsSystem ();
		}

		public override void OnTerminate()
		{
			base.OnTerminate();
			UnregisterActivityLifecycleCallbacks(this);
		}

		public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
		{
			// The created, started and resumed callbacks all overwrite the tracked activity, so
			// the last of these events decides it.
			CrossCurrentActivity.Current.Activity = activity;
		}

		public void OnActivityDestroyed(Activity activity)
		{
		}

		public void OnActivityPaused(Activity activity)
		{
		}

		public void OnActivityResumed(Activity activity)
		{
			CrossCurrentActivity.Current.Activity = activity;
		}

		public void OnActivitySaveInstanceState(Activity activity, Bundle outState)
		{
		}

		public void OnActivityStarted(Activity activity)
		{
			CrossCurrentActivity.Current.Activity = activity;
		}

		public void OnActivityStopped(Activity activity)
		{
		}
	}
}
