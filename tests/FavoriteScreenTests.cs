/*
 * Drives the favorites flows screen by screen through StandIn. Each test starts signed in on the
 * main screen from AppDriver.SignIn. Every step taps or types, then waits with StandIn.RunUntil
 * for the resulting activity, dialog or list rows, so the assertions only run once the UI has
 * caught up. Choose presses a dialog button by its caption, Texts reads one text view from each
 * list row, and OpenFavorites switches the main screen to its favorites fragment. ServerFixture's
 * static Hold lets a test delay table pushes at the server to check edits made while a save is
 * still in flight.
 */
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Widget;
using Melvalio.Android;
using Melvalio.Android.Activities;
using Melvalio.Android.Activities.ChooseCalculator;
using Melvalio.Android.Activities.Favorites;
using Melvalio.Android.Activities.SelectBullet;
using Melvalio.Android.Fragments;
using Microsoft.Maui.Storage;
using Xunit;

namespace Melvalio.Tests
{
    // The ammunition, bullet and favorites screens through the Android stand-in, from the main screen.
    public class FavoriteScreenTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// Reassigned when a test signs in again, so it is not readonly.
        /// </summary>
        MainActivity _main;

        /// <summary>
        /// xUnit builds a new instance for every test, so each test starts signed in on a new main
        /// screen, while the ServerFixture server is created once and shared by the whole class.
        /// </summary>
        public FavoriteScreenTests(ServerFixture server) => _main = AppDriver.SignIn();

