/*
 * Exercises the group analysis screen through StandIn with fixed pixel positions, so every
 * expected inch and angle can be worked out by hand. The constructor signs in, sets the shooting
 * distance to 100, saves a 40×40 bitmap as the camera's picture, opens the Results list and runs
 * NewAnalysis. As a result, each test starts on a new analysis whose scale and point of aim are
 * already placed. Place picks a marker and taps the photo. Reopen opens the first saved analysis,
 * checks its group text and waits for the list's background table pull before going on.
 */
using System;
using System.IO;
using System.Linq;
using Android.App;
using Bitmap = Android.Graphics.Bitmap;
using Android.Views;
using Android.Widget;
using Melvalio.Android;
using Melvalio.Android.Activities.ImpactLocation;
using Melvalio.Android.Activities.ImpactLocationCamera;
using Melvalio.Android.Fragments;
using Melvalio.Shared;
using Melvalio.Shared.Helpers;
using Microsoft.Maui.Storage;
using Xunit;

namespace Melvalio.Tests
{
    // Group analysis from the main screen's Results: a target photo from the camera, reference points 1 in apart
    // (125 px), a point of aim, impact markers; then the analysis saved and listed.
    public class GroupAnalysisScreenTests : IClassFixture<ServerFixture>
    {
        readonly MainActivity _main;
        /// <summary>
        /// Reset by NewAnalysis, so after a second NewAnalysis it refers to the new analysis
        /// screen.
        /// </summary>
        ImpactLocationActivity _screen;

        public GroupAnalysisScreenTests(ServerFixture server)
        {
            _main = AppDriver.SignIn();
            // The distance used to turn the group size into an angle; the expected MOA and MRADS
            // values below depend on it.
            Preferences.Set(GroupAnalysisHelper.DistanceValueKey, 100f);
            // The camera activity takes its picture from this file, so the file must exist before
            // a photo is taken.
            StandIn.CameraImage = Path.Combine(Path.GetTempPath(), "melvalio-target.png");
            using (var file = File.Create(StandIn.CameraImage))
                Bitmap.CreateBitmap(40, 40, Bitmap.Config.Argb8888).Compress(Bitmap.CompressFormat.Jpeg, 100, file);

            StandIn.Run(() => _main.MenuItemClick(2));
            Assert.True(StandIn.RunUntil(() => List()?.Adapter != null));
            NewAnalysis();
        }

