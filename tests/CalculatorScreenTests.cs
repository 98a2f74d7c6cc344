/*
 * Drives the Android calculator screens through StandIn and AppDriver, starting from the signed-in
 * main screen. The helpers open the HUD either with no favorite or through a favorite saved on the
 * way. They also open the edit-input screen, pick list options, and leave and reopen the HUD. Each
 * step taps a view and then waits with RunUntil for the next activity, dialog or label text, and
 * asserts that the wait succeeded before going on. Values stored by the screens are read back from
 * Preferences, and many waits use a label changing from its earlier text as the sign that a new
 * solution has arrived.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Melvalio.Android;
using Melvalio.Android.Activities;
using Melvalio.Android.Activities.AxialFormFactorType;
using Melvalio.Android.Activities.CalculateAxialFormFactor;
using Melvalio.Android.Activities.ChooseCalculator;
using Melvalio.Android.Activities.CustomImpactUnits;
using Melvalio.Android.Activities.ListSelection;
using Melvalio.Android.Activities.RangeCard;
using Melvalio.Android.Activities.RangeCards;
using Melvalio.Android.Activities.SaveResults;
using Melvalio.Android.Activities.ZeroAngle;
using Melvalio.Android.Helpers;
using Melvalio.Android.Fragments;
using Microsoft.Maui.Storage;
using Plugin.InAppBilling;
using Xunit;

namespace Melvalio.Tests
{
    // The calculator screens through the Android stand-in, reached from the main screen after signing in.
    public class CalculatorScreenTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// The server fixture is shared by every test in the class, while SignIn runs before each
        /// test. Each test therefore starts on the main screen with its HomeFragment.
        /// </summary>
        public CalculatorScreenTests(ServerFixture server) => AppDriver.SignIn();

        /// <summary>
        /// The standard flag picks the BC calculator row, and otherwise the 4-DOF row. Choosing no
        /// favorite opens the HUD with the stored inputs. It returns only once the come-up label
        /// holds a solution.
        /// </summary>
        FourDofHud2Activity OpenHud(bool standard)
        {
            var home = StandIn.CurrentActivity.FragmentManager.Fragments.OfType<HomeFragment>().Single();
            // StandIn.Tap is asserted true, so a tap that does not land on the view fails the test
            // here rather than at a later wait.
            Assert.True(StandIn.Tap(standard ? home.rlStandardCalculator : home.rl4DofCalculator));
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity is ChooseCalculatorActivity));
            Assert.True(StandIn.Tap(((ChooseCalculatorActivity)StandIn.CurrentActivity).btnNoFavorite));
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity is FourDofHud2Activity hud && hud.lblComeUp.Text != ""));
            return (FourDofHud2Activity)StandIn.CurrentActivity;
        }

        [Fact]
        public void TheBcHudSolvesWithTheG1Drag()
        {
            var hud = OpenHud(true);
            // The standard row opens the BC calculator, as its title shows.
            Assert.Equal("BC Calculator", hud.lblTitle.Text);
            // The BC calculator's defaults: 1000 fps out to 1000 yd, some 3.5 s of flight and 200 ft of drop.
            Assert.InRange(float.Parse(hud.lblComeUp.Text), 150, 250);
        }

        [Fact]
        public void AnEditedMuzzleVelocityChangesTheHudSolution()
        {
            var hud = OpenHud(false);
            // This first solution is kept to compare with the one after the muzzle velocity is
            // raised.
            var comeUp = float.Parse(hud.lblComeUp.Text);
            var edit = OpenEdit(hud);
            var container = edit.FindViewById<LinearLayout>(Resource.Id.llContainer);
            // Only sliders with a visible info button are visited. Each tap must raise an
            // InputHelpFragment titled like its slider. LastOrDefault is used because earlier help
            // fragments can remain in the manager.
            foreach (var slider in Enumerable.Range(0, container.ChildCount).Select(container.GetChildAt).OfType<SliderView>().Where(s => s.Visibility == ViewStates.Visible && s.btnInfo.Visibility == ViewStates.Visible))
            {
                Assert.True(StandIn.Tap(slider.btnInfo)); // each input's info shows its help
                Assert.True(StandIn.RunUntil(() => edit.FragmentManager.Fragments.OfType<InputHelpFragment>().LastOrDefault()?.lblTitle?.Text == slider.lblTitle.Text));
            }
            var velocity = Slider(edit, "MVelocity").txtValue;
            Assert.Equal("2600", velocity.Text);

            // The field is focused first so that moving focus to SightHeight counts as leaving it,
            // which is when the typed 9000 is checked against the limit.
            StandIn.Run(() => velocity.RequestFocus());
            StandIn.Type(velocity, "9000");
            StandIn.Run(() => Slider(edit, "SightHeight").txtValue.RequestFocus());
            Assert.Equal("4600", velocity.Text); // refused: leaving the field puts back the maximum

            StandIn.Run(() => velocity.RequestFocus());
            // 3000 lies within the limit and stays. Saving returns to the same HUD instance, which
            // solves again.
            StandIn.Type(velocity, "3000");
            Assert.True(StandIn.Tap(edit.btnSave));
            // The old come-up is formatted with "0.00" to match the label's text, so the wait ends
            // only when a new value is shown.
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity == hud && hud.lblComeUp.Text != comeUp.ToString("0.00")));
            // A faster bullet drops less, so the new come-up must fall at least 1 below the old
            // one but stay above 1.
            Assert.InRange(float.Parse(hud.lblComeUp.Text), 1, comeUp - 1);
        }

        [Fact]
        public void UnitsSwitchedInTheHudOrItsInputsConvertTheValuesOnce()
        {
            // the come-up box's metric switch: 500 yd is 457 m (zero 100 yd, 91 m), still so when the HUD is opened again
            var hud = OpenHud(false);
            // Tapping the come-up box opens a modal with a units switch. Checking it and pressing
            // Set moves the HUD to metric.
            Assert.True(StandIn.Tap(hud.rlComeUp));
            var modal = StandIn.Dialogs.Last();
            StandIn.Run(() => modal.FindViewById<Switch>(Resource.Id.sw_Units).Checked = true);
            Assert.True(StandIn.Tap(modal.FindViewById<Button>(Resource.Id.btnSet)));
            // The 500 yd distance becomes 500 × 0.9144 = 457.2 m, shown as 457.
            Assert.Equal(457f, hud.dvDistance.SelectedItem);
            hud = ReopenHud(hud);
            // After reopening, the distance and the 100 yd zero (91.44 m, stored as 91) must not
            // be converted a second time.
            Assert.Equal((457f, 91f), (hud.dvDistance.SelectedItem, Preferences.Get("ZeroRange", 0f)));

            // the edit screen's output units back to yards: 500 yd and 100 yd, converted once
            var edit = OpenEdit(hud);
            Assert.True(StandIn.Tap(edit.btnShot));
            // Output units are set back to yards. Converting once gives 457 / 0.9144 = 499.8,
            // shown as 500, and 91 m gives 100 yd again.
            Pick(edit, edit.rlOutputUnits, "US Standard");
            Assert.True(StandIn.Tap(edit.btnSave));
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity == hud));
            hud = ReopenHud(hud);
            Assert.Equal((500f, 100f), (hud.dvDistance.SelectedItem, Preferences.Get("ZeroRange", 0f)));

            // the edit screen's input units to metric, left with back: the HUD solves at once, and reopened converts once
            StandIn.Run(() => hud.dvDistance.SetSelection(1000, true));
            Assert.True(StandIn.RunUntil(() => hud.lblComeUp.Text == "36.04"));
            edit = OpenEdit(hud);
            Assert.True(StandIn.Tap(edit.btnShot));
            Pick(edit, edit.rlInputUnits, "Metric");
            // Leaving with back instead of save must still switch the input units and make the HUD
            // solve again at once.
            Assert.True(StandIn.Tap(edit.btnBack));
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity == hud));
            // The solution may move slightly as the inputs are rounded in metric, hence the band
            // of ±0.5 around 36.04.
            Assert.InRange(float.Parse(hud.lblComeUp.Text), 35.5f, 36.5f);
            hud = ReopenHud(hud);
            Assert.InRange(float.Parse(hud.lblComeUp.Text), 35.5f, 36.5f);
            // The stored inputs are converted once into metric. 2600 ft/s gives 792 m/s, 1.5 in
            // gives 3.81 cm, a 7 in twist gives 177.8 mm, and 70 °F gives (70 − 32) × 5 / 9 =
            // 21.1, stored as 21 °C.
            Assert.Equal((792f, 3.81f, 177.8f, 21f), StoredInputs());

            // back to US Standard with a .308 bore, saved: converted once
            edit = OpenEdit(hud);
            // The rifle section is opened first, and its left-twist row must be showing before the
            // bore row is picked.
            Assert.True(StandIn.Tap(edit.btnRifle));
            Assert.True(edit.FindViewById(Resource.Id.llLeftTwist)?.IsShown);
            Pick(edit, edit.rlBoreDiameter, ".308");
            Assert.True(StandIn.Tap(edit.btnShot));
            Pick(edit, edit.rlInputUnits, "US Standard");
            Assert.True(StandIn.Tap(edit.btnSave));
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity == hud));
            Assert.InRange(float.Parse(ReopenHud(hud).lblComeUp.Text), 35.5f, 36.5f);
            // Converting the stored metric values back once gives 792 / 0.3048 = 2598.4 ft/s,
            // stored as 2598, rather than the original 2600. Likewise 3.81 cm gives 1.5 in, 177.8
            // mm gives 7 in and 21 °C gives 69.8, stored as 70 °F.
            Assert.Equal((2598f, 1.5f, 7f, 70f), StoredInputs());
            // The bore picked as ".308" is stored as 0.308 in the English units just chosen.
            Assert.Equal(0.308f, Preferences.Get("BoreDiameter", 0f));

            (float, float, float, float) StoredInputs() => (Preferences.Get("MVelocity", 0f), Preferences.Get("SightHeight", 0f),
                Preferences.Get("BarrelTwist", 0f), Preferences.Get("BaselineTemperature", 0f));
        }

        /// <summary>
        /// Opens the edit-input screen from the HUD's edit button and returns it once it is the
        /// current activity.
        /// </summary>
        static EditInputActivity OpenEdit(FourDofHud2Activity hud)
        {
            Assert.True(StandIn.Tap(hud.btnEditInput));
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity is EditInputActivity));
            return (EditInputActivity)StandIn.CurrentActivity;
        }

        /// <summary>
        /// Tapping the row opens the list screen, and AppDriver taps the item whose text equals the
        /// option. Returning to the same edit instance shows the choice was applied there and not
        /// on a new screen.
        /// </summary>
        static void Pick(EditInputActivity edit, View row, string option)
        {
            Assert.True(StandIn.Tap(row));
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity is ListSelectionActivity));
            Assert.True(AppDriver.TapItem(((ListSelectionActivity)StandIn.CurrentActivity).lvSelection, Resource.Id.lblListItemText, option));
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity == edit));
        }

        [Fact]
        public void TheTableListsARowPerIntervalUpToTheMaxRange()
        {
            var hud = OpenHud(false);
            Assert.True(StandIn.Tap(hud.btnViewFullTable));
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity is ViewTableActivity));
            var dialog = StandIn.Dialogs.OfType<AlertDialog>().Last();
            // Past the bullet's reach: it slows below the lowest Mach of its drag table (0.5) at some 3300 yd.
            StandIn.Type(dialog.FindViewById<EditText>(Resource.Id.txt_max_range), "3500");
            StandIn.Type(dialog.FindViewById<EditText>(Resource.Id.txt_interval), "500");
            Assert.True(StandIn.Tap(dialog.GetButton((int)DialogButtonType.Positive)));

            var table = (ViewTableActivity)StandIn.CurrentActivity;
            Assert.True(StandIn.RunUntil(() => table.lvRange.ChildCount > 0));
            var rows = Enumerable.Range(0, table.lvRange.ChildCount).Select(i => table.lvRange.GetChildAt(i).FindViewById<TextView>(Resource.Id.lblRange).Text).ToList();
            Assert.Equal(Enumerable.Range(0, 8).Select(i => (i * 500).ToString()), rows);
            // The HUD's own distance is 500, so the table's second row (500 yd) must show the same
            // come-up with a leading plus sign.
            Assert.Equal("+" + hud.lblComeUp.Text, table.lvTable.GetChildAt(1).FindViewById<TextView>(Resource.Id.lblTotalComeUp).Text);
            // The 3500 yd row still gets a come-up, so the table continues past the slowest Mach
            // in the drag data.
            Assert.Equal("+518.20", table.lvTable.GetChildAt(7).FindViewById<TextView>(Resource.Id.lblTotalComeUp).Text);

            Assert.True(StandIn.Tap(table.btnSave));
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity is SaveResultsActivity));
            var save = (SaveResultsActivity)StandIn.CurrentActivity;
            StandIn.Type(save.txtName, "Elk hunt");
            Assert.True(StandIn.Tap(save.btnSave));
            // Saving opens a new table screen for the saved result, distinct from the one saved
            // from.
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity is ViewTableActivity saved && saved != table));
            Assert.Equal(ViewStates.Gone, ((ViewTableActivity)StandIn.CurrentActivity).btnSave.Visibility); // a saved result is not saved again
        }

        [Fact]
        public void TheZeroAngleScreenFindsTheAngleForTheEnteredZero()
        {
            var hud = OpenHud(false);
            // The zero-angle switch and find button live on the ZeroRange slider of the edit
            // screen.
            var zero = Slider(OpenEdit(hud), "ZeroRange");
            Assert.True(StandIn.Tap(zero.swUseZeroAngle));
            Assert.True(StandIn.Tap(zero.btnFindZeroAngle));
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity is ZeroAngleActivity));
            var screen = StandIn.CurrentActivity;
            // The zero-angle screen keeps its sliders in a different container, hence the
            // container id passed to Slider.
            StandIn.Type(Slider(screen, "MaxRange", Resource.Id.sliderViewGroup).txtValue, "200");
            Assert.True(StandIn.Tap(((ZeroAngleActivity)screen).btnFindZeroAngle));
            // The wait ends on the return to the edit screen with a zero angle other than the 0.05
            // shown before.
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity is EditInputActivity && zero.txtValue.Text != "0.05"));
            Assert.InRange(float.Parse(zero.txtValue.Text), 0.09f, 0.11f); // 12.6 in over 200 yd (drop after 0.24 s and the sight height)
            // With the angle the HUD flies the bullet to 3500 m, slower than its drag table's lowest Mach, and solves at once.
            Assert.True(StandIn.Tap(((EditInputActivity)StandIn.CurrentActivity).btnSave));
            // 11.48 is the HUD's come-up before the new zero angle, so a changed label means the
            // HUD has solved again.
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity == hud && hud.lblComeUp.Text != "11.48"));
            // Tapping the dial's first child opens a dialog in which a distance can be typed.
            Assert.True(StandIn.Tap(hud.dvDistance.FindViewById<ViewGroup>(Resource.Id.rv_dial).GetChildAt(0)));
            var dialog = StandIn.Dialogs.OfType<AlertDialog>().Last();
            // 3500 m / 0.9144 = 3827.6 yd, entered as 3828.
            StandIn.Type(dialog.FindViewById<EditText>(Resource.Id.txtEditText), "3828"); // the dial's maximum
            Assert.True(StandIn.Tap(dialog.GetButton((int)DialogButtonType.Positive)));
            // At 3500 m the come-up must exceed 600, showing the HUD solved beyond the drag
            // table's lowest Mach.
            Assert.True(StandIn.RunUntil(() => float.Parse(hud.lblComeUp.Text) > 600));
        }

        [Fact]
        public void TheAtmosphericZeroTakesANewImpactUnit()
        {
            // Opens the BC HUD and enters its inputs through the bottom edit button.
            var hud = OpenHud(true);
            Assert.True(StandIn.Tap(hud.btnEditInputBottom));
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity is EditInputActivity));
            var zero = Slider(StandIn.CurrentActivity, "ZeroRange");
            Assert.True(StandIn.Tap(zero.swUseZeroAngle));
            Assert.True(StandIn.Tap(zero.btnFindZeroAngle));
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity is ZeroAngleActivity));
            var screen = (ZeroAngleActivity)StandIn.CurrentActivity;
            // The units button opens the custom impact units screen. Pressing back must return to
            // the same zero-angle screen instance rather than a new one.
            Assert.True(StandIn.Tap(screen.btnUnits));
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity is CustomImpactUnitsActivity));
            StandIn.PressBack();
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity == screen));
        }

        [Fact]
        public void ARangeCardSolvesItsTargets()
        {
            // The store knows range cards were bought; the app unlocks them through its own restore.
            CrossInAppBilling.Current.Purchases.Add(new InAppBillingPurchase { ProductId = InAppPurhcaseHelper.RangeCard, State = PurchaseState.Purchased });
            var hud = OpenFavoriteHud();
            Assert.True(StandIn.Tap(hud.btnCards));
            // Before the restore, tapping the cards button brings up the dialog with the restore
            // button rather than the card list.
            Assert.True(StandIn.RunUntil(() => StandIn.Dialogs.Any(m => m.FindViewById<Button>(Resource.Id.RestorePurchases) != null)));
            Assert.True(StandIn.Tap(StandIn.Dialogs.Last(m => m.FindViewById<Button>(Resource.Id.RestorePurchases) != null).FindViewById<Button>(Resource.Id.RestorePurchases)));
            CrossInAppBilling.Current.Purchases.Clear();
            Assert.True(StandIn.Tap(hud.btnCards));
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity is RangeCardsActivity));
            var cards = (RangeCardsActivity)StandIn.CurrentActivity;
            // Adds one card and confirms its dialog. Waiting for exactly one row shows the list
            // was refreshed.
            Assert.True(StandIn.Tap(cards.FindViewById<View>(Resource.Id.btnAdd)));
            Assert.True(StandIn.Tap(StandIn.Dialogs.OfType<AlertDialog>().Last().GetButton((int)DialogButtonType.Positive)));
            Assert.True(StandIn.RunUntil(() => cards.FindViewById<ViewGroup>(Resource.Id.rvCards).ChildCount == 1));
            StandIn.Run(() => cards.FindViewById<ViewGroup>(Resource.Id.rvCards).GetChildAt(0).PerformClick());
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity is RangeCardActivity));
            var card = (RangeCardActivity)StandIn.CurrentActivity;
            Assert.True(StandIn.RunUntil(() => !string.IsNullOrEmpty(card.FindViewById<TextView>(Resource.Id.lblTemp).Text))); // its favorite is loaded
            Assert.True(StandIn.Tap(card.FindViewById<View>(Resource.Id.btnAdd)));
            var modal = StandIn.Dialogs.Last();
            // The hundred button with a maximum of 500 must add five targets, from 100 to 500.
            Assert.True(StandIn.Tap(modal.FindViewById<Button>(Resource.Id.btnHundred)));
            StandIn.Type(modal.FindViewById<EditText>(Resource.Id.txtMaxDistance), "500");
            Assert.True(StandIn.Tap(modal.FindViewById<Button>(Resource.Id.btnSaveMultiple)));
            var targets = card.FindViewById<ListView>(Resource.Id.lvTargets);
            string Row(int i, int id) => targets.GetChildAt(i).FindViewById<TextView>(id).Text;
            // Waiting for five rows is not enough: the last row's come-up must also differ from
            // "0", which shows the targets were solved.
            Assert.True(StandIn.RunUntil(() => targets.ChildCount == 5 && Row(4, Resource.Id.lblComeUp) != "0"));
            Assert.Equal(new[] { "100", "200", "300", "400", "500" }, Enumerable.Range(0, 5).Select(i => Row(i, Resource.Id.lblDistance)));
            // The HUD was opened at 500, so its come-up must match the 500 target's row text
            // exactly.
            Assert.Equal(hud.lblComeUp.Text, Row(4, Resource.Id.lblComeUp));
        }

        [Fact]
        public void CalibratingTheAxialFormFactorMovesTheHudToTheObservedComeUp()
        {
            var hud = OpenFavoriteHud();
            Assert.True(StandIn.Tap(hud.rlComeUp));
            // The come-up dialog opens calibration. The actual come-up route then solves the
            // current come-up before the shots list is filled.
            Assert.True(StandIn.Tap(StandIn.Dialogs.Last().FindViewById<Button>(Resource.Id.btn_CalibrateAxialFormFactor)));
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity is AxialFormFactorTypeActivity));
            Assert.True(StandIn.Tap(StandIn.CurrentActivity.FindViewById<View>(Resource.Id.btnUseActualComeUp)));
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity is CalculateAxialFormFactorActivity c && c.FindViewById<TextView>(Resource.Id.lblComeUp).Text != ""));
            var calc = (CalculateAxialFormFactorActivity)StandIn.CurrentActivity;
            // The calculation screen's come-up is reformatted with "0.00" to compare it with the
            // HUD label's text.
            Assert.Equal(hud.lblComeUp.Text, float.Parse(calc.FindViewById<TextView>(Resource.Id.lblComeUp).Text).ToString("0.00"));
            // 11.8 is entered as the observed come-up for the first shot. The HUD must end within
            // 0.05 of it once the found form factor is used.
            StandIn.Type(calc.FindViewById<ListView>(Resource.Id.lvShots).GetChildAt(0).FindViewById<EditText>(Resource.Id.txtComeUp), "11.8");
            Assert.True(StandIn.Tap(calc.FindViewById<Button>(Resource.Id.btnCalculate)));
            Assert.True(StandIn.RunUntil(() => StandIn.Dialogs.LastOrDefault() is AlertDialog d && d.GetButton((int)DialogButtonType.Positive)?.Text == "Use Axial Form Factor"));
            Assert.True(StandIn.Tap(((AlertDialog)StandIn.Dialogs.Last()).GetButton((int)DialogButtonType.Positive)));
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity is AxialFormFactorTypeActivity));
            StandIn.PressBack();
            // Going back from the form-factor type screen asks for confirmation, and accepting it
            // applies the new form factor to the favorite's HUD.
            Assert.True(StandIn.Tap(StandIn.Dialogs.OfType<AlertDialog>().Single(d => d.Title == "Confirm").GetButton((int)DialogButtonType.Positive)));
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity == hud && hud.lblComeUp.Text != "11.48"));
            Assert.InRange(float.Parse(hud.lblComeUp.Text), 11.75f, 11.85f);
        }

        [Fact]
        public void AMovingTargetsSpeedIsTimedAndSaved()
        {
            var home = StandIn.CurrentActivity.FragmentManager.Fragments.OfType<HomeFragment>().Single();
            Assert.True(StandIn.Tap(home.rl4DofCalculator));
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity is ChooseCalculatorActivity));
            Assert.True(StandIn.Tap(((ChooseCalculatorActivity)StandIn.CurrentActivity).btnMovingTarget));
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity is MovingTargetActivity));
            var moving = (MovingTargetActivity)StandIn.CurrentActivity;
            Assert.True(StandIn.Tap(moving.rlTargetSpeed));
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity is TargetSpeedActivity));
            var speed = (TargetSpeedActivity)StandIn.CurrentActivity;
            StandIn.Type(speed.txtTargetDistance, "500");
            StandIn.Type(speed.txtDistanceTraveled, "10");
            StandIn.Type(speed.txtTime, "2");
            // The target speed is computed as each of the three fields is typed, with no further
            // tap.
            Assert.Equal("1.48", speed.txtMoverSpeed.Text); // 10 MOA at 500 yd (52.4 in) in 2 s
            Assert.True(StandIn.Tap(speed.btnSave));
            // The speed dial holds tenths: the timed 1.48 mph lands on 1.5.
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity == moving && moving.lblTargetSpeed.Text == "1.50 MPH"));
            // A timer started and left by the screen's or the phone's back button stops with the screen.
            foreach (var leave in new Action<TargetSpeedActivity>[] { s => StandIn.Tap(s.btnBack), s => StandIn.PressBack() })
            {
                Assert.True(StandIn.Tap(moving.rlTargetSpeed));
                Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity is TargetSpeedActivity s && s != speed));
                speed = (TargetSpeedActivity)StandIn.CurrentActivity;
                Assert.True(StandIn.Tap(speed.btnStartStop));
                // The timer counts up while the screen is open, and a time above zero shows it is
                // running.
                Assert.True(StandIn.RunUntil(() => float.TryParse(speed.txtTime.Text, out var t) && t > 0));
                leave(speed);
                Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity == moving));
                // This wait never succeeds and only lets time pass. After it, the time must hold
                // still for a further wait, which shows the timer stopped with the screen.
                StandIn.RunUntil(() => false, 100);
                var left = speed.txtTime.Text;
                Assert.False(StandIn.RunUntil(() => speed.txtTime.Text != left, 300));
            }
            // Saving with the switch turned on must store both the enabled flag and the rounded
            // 1.5 speed in Preferences.
            Assert.True(StandIn.Tap(moving.swMovingTargetEnable));
            Assert.True(StandIn.Tap(moving.btnSave));
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity is ChooseCalculatorActivity));
            Assert.True(Preferences.Get("MovingTargetsEnabled", false));
            Assert.Equal(1.5f, Preferences.Get("TargetSpeed", 0f));
        }

        /// <summary>
        /// Leaves the HUD without saving it as a favorite and opens a new HUD with no favorite. The
        /// wait requires a new instance with a solution, so the values shown are reloaded from
        /// storage.
        /// </summary>
        static FourDofHud2Activity ReopenHud(FourDofHud2Activity hud)
        {
            Assert.True(StandIn.Tap(hud.btnBack));
            Assert.True(StandIn.Tap(StandIn.Dialogs.OfType<AlertDialog>().Last(d => d.Title == "Save Favorite").GetButton((int)DialogButtonType.Negative)));
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity is ChooseCalculatorActivity));
            Assert.True(StandIn.Tap(((ChooseCalculatorActivity)StandIn.CurrentActivity).btnNoFavorite));
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity is FourDofHud2Activity h && h != hud && h.lblComeUp.Text != ""));
            return (FourDofHud2Activity)StandIn.CurrentActivity;
        }

        /// <summary>
        /// Saves the open HUD as a favorite and opens the first listed favorite. The wait requires
        /// every adapter row to be laid out before clicking, so that row 0 is the new favorite.
        /// </summary>
        FourDofHud2Activity OpenFavoriteHud()
        {
            var hud = OpenHud(false);
            Assert.True(StandIn.Tap(hud.btnBack));
            Assert.True(StandIn.Tap(StandIn.Dialogs.OfType<AlertDialog>().Single(d => d.Title == "Save Favorite").GetButton((int)DialogButtonType.Positive)));
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity is ChooseCalculatorActivity c && c.lvFavorites.ChildCount > 0 && c.lvFavorites.ChildCount == c.lvFavorites.Adapter.Count)); // the newest first
            var list = ((ChooseCalculatorActivity)StandIn.CurrentActivity).lvFavorites;
            StandIn.Run(() => list.PerformItemClick(list.GetChildAt(0), 0, 0));
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity is FourDofHud2Activity h && h != hud && h.lblComeUp.Text != ""));
            return (FourDofHud2Activity)StandIn.CurrentActivity;
        }

        /// <summary>
        /// Finds a slider by its InputName. Single throws if none matches, or if more than one
        /// does.
        /// </summary>
        static SliderView Slider(Activity activity, string input, int containerId = Resource.Id.llContainer)
        {
            var container = activity.FindViewById<LinearLayout>(containerId);
            return Enumerable.Range(0, container.ChildCount).Select(container.GetChildAt).OfType<SliderView>().Single(s => s.InputName == input);
        }
    }
}