        [Fact]
        public void AnAmmoFoundBySearchTextBecomesANewFavoritesAmmo()
        {
            // The ammunition library tile lives on the home fragment's view; Single fails if the
            // main screen holds no home fragment or more than one.
            var home = _main.FragmentManager.Fragments.OfType<HomeFragment>().Single().View;
            StandIn.Tap(home.FindViewById<RelativeLayout>(Resource.Id.rlAmmoLibrary));
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity is AmmoActivity));
            var ammo = StandIn.CurrentActivity;
            var list = ammo.FindViewById<ListView>(Resource.Id.lvAmmo);
            // The filter offered at the start: the "Rifle" grouping lists the server's rifle cartridges, a cartridge its ammunition.
            Assert.True(StandIn.RunUntil(() => StandIn.Dialogs.OfType<AlertDialog>().Any(d => d.Title == null)));
            // The filter dialog has no title, which tells it apart from the titled Action and
            // Error dialogs; Last takes the newest untitled one if several are open.
            var filters = StandIn.Dialogs.OfType<AlertDialog>().Last(d => d.Title == null).FindViewById<ListView>(Resource.Id.lvFilters);
            Assert.Equal("Rifle", Texts(filters, Resource.Id.lblTitle)[0]);
            // Both taps go to the same list view: row 0 first replaces the groupings with the
            // rifle cartridges, then row 0 of those narrows the ammunition list to 308 Winchester.
            StandIn.Run(() => filters.PerformItemClick(null, 0, 0));
            Assert.True(StandIn.RunUntil(() => Texts(filters, Resource.Id.lblTitle).SequenceEqual(new[] { "308 Winchester", "6.5 Creedmoor" })));
            StandIn.Run(() => filters.PerformItemClick(null, 0, 0));
            Assert.True(StandIn.RunUntil(() => Texts(list, Resource.Id.tvName).SequenceEqual(new[] { "MELVALIO 308 Winchester 165 GR. Hunting", "MELVALIO 308 Winchester 175 GR. Match" })));
            StandIn.Tap(ammo.FindViewById<Button>(Resource.Id.btnFilter));
            // Clearing the filter brings back all three ammunition rows, which the search below
            // then narrows.
            Choose(null, "Clear");
            Assert.True(StandIn.RunUntil(() => list.ChildCount == 3));

            // The rows are filtered at once, as the next assertion checks without waiting, and
            // "hunting" matches "Hunting", so the match ignores case; one row is left.
            StandIn.Type(ammo.FindViewById<EditText>(Resource.Id.txtSearch), "hunting");
            Assert.Equal(new[] { "MELVALIO 308 Winchester 165 GR. Hunting" }, Texts(list, Resource.Id.tvName));
            // Tapping the row opens the Action dialog, whose New Favorite button starts the
            // favorite editor with this ammunition.
            StandIn.Run(() => list.PerformItemClick(list.GetChildAt(0), 0, 0));
            Choose("Action", "New Favorite");

            // lblBullet is filled after the editor opens, so the wait covers both the activity
            // change and the bullet name.
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity is AddEditFavoriteActivity f && f.lblBullet.Text != null));
            var edit = (AddEditFavoriteActivity)StandIn.CurrentActivity;
            Assert.Equal("MELVALIO 308 Winchester 165 GR. Hunting", edit.lblBullet.Text);

            // the favorite's HUD calculates the ammunition's 165 gr .308 bullet, not the default bullet
            StandIn.Type(edit.txtName, "Hunting rifle");
            // Saving returns to the ammunition screen the editor was started from; Back then
            // leaves it for the main screen.
            StandIn.Tap(edit.btnSave);
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity == ammo));
            StandIn.PressBack();
            Assert.True(StandIn.Tap(_main.FragmentManager.Fragments.OfType<HomeFragment>().Single().rlStandardCalculator));
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity is ChooseCalculatorActivity c && Texts(c.lvFavorites, Resource.Id.lblListItemText).Contains("Hunting rifle")));
            var favorites = ((ChooseCalculatorActivity)StandIn.CurrentActivity).lvFavorites;
            // The row is looked up by its title rather than assumed at a position; the wait above
            // ensures IndexOf does not return -1.
            var hunting = System.Array.IndexOf(Texts(favorites, Resource.Id.lblListItemText), "Hunting rifle");
            StandIn.Run(() => favorites.PerformItemClick(favorites.GetChildAt(hunting), hunting, hunting));
            // The HUD is ready once its come-up label has text; the bullet's weight and bore
            // diameter are then read from Preferences and must be those of the 165 gr .308
            // ammunition.
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity is FourDofHud2Activity h && h.lblComeUp.Text != ""));
            Assert.Equal((165f, 0.308f), (Preferences.Get("Weight", 0f), Preferences.Get("BoreDiameter", 0f)));
        }

        [Fact]
        public void AFavoriteNeedsANameAndItsEditIsListed()
        {
            var favorites = OpenFavorites();
            StandIn.Tap(favorites.btnAdd);
            // Choosing BC in the New favorite dialog opens the editor for a new favorite.
            Choose("New favorite", "BC");
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity is AddEditFavoriteActivity));
            var edit = (AddEditFavoriteActivity)StandIn.CurrentActivity;

            StandIn.Tap(edit.llBullet);
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity is SelectBulletActivity));
            var select = (SelectBulletActivity)StandIn.CurrentActivity;
            StandIn.Tap(select.btnFilter);
            // The filter dialog lists calibers; item 1 narrows the bullets to the single 30
            // caliber one asserted next.
            var calibers = StandIn.Dialogs.OfType<AlertDialog>().Last().FindViewById<ListView>(Resource.Id.customListLv);
            StandIn.Run(() => calibers.PerformItemClick(null, 1, 1));
            Assert.Equal(new[] { "MELVALIO 30 CAL 168 GR HPBT (BC)" }, Texts(select.lvBullets, Resource.Id.bulletName));
            // Picking a bullet closes the picker and writes its name into the same editor
            // instance, which Assert.Same checks.
            StandIn.Run(() => select.lvBullets.PerformItemClick(null, 0, 0));
            Assert.Same(edit, StandIn.CurrentActivity);
            Assert.Equal("MELVALIO 30 CAL 168 GR HPBT (BC)", edit.lblBullet.Text);

            // Saving with an empty name is refused: an Error dialog names the Favorite Title field
            // and the editor stays open until Ok dismisses the dialog.
            StandIn.Tap(edit.btnSave);
            Assert.Contains("Favorite Title", StandIn.Dialogs.OfType<AlertDialog>().Single(d => d.Title == "Error").Message);
            Assert.Same(edit, StandIn.CurrentActivity);
            Choose("Error", "Ok");
            StandIn.Type(edit.txtName, "Elk rifle");
            // From here every POST to /tables waits at the server until Hold completes, and
            // ServerFixture.Holding counts the requests that are waiting.
            ServerFixture.Hold = new TaskCompletionSource();
            StandIn.Tap(edit.btnSave);
            // The new favorite shows in the list locally while its push is held, and Holding
            // reaching 1 shows that the push has reached the server.
            Assert.True(StandIn.RunUntil(() => Texts(favorites.lvFavorites, Resource.Id.lblListItemText).FirstOrDefault() == "Elk rifle" && ServerFixture.Holding == 1)); // the newest first

            // Row 0 is the new favorite; its dialog, titled with the favorite's name, offers Edit.
            StandIn.Run(() => favorites.lvFavorites.PerformItemClick(null, 0, 0));
            Choose("Elk rifle", "Edit");
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity is AddEditFavoriteActivity e && e.txtName.Text == "Elk rifle"));
            edit = (AddEditFavoriteActivity)StandIn.CurrentActivity;
            Assert.Equal("MELVALIO 30 CAL 168 GR HPBT (BC)", edit.lblBullet.Text);
            // The rename is saved while the first push is still held, so two changes to the same
            // favorite are queued.
            StandIn.Type(edit.txtName, "Elk rifle 168");
            StandIn.Tap(edit.btnSave);
            Assert.True(StandIn.RunUntil(() => Texts(favorites.lvFavorites, Resource.Id.lblListItemText).FirstOrDefault() == "Elk rifle 168"));

            // Edited while its save was still on the way to the server: the edit stays here and reaches the server after it.
            ServerFixture.Hold.SetResult();
            // Clearing Hold lets later pushes, the queued rename among them, pass the middleware
            // without waiting.
            ServerFixture.Hold = null;
            // PendingOperations reaching zero means every queued push has been answered.
            Assert.True(StandIn.RunUntil(() => BaseActivity.Client.SyncContext.PendingOperations == 0));
            Assert.Equal("Elk rifle 168", BaseActivity.Favorites.ToListAsync().Result.Single(f => f.Title.StartsWith("Elk")).Title);
            // The pull brings in the server's rows; the title still being Elk rifle 168 shows the
            // server ended with the edit and not with the first save.
            BaseActivity.Favorites.PullAsync(true, null, true).Wait();
            Assert.Equal("Elk rifle 168", BaseActivity.Favorites.ToListAsync().Result.Single(f => f.Title.StartsWith("Elk")).Title);
        }

        [Fact]
        public void ASharedFavoritesQrCodeIsImportedThroughTheScanScreen()
        {
            var favorites = OpenFavorites();
            StandIn.Tap(favorites.btnAdd);
            Choose("New favorite", "BC");
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity is AddEditFavoriteActivity));
            var edit = (AddEditFavoriteActivity)StandIn.CurrentActivity;
            StandIn.Type(edit.txtName, "Range rifle");
            StandIn.Tap(edit.btnSave);
            // The saved favorite is the newest, so it heads the list.
            Assert.True(StandIn.RunUntil(() => Texts(favorites.lvFavorites, Resource.Id.lblListItemText).FirstOrDefault() == "Range rifle"));

            StandIn.Run(() => favorites.lvFavorites.PerformItemClick(null, 0, 0));
            // Share opens a screen that draws the favorite as a code image; the wait lasts until
            // that bitmap exists.
            Choose("Range rifle", "Share");
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity is ShareFavoriteActivity s && s.FindViewById<ImageView>(Resource.Id.imgCode).ImageBitmap != null));
            var share = (ShareFavoriteActivity)StandIn.CurrentActivity;
            Assert.Equal("Range rifle", share.lblFavoriteName.Text);
            // The camera takes its picture from StandIn.CameraImage, so the shared code image is
            // written to that file for the scan below.
            StandIn.CameraImage = Path.Combine(Path.GetTempPath(), "melvalio-shared-favorite.png");
            using (var png = File.Create(StandIn.CameraImage))
                share.FindViewById<ImageView>(Resource.Id.imgCode).ImageBitmap.Compress(global::Android.Graphics.Bitmap.CompressFormat.Jpeg, 100, png); // a made bitmap is written as PNG
            // Back returns to the favorites fragment, where Scan reads the picture from
            // CameraImage.
            StandIn.Tap(share.btnBack);

            StandIn.Tap(favorites.btnScan);
            // The import adds a second favorite with the same title, so the two newest rows both
            // read Range rifle.
            Assert.True(StandIn.RunUntil(() => Texts(favorites.lvFavorites, Resource.Id.lblListItemText).Take(2).SequenceEqual(new[] { "Range rifle", "Range rifle" })));
            // Cleared so that later camera use does not pick up this code again.
            StandIn.CameraImage = null;
            // The import keeps the shared favorite's bullet but is stored as its own row with a
            // new Id.
            var saved = BaseActivity.Favorites.ToListAsync().Result.Where(f => f.Title == "Range rifle").ToList();
            Assert.Equal(saved[0].BulletId, saved[1].BulletId);
            Assert.NotEqual(saved[0].Id, saved[1].Id);

            // on a new install the user's favorites come from the server: in Favorites, and in the BC calculator's choice
            Assert.True(StandIn.RunUntil(() => BaseActivity.Client.SyncContext.PendingOperations == 0));
            // A new sign-in replaces _main, and the list must show both favorites again.
            _main = AppDriver.SignIn();
            favorites = OpenFavorites();
            Assert.True(StandIn.RunUntil(() => Texts(favorites.lvFavorites, Resource.Id.lblListItemText).Count(t => t == "Range rifle") == 2));
            // The calculator chooser must list the same two favorites.
            StandIn.Tap(AppDriver.SignIn().FragmentManager.Fragments.OfType<HomeFragment>().Single().rlStandardCalculator);
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity is ChooseCalculatorActivity c && Texts(c.lvFavorites, Resource.Id.lblListItemText).Count(t => t == "Range rifle") == 2));
        }

        /// <summary>
        /// Switches the main screen to menu item 1 and returns the favorites fragment once it is
        /// attached.
        /// </summary>
        FavoritesFragment OpenFavorites()
        {
            StandIn.Run(() => _main.MenuItemClick(1));
            Assert.True(StandIn.RunUntil(() => _main.FragmentManager.Fragments.OfType<FavoritesFragment>().Any()));
            return _main.FragmentManager.Fragments.OfType<FavoritesFragment>().Single();
        }

        /// <summary>
        /// Waits for a dialog with the given title (null matches untitled ones), then clicks the
        /// one button with that caption. -1, -2 and -3 are Android's positive, negative and neutral
        /// button ids. GetButton gives null for a button the dialog lacks, hence b?.Text, and
        /// Single fails when no button, or more than one, has the caption.
        /// </summary>
        static void Choose(string title, string button)
        {
            Assert.True(StandIn.RunUntil(() => StandIn.Dialogs.OfType<AlertDialog>().Any(d => d.Title == title)));
            var dialog = StandIn.Dialogs.OfType<AlertDialog>().Last(d => d.Title == title);
            StandIn.Run(() => new[] { -1, -2, -3 }.Select(dialog.GetButton).Single(b => b?.Text == button).PerformClick());
        }

        /// <summary>
        /// Reads the text view with the given id from each row the list currently holds as a child,
        /// in order; a row without that view gives null, and rows not laid out as children are not
        /// read.
        /// </summary>
        static string[] Texts(ListView list, int id) => Enumerable.Range(0, list.ChildCount).Select(i => list.GetChildAt(i).FindViewById<TextView>(id)?.Text).ToArray();
    }
}
