/*
 * Lists the signed-in user's favorites of one calculator kind and opens FourDofHud2Activity with
 * the chosen favorite's id, or with none. OnCreate reads the kind from the intent and wires the
 * buttons and list. OnResume calls Favorites.PullAsync while connected until the
 * IsFavoriteFirstLoad preference is cleared. It then rebuilds the adapter each time the screen
 * comes back, so favorites changed elsewhere show up.
 */
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Melvalio.Poco.Models.Users;
using Melvalio.Shared;
using Melvalio.Shared.Helpers;
using Microsoft.Maui.Storage;
using Plugin.Connectivity;

namespace Melvalio.Android.Activities.ChooseCalculator
{
	/// <summary>
	/// Opened from the home screen's calculator tiles (IsStandard: the BC calculator, else the 4DOF one):
	/// calculate from one of the user's favorites of that kind, or without a favorite; the 4DOF one also sets a moving target.
	/// </summary>
	[Activity(Label = "ChooseCalculatorActivity", Theme = "@style/Theme.MyTheme", ScreenOrientation = ScreenOrientation.Portrait)]
	public class ChooseCalculatorActivity : BaseActivity
	{
		public ImageButton btnBack { get; set; }
		public TextView lblTitle { get; set; }
		public Button btnNoFavorite { get; set; }
		public Button btnMovingTarget { get; set; }
		public ListView lvFavorites { get; set; }

		bool IsStandard;
		CustomListAdapter<Favorite> adapter;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			RequestWindowFeature(WindowFeatures.NoTitle);
			base.OnCreate(savedInstanceState);
			SetContentView(Resource.Layout.ChooseCalculatorActivity);
			this.PopulateViewProperties();

			// A missing extra means false, which opens the 4DOF variant.
			IsStandard = Intent.GetBooleanExtra("IsStandard", false);
			lblTitle.Text = IsStandard ? "BC CALCULATOR" : "4DOF® CALCULATOR";
			btnBack.Click += (sender, e) => Finish();
			btnNoFavorite.Click += (sender, e) => StartHud(null);
			// The moving target's speed and direction feed the 4DOF solution's lead (LocalSettings.Get4DOFInputFromStorage).
			btnMovingTarget.Visibility = IsStandard ? ViewStates.Gone : ViewStates.Visible;
			btnMovingTarget.Click += (sender, e) => StartActivity(typeof(MovingTargetActivity));
			// The adapter is built in OnResume, which runs before the list can be tapped, so a
			// position maps straight to a favorite.
			lvFavorites.ItemClick += (sender, e) => StartHud(adapter.items[e.Position].Id);
		}

		protected override async void OnResume()
		{
			base.OnResume();
			if (CrossConnectivity.Current.IsConnected && Preferences.Get("IsFavoriteFirstLoad", true))
			{
				await Favorites.PullAsync();
				// The flag is cleared only after the pull completes, so later resumes skip the
				// pull.
				Preferences.Set("IsFavoriteFirstLoad", false);
			}
			// With no stored user the id is null, and only favorites whose UserId is null match
			// below.
			var userId = PreferencesHelper.GetJson<MyInfoViewModel>("SsoUser", "")?.Id;
			// IsFourDof != IsStandard keeps the non-4DOF favorites for the BC calculator and the
			// 4DOF ones otherwise. The most recently updated favorite comes first.
			var favorites = (await Favorites.ToListAsync()).Where(m => m.UserId == userId && m.IsFourDof != IsStandard).OrderByDescending(m => m.DateUpdatedUtc).ToList();
			adapter = new CustomListAdapter<Favorite>(favorites, GetView) { NoContentText = "No favorites yet" };
			lvFavorites.Adapter = adapter;
		}

		void StartHud(string favoriteId)
		{
			var intent = new Intent(this, typeof(FourDofHud2Activity));
			// The "no favorite" button passes a null id here.
			intent.PutExtra("FavoriteId", favoriteId);
			intent.PutExtra("IsStandard", IsStandard);
			StartActivity(intent);
		}

		View GetView(Favorite item, int position, View convertView, ViewGroup parent)
		{
			// A recycled row is reused, and only its text is reset.
			var view = convertView ?? LayoutInflater.Inflate(Resource.Layout.ListItem, null);
			view.FindViewById<TextView>(Resource.Id.lblListItemText).Text = item.Title;
			return view;
		}
	}
}
