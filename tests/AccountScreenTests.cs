using System;
using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using Melvalio.Android;
using Melvalio.Android.Activities;
using Melvalio.Android.Activities.ChooseCalculator;
using Melvalio.Android.Activities.ListSelection;
using Melvalio.Android.Fragments;
using Melvalio.Android.Helpers;
using Melvalio.Poco.Models.Users;
using Melvalio.SDK.Services;
using Melvalio.Shared;
using Melvalio.Shared.Helpers;
using Melvalio.Shared.Models;
using Microsoft.Maui.Storage;
using Plugin.BLE;
using Plugin.BLE.Abstractions;
using Plugin.PushNotifications;
using Plugin.PushNotifications.Abstractions;
using Xunit;

namespace Melvalio.Tests
{
    // Settings, profile, notifications, the weather meter and purchases through the Android stand-in, from the main screen.
    public class AccountScreenTests : IClassFixture<ServerFixture>, IDisposable
    {
        /// <summary>
        /// A new instance is made for every test, so each test signs in afresh on a cleared
        /// settings store.
        /// </summary>
        readonly MainActivity _main;

        public AccountScreenTests(ServerFixture server) => _main = AppDriver.SignIn();

        // Opening a notification makes the next start skip its data pull; the next test starts afresh.
        public void Dispose() => BaseActivity.SkipDataPull = false;

