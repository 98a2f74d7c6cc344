/*
 * Runs the main screen. OnCreate sets the layout, binds the view properties and puts a menu
 * fragment in the drawer. The menu reports clicks back through MenuItemClick, which closes the
 * drawer, marks the chosen row and replaces the content frame with that item's fragment. The
 * newest instance is kept in a static property so other code can reach it. Logout clears the
 * stored sign-in keys and the SDK token, awaits TruncateDatabase, then opens the login screen and
 * finishes.
 */
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.DrawerLayout.Widget;
using Melvalio.Android.Fragments;
using Melvalio.SDK.Services;
using Melvalio.Shared.Helpers;
using Plugin.Settings;

namespace Melvalio.Android
{
	/// <summary>
	/// The main screen: a drawer with the menu (MenuFragment) beside the content frame that shows the chosen menu item.
	/// </summary>
	[Activity(Label = "MainActivity", Theme = "@style/Theme.MyTheme", ScreenOrientation = ScreenOrientation.Portrait)]
	public class MainActivity : BaseActivity
	{
		public static MainActivity Instance { get; set; }

		public DrawerLayout dlDrawer { get; set; }
		public FrameLayout flMenuContainer { get; set; }

		private MenuFragment _menuFragment;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			Instance = this;
			// A window feature has to be requested before any content is set, so this call comes
			// before SetContentView.
			RequestWindowFeature(WindowFeatures.NoTitle);
			base.OnCreate(savedInstanceState);
			SetContentView(Resource.Layout.MainActivity);
			this.PopulateViewProperties();

			// The menu shows its first item (Home) once its view is created.
			_menuFragment = new MenuFragment { MenuItemClick = MenuItemClick };
			FragmentManager.BeginTransaction()
				.Replace(Resource.Id.flMenuContainer, _menuFragment)
				.Commit();
		}

		protected override void OnStart()
		{
			base.OnStart();
			UpdateNotificationsBadge();
			new RatingHelper().CheckShouldShowRating();
		}

		/// <summary>
		/// Shows menu item index (0 Home, 1 Favorites, 2 Results, 3 Profile, 4 Notifications, 5 Help and Support, 6 Settings).
		/// </summary>
		public void MenuItemClick(int index)
		{
			BaseFragment fragment = null;
			switch (index)
			{
				case 0:
					fragment = new HomeFragment();
					break;
				case 1:
					fragment = CheckLoggedInMenu(new FavoritesFragment());
					break;
				case 2:
					fragment = CheckLoggedInMenu(new ImpactLocationsFragment());
					break;
				case 3:
					fragment = CheckLoggedInMenu(new ProfileFragment());
					break;
				case 4:
					fragment = new NotificationsFragment();
					break;
				case 5:
					fragment = new HelpFragment();
					break;
				case 6:
					fragment = new SettingsFragment();
					break;
			}

			// The drawer closes first, so an index outside 0 to 6 still closes it and then changes
			// nothing else.
			dlDrawer.CloseDrawer(flMenuContainer);
			if (fragment == null)
				return;

			var items = _menuFragment.adapter?.items;
			if (items != null)
			{
				// Marks rows by position: with index 2 only the third row is selected, and every
				// other row is cleared.
				foreach (var item in items)
					item.IsSelected = items.IndexOf(item) == index;
				_menuFragment.adapter.NotifyDataSetChanged();
			}

			FragmentManager.BeginTransaction()
				.Replace(Resource.Id.content_frame, fragment)
				.Commit();
		}

		public async Task Logout()
		{
			foreach (var key in new[] { "AccessToken", "RefreshToken", "SsoUser" })
				CrossSettings.Current.Remove(key);
			new AuthenticationService().SignOut();

			// Awaited so that the login screen starts only after the database call has finished.
			await TruncateDatabase();
			StartActivity(typeof(LoginActivity));
			Finish();
		}

		public void UpdateNotificationsBadge()
		{
			_menuFragment.GetNotifcationsBadgeAmount();
		}
	}
}
