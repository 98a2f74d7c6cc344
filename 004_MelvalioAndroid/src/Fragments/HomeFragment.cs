/*
 * Builds the home screen from several parts. Tiles open the calculators, the ammo library, help or
 * a website. Info buttons insert one shared details panel below their tile, and a video pager
 * appears near a marketing-consent prompt. OnViewCreated wires the clicks and then runs the setup
 * methods, and every tile and info click first calls RemoveDetails, so at most one panel is shown.
 * Video loading falls back to an offline panel that retries on tap. The marketing check fetches
 * and caches the user under "SsoUser" before asking, then writes the answer to both the server and
 * that cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Com.Squareup.Picasso;
using Melvalio.Shared.Helpers;
using Melvalio.Shared.Models;
using Me.Dordavan;
using Plugin.Connectivity;

namespace Melvalio.Android.Fragments
{
	public class HomeFragment : BaseFragment
	{
		public ImageButton btnMenu { get; set; }
		public RelativeLayout rl4DofCalculator { get; set; }
		public RelativeLayout rlStandardCalculator { get; set; }
		public RelativeLayout rlWebsite { get; set; }
		public RelativeLayout rlHelp { get; set; }
		public RelativeLayout rlAmmoLibrary { get; set; }

		/// <summary>
		/// Info buttons in the order whose indexes map to detail texts and insertion positions;
		/// reordering them changes both.
		/// </summary>
		List<ImageButton> _buttons { get; set; }

		LinearLayout llItems { get; set; }
		LinearLayout llDetails { get; set; }
		TextView lblDetails { get; set; }
		ImageButton btnFourDofInfo { get; set; }
		ImageButton btnBcInfo { get; set; }
		ImageButton btnHelpInfo { get; set; }
		ImageButton btnWebInfo { get; set; }
		ImageButton btnAmmoLibraryInfo { get; set; }

		/// <summary>
		/// The info button whose panel is open, or null; lets a second tap on the same button close
		/// the panel.
		/// </summary>
		ImageButton lastHelpClick { get; set; }
		ScrollView svScroller { get; set; }
		LinearLayout llCalculators { get; set; }

		AndroidX.ViewPager.Widget.ViewPager vpPager { get; set; }
		CircleIndicator ciIndicator { get; set; }
		LinearLayout llOffline { get; set; }

		Adapters.VideoAdapter _videoAdapter { get; set; }

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate(Resource.Layout.HomeScreen, null);
			this.PopulateViewProperties(view);
			return view;
		}


		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			btnMenu.Click += (sender, args) =>
		   {
			   RemoveDetails();
			   // MainActivity.Instance is a static reference, so the drawer opens on the hosting
			   // activity.
			   MainActivity.Instance.dlDrawer.OpenDrawer(MainActivity.Instance.flMenuContainer);
		   };

			rlHelp.Click += (object sender, EventArgs e) =>
			{
				RemoveDetails();
				MainActivity.Instance.MenuItemClick(5);
			};

			this.rl4DofCalculator.Click += (object sender, EventArgs e) =>
			{
				RemoveDetails();
				this.Activity.StartActivity(typeof(Activities.ChooseCalculator.ChooseCalculatorActivity));
			};

			this.rlStandardCalculator.Click += (object sender, EventArgs e) =>
			{
				RemoveDetails();
				var intent = new Intent(this.Activity, typeof(Activities.ChooseCalculator.ChooseCalculatorActivity));
				// The other calculator tile opens the same chooser without this extra, so the flag
				// is what tells the two apart.
				intent.PutExtra("IsStandard", true);
				StartActivity(intent);
			};

			this.rlAmmoLibrary.Click += (object sender, EventArgs e) =>
			{
				RemoveDetails();
				this.Activity.StartActivity(typeof(Activities.AmmoActivity));
			};

			this.rlWebsite.Click += (object sender, EventArgs e) =>
			{
				RemoveDetails();
				var intent = new Intent(global::Android.Content.Intent.ActionView);
				intent.SetData(global::Android.Net.Uri.Parse("http://www.ammo-maker.example/"));
				StartActivity(intent);
			};

			// Detaches the details panel if the inflated layout contains it, so it appears only
			// after an info tap.
			RemoveDetails();
			SetupInfoButtons();
			SetupVideo();
			SetViewAspectRatios();
			AddOfflineClickEvent();
			CheckForMarketingPreference();
		}

		void AddOfflineClickEvent()
		{
			llOffline.Click += ((sender, e) =>
			{
				((BaseActivity)this.Activity).ShowProgressDialog(true);

				// The progress dialog shown here is hidden by SetupVideo after a successful load
				// or when the device is still offline.
				SetupVideo();
			});
		}

		void SetViewAspectRatios()
		{
			//Video
			var vpLp = this.vpPager.LayoutParameters;
			// Makes the pager 16:9 to the screen width: 1080 px wide gives 1080 * 9 / 16 = 607 px
			// high after integer division.
			vpLp.Height = (Resources.DisplayMetrics.WidthPixels * 9) / 16;
			this.vpPager.LayoutParameters = vpLp;

			//Info buttons
			var infoLp = this.llCalculators.LayoutParameters;
			// The tile block is half the screen width tall, so 540 px on a 1080 px screen.
			infoLp.Height = Resources.DisplayMetrics.WidthPixels / 2;
			this.llCalculators.LayoutParameters = infoLp;
		}

		void SetupInfoButtons()
		{
			_buttons = new List<ImageButton>();
			_buttons.Add(btnFourDofInfo);
			_buttons.Add(btnBcInfo);
			_buttons.Add(btnAmmoLibraryInfo);
			_buttons.Add(btnHelpInfo);
			_buttons.Add(btnWebInfo);

			foreach (var item in _buttons)
			{
				item.Click += (sender, e) =>
				{
					var btnPressed = sender as ImageButton;
					// Each handler looks up its own button's index in _buttons, so one lambda body
					// serves all five.
					var index = _buttons.IndexOf(btnPressed);

					// Removing first means a tap on another button moves the panel rather than
					// adding it again; AddView throws if the child still has a parent.
					RemoveDetails();

					lblDetails.Text = HomeScreenHelper.Details[index < 3 ? index : index + 1]; // Details[3] is a group-analysis tile this screen lacks

					//2nd click on same window will fully close it
					if (lastHelpClick == btnPressed)
					{
						lastHelpClick = null;
						return;
					}

					//Get Postion of where to put it so it shows below button 
					int position = index == 0 || index == 1 ? 2 : index + 1; /*List index starts at 0, the 5th index is just below the 4th index. Since we are inserting below the one clicked we have to add one to the index*/
					// Worked through: indexes 0 and 1 both insert at 3, index 2 at 4, index 3 at 5
					// and index 4 at 6.
					llItems.AddView(llDetails, (position + 1));
					lastHelpClick = btnPressed;

					//Scroll to bottom so we can see message
					if (index == _buttons.Count - 1)
					{
						// Posted so the scroll runs after the newly added panel is laid out; only
						// the last button needs it.
						svScroller.Post(() => svScroller.FullScroll(FocusSearchDirection.Down));
					}
				};
			}
		}

		void SetupVideo()
		{
			// Reset to hidden so a retry from the offline panel starts clean; the offline branch
			// shows it again.
			llOffline.Visibility = global::Android.Views.ViewStates.Gone;

			if (CrossConnectivity.Current.IsConnected)
			{
				this.vpPager.Visibility = global::Android.Views.ViewStates.Visible;

				var videoTask = new Melvalio.Shared.ServiceApi(false).GetHomeScreenVideos();
				videoTask.HandleError<List<VideoViewModel>>(this.Activity as BaseActivity, true);
				videoTask.OnSucess<List<VideoViewModel>>(this.Activity as BaseActivity, (response) =>
				{
					// Only each video's Url reaches the adapter.
					var responseList = response.Result.Select(i => i.Url).ToList();

					// Instantiate ViewPagerAdapter and pass in context and data
					_videoAdapter = new Adapters.VideoAdapter(responseList, Activity);

					// Set the adapter on the ViewPager
					this.vpPager.Adapter = _videoAdapter;


					// Bind CiruclePageIndicator to the ViewPager
					this.ciIndicator.SetViewPager(vpPager);

					// Any exception from hiding the progress dialog is ignored, so the pager setup
					// above still stands.
					try
					{
						((BaseActivity)this.Activity).HideProgressDialog();
					}
					catch (Exception)
					{

					}
				});
			}
			else
			{
				llOffline.Visibility = global::Android.Views.ViewStates.Visible;
				this.vpPager.Visibility = global::Android.Views.ViewStates.Gone;

				try
				{
					((BaseActivity)this.Activity).HideProgressDialog();
				}
				catch (Exception)
				{
				}
			}
		}

		void RemoveDetails()
		{
			if (llDetails.Parent != null)
				llItems.RemoveView(llDetails);
		}

		void CheckForMarketingPreference()
		{
			// Read before the registration check, but used only for registered users.
			var user = Plugin.Settings.CrossSettings.Current.GetValueOrDefaultJson<Poco.Models.Users.MyInfoViewModel>("SsoUser");
			var registered = Plugin.Settings.CrossSettings.Current.GetValueOrDefault("Registered", false);
			if (!registered)
				return;

			// With no cached user, it fetches and caches one, then reruns this method so the code
			// below sees the stored copy. When offline it gives up until the view is created
			// again.
			if (user == null)
			{
				if (CrossConnectivity.Current.IsConnected)
				{
					var task = new SDK.Services.UserService().GetMyInfoAsync();
					task.HandleError<Poco.Models.Users.MyInfoViewModel>(this.Activity as BaseActivity, true);
					task.OnSucess<Poco.Models.Users.MyInfoViewModel>(this.Activity as BaseActivity, (response) =>
					{
						Plugin.Settings.CrossSettings.Current.AddOrUpdateJson("SsoUser", response.Result);

						CheckForMarketingPreference();
					});
				}
				return;
			}

			// Asks only while the preference is unset. The user is re-fetched and re-read from the
			// cache first, so a choice already saved on the server suppresses the dialog. After
			// the null-user path, this means a second fetch.
			if (!user.ShouldReceiveMarketingUpdates.HasValue && CrossConnectivity.Current.IsConnected)
			{
				var task = new SDK.Services.UserService().GetMyInfoAsync();
				task.HandleError<Poco.Models.Users.MyInfoViewModel>(this.Activity as BaseActivity, true);
				task.OnSucess<Poco.Models.Users.MyInfoViewModel>(this.Activity as BaseActivity, (response) =>
				{
					Plugin.Settings.CrossSettings.Current.AddOrUpdateJson("SsoUser", response.Result);
					user = Plugin.Settings.CrossSettings.Current.GetValueOrDefaultJson<Poco.Models.Users.MyInfoViewModel>("SsoUser");
					if (!user.ShouldReceiveMarketingUpdates.HasValue)
					{
						var builder = new AlertDialog.Builder(this.Activity);
						builder.SetTitle("Receive Marketing Updates")
							.SetMessage("Would you like to receive updates on new products from Melvalio?")
							.SetCancelable(false)
							.SetPositiveButton("Yes", (sender2, e) =>
							{
								// Both answers go through UpdatePreference with the user captured
								// from the cache read above.
								UpdatePreference(user, true);
							})
							.SetNegativeButton("No", (sender2, e) =>
							{
								UpdatePreference(user, false);
							})
							.Show();
					}
				});
			}
		}

		void UpdatePreference(Poco.Models.Users.MyInfoViewModel user, bool shouldReceiveUpates)
		{
			if (CrossConnectivity.Current.IsConnected)
			{
				(this.Activity as TaskExtensions.IActivityProgresDialog).ShowProgressDialog();

				// Sends the cached id, name and email with IsActive forced to true and the chosen
				// flag.
				var task = new Melvalio.SDK.Services.UserService().UpdateAsync(new Poco.Models.Users.UserViewModel
				{
					Id = user.Id,
					FirstName = user.FirstName,
					LastName = user.LastName,
					Email = user.Email,
					IsActive = true,
					ShouldReceiveMarketingUpdates = shouldReceiveUpates
				});

				task.HandleError<Poco.Models.Users.UserViewModel>(this.Activity as BaseActivity, true);
				task.OnSucess<Poco.Models.Users.UserViewModel>(this.Activity as BaseActivity, (response) =>
				{
					(this.Activity as TaskExtensions.IActivityProgresDialog).HideProgressDialog();

					//Update
					user.ShouldReceiveMarketingUpdates = shouldReceiveUpates;
					Plugin.Settings.CrossSettings.Current.AddOrUpdateJson("SsoUser", user);
				});
			}
			else
			{
				// When offline nothing is stored, so the question stays unanswered locally.
				var builder = new AlertDialog.Builder(this.Activity);
				builder.SetTitle("Connectivity Required")
				.SetMessage("You must have connectivity to update this setting")
				.SetPositiveButton("Ok", (sender2, e) =>
				 {
				 })
				.Show();
			}
		}
	}
}