        [Fact]
        public void AResultsUnitChosenInSettingsIsUsedByTheHud()
        {
            // The menu row index is the item's position in the menu list: 6 opens Settings.
            var settings = OpenMenu<SettingsFragment>(6);
            Assert.True(StandIn.Tap(settings.rlResultsIn));
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity is ListSelectionActivity));
            Assert.True(AppDriver.TapItem(StandIn.CurrentActivity.FindViewById<ListView>(Resource.Id.lvSelection), Resource.Id.lblListItemText, ResultsInHelper.GetDisplayName(ResultsIn.MRADS)));
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity is MainActivity));
            // The settings screen shows the choice once the list screen closes and the main screen
            // is back.
            Assert.Equal(ResultsInHelper.GetDisplayName(ResultsIn.MRADS), settings.lblResultsIn.Text);

            var hud = OpenHud(null);
            // Both HUD titles carry the unit chosen in Settings, not the default one.
            Assert.Equal("COME UP (MRADS)", hud.lblComeUpTitle.Text);
            Assert.Equal("WINDAGE (MRADS)", hud.lblWindDriftTitle.Text);
        }

        [Fact]
        public void TheProfileShowsTheServersUserAndSavesAnEdit()
        {
            var profile = OpenMenu<ProfileFragment>(3);
            Assert.Equal("shooter@example.com", profile.lblUsername.Text);
            // The server's user starts with marketing updates on, so the tap below turns them off.
            Assert.True(profile.swReceiveUpdates.Checked);

            Assert.True(StandIn.Tap(profile.swReceiveUpdates));
            // The stored SsoUser JSON changes once the edit is saved. The server is then asked
            // directly, to show that it kept the edit too.
            Assert.True(StandIn.RunUntil(() => Preferences.Get("SsoUser", "").Contains("\"ShouldReceiveMarketingUpdates\":false")));
            Assert.False(new UserService().GetMyInfoAsync().Result.ShouldReceiveMarketingUpdates);
        }

        [Fact]
        public void APushMessageIsShownListedAndOpened()
        {
            // the main screen counts the server's two unread notifications on its menu
            TextView Badge() => _main.FragmentManager.Fragments.OfType<MenuFragment>().Single().lvMenu.GetChildAt(4).FindViewById<TextView>(Resource.Id.lblNewItemCount);
            // Row 4 is Notifications. Its badge counts unread items and hides when there are none.
            Assert.True(StandIn.RunUntil(() => Badge().Visibility == ViewStates.Visible && Badge().Text == "2"));
            var hub = (CrossPushNotifications.PushNotifications)CrossPushNotifications.Current;
            var message = new PushNotificationEventArgs { Title = "New bullet library", Message = "The 4DOF library now has 308 175 gr OTM." };
            // Receive shows the message, and Tap opens the one shown, as a user tapping the system
            // notification would.
            StandIn.Run(() => hub.Receive(message));
            StandIn.Run(() => hub.Tap(hub.Shown.Single()));
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity is NotificationsDetailsActivity_Offline));
            // A pushed message opens the offline details screen, which shows the title in upper
            // case.
            Assert.Equal("NEW BULLET LIBRARY", ((NotificationsDetailsActivity_Offline)StandIn.CurrentActivity).lblTitle.Text);
            StandIn.PressBack();

            // The message list reached from the menu marks the items as read.
            var list = OpenMenu<NotificationsFragment>(4).lvNotifications;
            Assert.True(StandIn.RunUntil(() => list.ChildCount == 2 && list.GetChildAt(0).FindViewById<TextView>(Resource.Id.lblContent) != null));
            Assert.Equal("NEW BULLET LIBRARY", list.GetChildAt(0).FindViewById<TextView>(Resource.Id.lblContent).Text);
            Assert.True(StandIn.RunUntil(() => Badge().Visibility == ViewStates.Gone)); // listed, they are read
            StandIn.Run(() => list.PerformItemClick(list.GetChildAt(0), 0, 0));
            // Opened from the list, the online details screen is used, and its body fills in only
            // after loading, hence the wait.
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity is NotificationsDetailsActivity d && d.lblBody.Text != null));
            Assert.Equal(message.Message, ((NotificationsDetailsActivity)StandIn.CurrentActivity).lblBody.Text);
        }

        [Fact]
        public void TheSetupScreenFindsTheMeterAndItsReadingsFillTheHud()
        {
            // Each short becomes two bytes in host order through BitConverter, little-endian on
            // the usual hosts.
            static byte[] Le(params short[] values) => values.SelectMany(BitConverter.GetBytes).ToArray();
            // 20.0 °C, 45 % humidity, 950.0 hPa (payload as in DataTests); the HUD shows them in English units
            var weather = new StandInCharacteristic(Guid.Parse("961f0005-d2d6-43e3-a417-3bb8217e0e01")) { Value = Le(1000, 0, 0, -100, 200, 45, 9500) };
            var compass = new StandInCharacteristic(Guid.Parse("961f0003-d2d6-43e3-a417-3bb8217e0e01")) { Value = Le(0, 0, 0, 0) };
            // The device name is what the setup list shows, and it is matched by that name below.
            CrossBluetoothLE.DevicesInRange.Add(new StandInDevice("WFANO-02 1234", new AdvertisementRecord[0], new StandInService(Guid.NewGuid(), weather, compass)));
            try
            {
                var hud = OpenHud(null);
                Assert.True(StandIn.Tap(hud.llPairDevice));
                Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity is SetupDeviceActivity));
                var setup = (SetupDeviceActivity)StandIn.CurrentActivity;
                // The switch starts the scan for meters. The list fills only after it.
                Assert.True(StandIn.Tap(setup.swUseKestrel));
                Assert.True(StandIn.RunUntil(() => setup.lvDevices.ChildCount == 1 && setup.lvDevices.GetChildAt(0).FindViewById<TextView>(Resource.Id.lblDevice) != null));
                Assert.True(AppDriver.TapItem(setup.lvDevices, Resource.Id.lblDevice, "WFANO-02 1234"));
                // The first reading reaches the HUD while the setup screen is still open.
                Assert.True(StandIn.RunUntil(() => hud.lblHumidity.Text == "45%"));
                StandIn.PressBack();
                Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity == hud));
                Assert.Equal("METER PAIRED", hud.lblPairDevice.Text);
                // 20.0 °C is 20 × 9/5 + 32 = 68 °F, and 950.0 hPa × 0.02953 gives 28.05 inHg.
                Assert.Equal(("68", "28.05"), (hud.lblTemp.Text.TrimEnd('°'), hud.lblPressure.Text)); // the meter's own updates show the degree sign
            }
            finally
            {
                // DevicesInRange is static, and the meter stays connected, so later tests would
                // otherwise find it.
                BleHelper.Current.StopGettingData();
                BleHelper.Current.DisconnectDeviceAsync().Wait();
                CrossBluetoothLE.DevicesInRange.Clear();
            }
        }

        [Fact]
        public void BuyingMultiHudIsRefusedWhileUnpaid()
        {
            // a favorite as the favorite screens save it (the multi-HUD button shows on a favorite's HUD)
            var userId = PreferencesHelper.GetJson<MyInfoViewModel>("SsoUser", "").Id;
            // The user id is read from the stored SsoUser, so the favorite belongs to the
            // signed-in user.
            StandIn.Run(() => BaseActivity.Favorites.InsertAsync(new Favorite { Id = "fav-elk", Title = "Elk rifle", UserId = userId, IsFourDof = true, BulletId = "b-308-175-4dof",
                InputUnits = 1, OutputUnits = 1, MVelocity = 810, SightHeight = 4.5, BoreDiameter = 7.82, BarrelTwist = 254, AxialFormFactor = 1, ZeroRange = 100, DateUpdatedUtc = DateTime.UtcNow }).Wait());
            var hud = OpenHud("Elk rifle");

            Assert.True(StandIn.Tap(hud.btnHuds));
            Assert.True(StandIn.RunUntil(() => StandIn.Dialogs.Any(d => d.FindViewById<TextView>(Resource.Id.DialogTitle)?.Text == "Multiple HUD functionality")));
            Assert.True(StandIn.Tap(StandIn.Dialogs.Last().FindViewById<Button>(Resource.Id.BuyNow)));
            // With no purchase in the store, Buy Now leaves the HUD open and the multi-HUD flag
            // unset.
            Assert.Same(hud, StandIn.CurrentActivity);
            Assert.False(Preferences.Get(InAppPurhcaseHelper.MultiHud, false));
        }

        [Fact]
        public void AHelpRowFoundBySearchKeepsItsVideo()
        {
            var help = OpenMenu<HelpFragment>(5);
            StandIn.Type(help.txtSearch, "getting started");
            // After the search, row 0 is the matching row, and its button must open that row's
            // video.
            Assert.True(StandIn.Tap(help.lvHelp.GetChildAt(0).FindViewById<Button>(Resource.Id.btn_action)));
            Assert.Equal("https://vimeo.com/237738443", StandIn.ExternalIntents.Single().Data.ToString());
        }

        T OpenMenu<T>(int item) where T : Fragment
        {
            var menu = _main.FragmentManager.Fragments.OfType<MenuFragment>().Single().lvMenu;
            // The click goes through the list, as a tap does, with position and id both the row
            // index.
            StandIn.Run(() => menu.PerformItemClick(menu.GetChildAt(item), item, item));
            // The fragment is added before its view exists, so the wait is for a view and not just
            // the fragment.
            Assert.True(StandIn.RunUntil(() => _main.FragmentManager.Fragments.OfType<T>().Any(f => f.View != null)));
            return _main.FragmentManager.Fragments.OfType<T>().Single();
        }

        FourDofHud2Activity OpenHud(string favorite)
        {
            // Home is opened first, since a test may have left another menu screen showing.
            OpenMenu<HomeFragment>(0);
            StandIn.Tap(_main.FragmentManager.Fragments.OfType<HomeFragment>().Single().rl4DofCalculator);
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity is ChooseCalculatorActivity));
            var choose = (ChooseCalculatorActivity)StandIn.CurrentActivity;
            // A null favorite means the calculator is opened with no favorite.
            if (favorite == null)
                StandIn.Tap(choose.btnNoFavorite);
            else
                Assert.True(StandIn.RunUntil(() => AppDriver.TapItem(choose.lvFavorites, Resource.Id.lblListItemText, favorite)));
            // The HUD is ready only once its come-up label has been filled.
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity is FourDofHud2Activity hud && hud.lblComeUp.Text != ""));
            return (FourDofHud2Activity)StandIn.CurrentActivity;
        }
    }
}