        // Add, a photo from the camera, two reference points and the point of aim.
        void NewAnalysis()
        {
            StandIn.Tap(Fragment().btnAdd);
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity is ImpactLocationActivity));
            _screen = (ImpactLocationActivity)StandIn.CurrentActivity;
            StandIn.Tap(_screen.btnTakePhoto);
            // The photo method dialog's neutral button (-3) leads to the in-app camera, as the
            // next wait checks.
            var method = StandIn.Dialogs.OfType<AlertDialog>().Single(d => d.Title == "Choose photo method.");
            StandIn.Run(() => method.GetButton(-3).PerformClick());
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity is ImpactLocationCameraActivity));
            StandIn.Tap(StandIn.CurrentActivity.FindViewById(Resource.Id.btnTakePhoto));
            // After the shot comes a rotate screen; Done there returns to the same analysis
            // screen, whose content is then shown.
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity is ImpactLocationRotateActivity));
            StandIn.Tap(StandIn.CurrentActivity.FindViewById(Resource.Id.btnDone));
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity == _screen && _screen.rlContent.Visibility == ViewStates.Visible));

            // The two reference points sit on one row at x 100 and 225, 125 px apart, and the
            // point of aim goes at (200, 200).
            Place(_screen.imgAddPoint1, 100, 100);
            Place(null, 225, 100);
            Place(_screen.imgAddTarget, 200, 200);
        }

        [Fact]
        public void OneImpactGivesNoGroupButItsOffset()
        {
            // One hit at (200, 100) is 100 px straight above the aim at (200, 200): 100 / 125 =
            // 0.80 in elevation and 0 windage. A single hit has no spread, so the group is 0.00
            // and no average marker is shown.
            Place(_screen.imgAddHit, 200, 100);
            Assert.True(StandIn.Tap(_screen.btnDoneAdding));

            Assert.Equal("Group: 0.00 in (0.00 MOA)", _screen.lblGroup.Text);
            Assert.Equal("Elevation Offset: 0.80 in", _screen.lblElevationOffset.Text);
            Assert.Equal("Windage Offset: 0.00 in", _screen.lblWindageOffset.Text);
            Assert.NotEqual(ViewStates.Visible, _screen.llAverage.Visibility);
        }

        [Fact]
        public void TwoImpactsGiveGroupSizeAndCentreAndTheSavedAnalysisIsListed()
        {
            // MRADS makes the group's angle show in milliradians.
            Preferences.Set("ResultsIn", (int)ResultsIn.MRADS); // Settings' Results In
            // Hits at (200, 100) and (275, 200) are sqrt(75² + 100²) = 125 px apart, which is 1.00
            // in. At distance 100 that gives 0.28 MRADS and 0.96 MOA, consistent with 100 yd (1 /
            // 3600 rad ≈ 0.28 mrad). Their centre (237.5, 150) lies 37.5 px right of and 50 px
            // above the aim, giving 0.30 in windage and 0.40 in elevation. The average marker is
            // placed at that centre.
            Place(_screen.imgAddHit, 200, 100);
            Place(null, 275, 200);
            Assert.True(StandIn.Tap(_screen.btnDoneAdding));

            Assert.Equal("Group: 1.00 in (0.28 MRADS)", _screen.lblGroup.Text);
            Assert.Equal("Elevation Offset: 0.40 in", _screen.lblElevationOffset.Text);
            Assert.Equal("Windage Offset: 0.30 in", _screen.lblWindageOffset.Text);
            Assert.Equal(ViewStates.Visible, _screen.llAverage.Visibility);
            Assert.Equal((237.5f, 150f), (_screen.llAverage.GetX(), _screen.llAverage.GetY()));

            StandIn.Type(_screen.txtGroupTitle, "Morning group");
            // Taken before saving, so the later wait only passes on a table sync that finished
            // after this save.
            var saved = DateTime.UtcNow;
            StandIn.Tap(_screen.btnDone);
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity == _main && List().ChildCount == 1));
            Assert.Equal("Morning group", List().GetChildAt(0).FindViewById<TextView>(Resource.Id.impactlocationsitem_tvTitle).Text);
            // Reopened, it shows what it showed live, and its MOA once Results In is MOA again.
            Reopen("Group: 1.00 in (0.28 MRADS)");
            Preferences.Set("ResultsIn", (int)ResultsIn.MOA);
            Reopen("Group: 1.00 in (0.96 MOA)");
            // The list's background refresh reaches its last table pull before the next test's fresh install.
            Assert.True(StandIn.RunUntil(() => Preferences.Get("TableLastSyncGroupAnalysisImage", default(DateTime)) > saved));

            // Deleted, it is gone here and on the server, and an analysis saved after it reaches the server.
            StandIn.Tap(List().GetChildAt(0).FindViewById(Resource.Id.impactlocationsitem_ibOptions));
            // The options button reveals the row's Delete button; the positive button (-1) of the
            // Delete dialog confirms.
            StandIn.Tap(List().GetChildAt(0).FindViewById(Resource.Id.impactlocationsitem_btnDelete));
            StandIn.Run(() => StandIn.Dialogs.OfType<AlertDialog>().Last(d => d.Title == "Delete").GetButton(-1).PerformClick());
            // Both the local list and the outgoing queue must be empty before the next analysis,
            // so the deletion has reached the server first.
            Assert.True(StandIn.RunUntil(() => Fragment().adapter.items.Count == 0 && BaseActivity.Client.SyncContext.PendingOperations == 0));
            NewAnalysis();
            Place(_screen.imgAddHit, 200, 100);
            Assert.True(StandIn.Tap(_screen.btnDoneAdding));
            StandIn.Type(_screen.txtGroupTitle, "Evening group");
            saved = DateTime.UtcNow;
            StandIn.Tap(_screen.btnDone);
            Assert.True(StandIn.RunUntil(() => Fragment().adapter.items.Count == 1 && BaseActivity.Client.SyncContext.PendingOperations == 0
                && Preferences.Get("TableLastSyncGroupAnalysisImage", default(DateTime)) > saved));
            // A new sign-in reads the list back: only Evening group may appear, which shows that
            // the deleted analysis stayed deleted and the later one arrived.
            var fresh = AppDriver.SignIn();
            StandIn.Run(() => fresh.MenuItemClick(2));
            Assert.True(StandIn.RunUntil(() => fresh.FragmentManager.Fragments.OfType<ImpactLocationsFragment>().SingleOrDefault()?.adapter?.items.Select(a => a.Title).SequenceEqual(new[] { "Evening group" }) == true
                && Preferences.Get("TableLastSyncGroupAnalysisImage", default(DateTime)) > saved));
        }

        /// <summary>
        /// Waiting for a sync newer than the Back press keeps the list's refresh from overlapping
        /// the next step.
        /// </summary>
        void Reopen(string group)
        {
            Assert.True(StandIn.Tap(List().GetChildAt(0).FindViewById(Resource.Id.impactlocationsitem_llContent)));
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity is ImpactLocationActivity a && a.lblGroup.Text == group));
            var back = DateTime.UtcNow;
            StandIn.PressBack();
            Assert.True(StandIn.RunUntil(() => StandIn.CurrentActivity == _main && Preferences.Get("TableLastSyncGroupAnalysisImage", default(DateTime)) > back));
        }

        // Picks what to place (null: the screen already offers the next marker), then taps the photo where it goes.
        void Place(View button, float x, float y)
        {
            if (button != null)
                Assert.True(StandIn.Tap(button));
            StandIn.Run(() => _screen.imgImage.PerformViewTap(x, y));
        }

        /// <summary>
        /// Returns null while the fragment is not attached, and List passes that null on, so the
        /// waits can poll both.
        /// </summary>
        ImpactLocationsFragment Fragment() => _main.FragmentManager.Fragments.OfType<ImpactLocationsFragment>().SingleOrDefault();

        ListView List() => Fragment()?.lvAnalyses;
    }
}
