/*
 * Lists the signed-in user's saved favorites, most recently updated first, and sends taps to the
 * screens that add, edit, calculate or share one, passing the favorite's id and 4DOF flag as
 * intent extras. The list is rebuilt on every resume, and favorites are pulled from the server
 * once, on the first resume that has a connection. A scanned QR code comes back through
 * OnActivityResult, is decoded into a favorite and saved as a new record for the current user.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Melvalio.Android.Activities;
using Melvalio.Android.Activities.Favorites;
using Melvalio.Android.Activities.ScanQrCode;
using Melvalio.Poco.Models.Users;
using Melvalio.Shared;
using Melvalio.Shared.Helpers;
using Microsoft.Maui.Storage;
using Plugin.Connectivity;
using Newtonsoft.Json;

namespace Melvalio.Android.Fragments
{
	/// <summary>
	/// The menu's Favorites: the user's favorites (tap: calculate, edit or share as a QR code), add a new one,
	/// or import one from a scanned QR code.
	/// </summary>
	public class FavoritesFragment : BaseFragment
	{
		public ImageButton btnMenu { get; set; }
		public ImageButton btnAdd { get; set; }
		public ImageButton btnScan { get; set; }
		public ListView lvFavorites { get; set; }
		CustomListAdapter<Favorite> adapter;

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate(Resource.Layout.Favorites, null);
			// OnViewCreated, which Android calls after this method returns, uses the view
			// properties above, so they must be set here.
			this.PopulateViewProperties(view);
			return view;
		}

		public override void OnViewCreated(View view, Bundle savedInstanceState)
		{
			btnMenu.Click += (sender, e) => MainActivity.Instance.dlDrawer.OpenDrawer(MainActivity.Instance.flMenuContainer);
			// Request code 1 is the only one that OnActivityResult accepts.
			btnScan.Click += (sender, e) => StartActivityForResult(new Intent(Activity, typeof(ScanQrCodeActivity)), 1);
			btnAdd.Click += (sender, e) => new AlertDialog.Builder(Activity)
				.SetTitle("New favorite")
				.SetPositiveButton("4DOF", (o, a) => Open(typeof(AddEditFavoriteActivity), null, true))
				.SetNegativeButton("BC", (o, a) => Open(typeof(AddEditFavoriteActivity), null, false))
				.Show();
			lvFavorites.ItemClick += (sender, e) =>
			{
				// The adapter holds the list that GetData built, so the tapped position indexes it
				// directly.
				var favorite = adapter.items[e.Position];
				new AlertDialog.Builder(Activity)
					.SetTitle(favorite.Title)
					.SetPositiveButton("Calculate", (o, a) => Open(typeof(FourDofHud2Activity), favorite.Id, favorite.IsFourDof))
					.SetNeutralButton("Share", (o, a) => Open(typeof(ShareFavoriteActivity), favorite.Id, favorite.IsFourDof))
					.SetNegativeButton("Edit", (o, a) => Open(typeof(AddEditFavoriteActivity), favorite.Id, favorite.IsFourDof))
					.Show();
			};
		}

		public override async void OnResume()
		{
			base.OnResume();
			await GetData();
		}

		async Task GetData()
		{
			// The flag is cleared only after the await on PullAsync completes without throwing, so
			// a failed pull runs again on a later resume.
			if (CrossConnectivity.Current.IsConnected && Preferences.Get("IsFavoriteFirstLoad", true))
			{
				await BaseActivity.Favorites.PullAsync();
				Preferences.Set("IsFavoriteFirstLoad", false);
			}
			// When no user id is found, the filter below keeps only favorites whose UserId is
			// null.
			var userId = PreferencesHelper.GetJson<MyInfoViewModel>("SsoUser", "")?.Id;
			var favorites = (await BaseActivity.Favorites.ToListAsync()).Where(m => m.UserId == userId).OrderByDescending(m => m.DateUpdatedUtc).ToList();
			adapter = new CustomListAdapter<Favorite>(favorites, GetView) { NoContentText = "No favorites yet" };
			lvFavorites.Adapter = adapter;
		}

		void Open(Type activity, string favoriteId, bool isFourDof)
		{
			var intent = new Intent(Activity, activity);
			intent.PutExtra("FavoriteId", favoriteId);
			intent.PutExtra("IsFourDof", isFourDof);
			// IsStandard is always the opposite of IsFourDof.
			intent.PutExtra("IsStandard", !isFourDof);
			StartActivity(intent);
		}

		public override async void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);
			var qrCode = data?.GetStringExtra("QrCode");
			if (resultCode != Result.Ok || requestCode != 1 || string.IsNullOrEmpty(qrCode))
				return;

			Favorite favorite;
			try
			{
				// The code is decoded as Base64, then GZip, then JSON. A failure at any step, or
				// JSON that gives null, ends in the toast below.
				favorite = JsonConvert.DeserializeObject<Favorite>(QRCodeHelper.DecompressString(qrCode));
			}
			catch (Exception)
			{
				favorite = null;
			}
			if (favorite == null)
			{
				Toast.MakeText(Activity, "This QR code is not a favorite", ToastLength.Short).Show();
				return;
			}
			// A fresh id stores the import as a new record rather than under the sender's id.
			// Setting both timestamps to now sorts it first in the list.
			favorite.Id = Guid.NewGuid().ToString();
			favorite.UserId = PreferencesHelper.GetJson<MyInfoViewModel>("SsoUser", "")?.Id;
			favorite.DateCreatedUtc = favorite.DateUpdatedUtc = DateTime.UtcNow;
			await ParentActivity.AddFavoriteAndSyncAsync(favorite, async () => await GetData());
		}

		View GetView(Favorite item, int position, View convertView, ViewGroup parent)
		{
			// Reuses the recycled row when the list view offers one.
			var view = convertView ?? Activity.LayoutInflater.Inflate(Resource.Layout.ListItem, null);
			view.FindViewById<TextView>(Resource.Id.lblListItemText).Text = item.Title;
			return view;
		}
	}
}
