/*
 * Shows a trajectory table either for a favorite (or for stored default settings) or for a saved
 * calculation result, picked by intent extras read in OnCreate. SetupViewBindings resolves that
 * source into the result, favorite, bullet, resultsIn and input fields. It then hands
 * ShowInputsModal a callback that builds the input pager and its dot indicator and calls GetTable.
 * GetTable computes rows with HteHelper or deserializes stored rows, and gives the same list to
 * two ListViews: lvRange draws the range column through GetRangeView, and lvTable draws the rest
 * through GetView. The two lists are kept together by forwarding touches and by cross-wired scroll
 * listeners.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Melvalio.Shared;
using Newtonsoft.Json;
using Melvalio.Shared.Models;
using Plugin.Settings;

namespace Melvalio.Android
{
    [Activity(Label = "ViewTableActivity", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Theme.MyTheme")]
    public class ViewTableActivity : BaseActivity
    {
        public ImageButton btnBack { get; set; }
        public Button btnSave { get; set; }

        public TextView lblRange { get; set; }
        public TextView lblTotalComeUp { get; set; }
        public TextView lblTotalWindage { get; set; }
        public TextView lblNoWindTrajectory { get; set; }
        public TextView lblAerodynamicJump { get; set; }
        public TextView lblWindDrift { get; set; }
        public TextView lblSpinDrift { get; set; }
        public TextView lblVelocity { get; set; }
        public TextView lblEnergy { get; set; }
        public TextView lblTimeOfFlight { get; set; }
        public TextView lblGyro { get; set; }

        public LinearLayout llIndicatorContainer { get; set; }
        public LinearLayout llGyro { get; set; }
        public LinearLayout llSpinDrift { get; set; }
        public LinearLayout llAerodynamicJump { get; set; }
        public LinearLayout llNoWindTrajectory { get; set; }
        public LinearLayout llWindDrift { get; set; }
        public ListView lvTable { get; set; }
        public ListView lvRange { get; set; }

        public AndroidX.ViewPager.Widget.ViewPager vpInput { get; set; }

        InputViewPagerAdapter viewPagerAdapter;

        CustomListAdapter<FourDofOutput> tableAdapter;

        /// <summary>
        /// Set from the "FavoriteId" extra and may be null. In that case stored settings supply the
        /// values a favorite would.
        /// </summary>
        string favoriteId;
        /// <summary>
        /// Set from the "ResultId" extra. A non-empty value selects the saved-result path
        /// throughout this class.
        /// </summary>
        string resultId;
        bool IsStandard;

        CalculationResult result;

        View touchSource;
        Favorite favorite;
        ResultsIn resultsIn;
        BallisticsInput ballisticInput;
        bool showModal;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Android requires window features to be requested before content is set, so this
            // precedes SetContentView.
            RequestWindowFeature(WindowFeatures.NoTitle);
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.Table);
            this.PopulateViewProperties();

            // Extras are read before SetupViewBindings, which branches on all of them.
            favoriteId = Intent.GetStringExtra("FavoriteId");
            resultId = Intent.GetStringExtra("ResultId");

            IsStandard = Intent.GetBooleanExtra("IsStandard", false);
            // An absent extra means the inputs modal is shown.
            showModal = Intent.GetBooleanExtra("ShowModal", true);
            SetupViewBindings();
        }
        Bullet bullet;
        string bulletId;
        /// <summary>
        /// Resolves where the table's data comes from and wires the UI. The fields it sets
        /// (favorite, bullet, bulletId, result, resultsIn, ballisticInput) are read later by the
        /// ShowInputsModal callback, GetTable and GetView.
        /// </summary>
        private void SetupViewBindings() {
            btnBack.Click += (sender, e) => {
                Finish();
            };

            // HideSave only hides the button; the click handler is still attached below.
            if (this.Intent.GetBooleanExtra("HideSave", false))
            {
                btnSave.Visibility = ViewStates.Gone;
            }

            // Opens the save screen with ShowModal false. If a bullet id is known but no matching
            // bullet was found, the click does nothing.
            btnSave.Click += (sender, e) => {
                var intent = new Intent(this, typeof(Activities.SaveResults.SaveResultsActivity));
                intent.PutExtra("FavoriteId", favoriteId);
                intent.PutExtra("IsStandard", IsStandard);
                intent.PutExtra("ShowModal", false);

                if (bullet == null && !string.IsNullOrEmpty(bulletId)) {
                    return;
                }
                // The fallback argument is evaluated before the settings lookup on every click.
                // The bullet list must therefore hold at least one bullet, even when a "BulletId"
                // setting exists.
                intent.PutExtra("BulletId", CrossSettings.Current.TryGetValueOrDefault<string>("BulletId", Bullets.ToList(this).FirstOrDefault().Id));
                CheckLoggedInStartActivity(intent);
            };

            // Filled below only for a saved 4DOF result. On the favorite path, the callback
            // replaces it from storage before GetTable sees it.
            FourDofInput fourDofInput = new FourDofInput();
            UnitOfMeasure units;
            UnitOfMeasure outputUnits;

            if (string.IsNullOrEmpty(resultId))
            {
                // It's a favorite
                favorite = Favorites.FirstOrDefault(this, m => m.Id == favoriteId);
                // Without a favorite, the bullet id, results unit and both unit systems fall back
                // to stored settings, each defaulting to empty or 0 when unset.
                bulletId = favorite != null ? favorite.BulletId : CrossSettings.Current.TryGetValueOrDefault<string>("BulletId", "");
                bullet = Bullets.FirstOrDefault(this, m => m.Id == bulletId);
                resultsIn = (ResultsIn)(favorite == null ? CrossSettings.Current.TryGetValueOrDefault<int>("ResultsIn", 0) : (int)favorite.ResultsIn);
                // The int? cast lets ?? reach the setting when favorite is null. The resulting int
                // is then cast back to UnitOfMeasure.
                units = (UnitOfMeasure)((int?)favorite?.InputUnits ?? CrossSettings.Current.TryGetValueOrDefault<int>("InputUnits", 0));
                outputUnits = (UnitOfMeasure)((int?)favorite?.OutputUnits ?? CrossSettings.Current.TryGetValueOrDefault<int>("OutputUnits", 0));
            }
            else
            {
                // This is a saved result
                result = CalculationResults.FirstOrDefault(this, m => m.Id == resultId);
                // result is read without a null check, so ResultId must name an existing saved
                // result.
                resultsIn = (ResultsIn)result.ResultsIn;
                units = result.InputIsMetric ? UnitOfMeasure.Metric : UnitOfMeasure.Imperial;
                outputUnits = result.OutputIsMetric ? UnitOfMeasure.Metric : UnitOfMeasure.Imperial;

                ballisticInput = new BallisticsInput();

                // A standard table, or any result that carries a drag function, is rebuilt as
                // BallisticsInput. Everything else goes into the 4DOF user input.
                if (IsStandard || !string.IsNullOrEmpty(result?.DragFunction))
                {
                    ballisticInput.Altitude = result.Alititude;
                    ballisticInput.Temperature = result.Temperature;
                    ballisticInput.Humidity = result.Humidity;
                    ballisticInput.Interval = (double)result.Interval;
                    ballisticInput.MaxRange = (double)result.MaxRange;
                    ballisticInput.MuzzleVelocity = (double)result.MuzzleVelocity;
                    ballisticInput.ShootingAngle = (double)result.ShootingAngle;
                    ballisticInput.SightHeight = (double)result.SightHeight;
                    ballisticInput.WindSpeed = (double)result.WindSpeed;
                    ballisticInput.ZeroRange = (double)result.ZeroRange;
                    ballisticInput.Pressure = (double)result.Pressure;
                    ballisticInput.WindAngle = (double)result.WindAngle;
                    ballisticInput.Distance = (double)result.Distance;
                    ballisticInput.BallisticCoefficient = (double)result.BallisticCoefficient;
                    ballisticInput.Weight = (double)result.Weight;
                    ballisticInput.DragFunction = result.DragFunction;
                    ballisticInput.IsMetric = result.InputIsMetric;
                    ballisticInput.IsOutputMetric = result.OutputIsMetric;
                }
                else
                {
                    fourDofInput.UserInput.Altitude = (float)result.Alititude;
                    fourDofInput.UserInput.AirTemperature = (float)result.Temperature;
                    fourDofInput.UserInput.Humidity = (float)result.Humidity;
                    fourDofInput.UserInput.Interval = (float)result.Interval;
                    fourDofInput.UserInput.MaximumRange = (float)result.MaxRange;
                    fourDofInput.UserInput.MuzzleVelocity = (float)result.MuzzleVelocity;
                    fourDofInput.UserInput.ShootingAngle = (float)result.ShootingAngle;
                    fourDofInput.UserInput.SightHeight = (float)result.SightHeight;
                    fourDofInput.UserInput.WindSpeed = (float)result.WindSpeed;
                    fourDofInput.UserInput.ZeroRange = (float)result.ZeroRange;
                    fourDofInput.UserInput.AirPressure = (float)result.Pressure;
                    fourDofInput.UserInput.WindAngle = (float)result.WindAngle;
                    fourDofInput.UserInput.Distance = (float)result.Distance;
                    fourDofInput.UserInput.EarthLatitude = (float)result.Latitude;
                    fourDofInput.UserInput.ShootingAzimuth = (float)result.AzimuthOfFire;
                    fourDofInput.UserInput.GunBarrelTwist = (float)result.BarrelTwist;
                    fourDofInput.UserInput.AxialForceFormFactor = (float)result.AxialFormFactor;
                    fourDofInput.UserInput.GunBoreDiameter = (float)result.BoreDiameter;
                    // The stored ZeroRange is read as degrees here and converted to radians, so 1
                    // becomes about 0.01745.
                    fourDofInput.UserInput.QEatZeroRange = (float)UnitsNet.Angle.FromDegrees(result.ZeroRange).Radians;
                    // UseZeroAngle selects option 2; otherwise option 1 is used.
                    fourDofInput.UserInput.ZeroRangeOption = result.UseZeroAngle ? 2 : 1;
                }
            }            

            // The callback builds the input pages and the table. On the favorite path it first
            // loads inputs from LocalSettings. It stops before any pager or table exists when a
            // bullet id is set but no bullet matched.
            ShowInputsModal(units, outputUnits, IsStandard, resultId, showModal, () => {
                List<InputPagerItem> inputs;
                if (string.IsNullOrEmpty(resultId))
                {
                    if (IsStandard)
                    {
                        ballisticInput = Melvalio.Shared.LocalSettings.GetBallisticsInput(units); 
                    }
                    else
                    {
                        if (bullet == null && !string.IsNullOrEmpty(bulletId))
                        {
                            return;
                        }
                        fourDofInput = Melvalio.Shared.LocalSettings.Get4DOFInputFromStorage(bullet, favorite);
                    }
                }

                inputs = new List<InputPagerItem>();
                // Standard pages are used for a standard favorite, a standard saved result, or a
                // result with a drag function. All other cases get 4DOF pages.
                if ((result == null && IsStandard) || (result != null && result.IsStandard) || !string.IsNullOrEmpty(result?.DragFunction))
                {
                    inputs = Melvalio.Shared.InputPagerItem.FromBallisticInput(ballisticInput, favorite);
                }
                else {
                    // Ugh. Deep copy.
                    var x = JsonConvert.SerializeObject(fourDofInput);
                    // The JSON round trip gives the pages their own FourDofInput. Changes made
                    // through the pages therefore leave the fourDofInput later passed to GetTable
                    // untouched.
                    var y = JsonConvert.DeserializeObject<FourDofInput>(x);

                    // SensitivityFactor and BaselineTemperature come from the saved result when
                    // present, then from settings. The last fallbacks are 1 and the unit-specific
                    // baseline default.
                    inputs = Melvalio.Shared.InputPagerItem.FromFourDofInput(
                            y,
                            result?.SensitivityFactor ?? CrossSettings.Current.TryGetValueOrDefault<float>("SensitivityFactor", 1),
                            result?.BaselineTemperature ?? CrossSettings.Current.TryGetValueOrDefault<double>("BaselineTemperature", Melvalio.Shared.InputNames.BaselineTemperatureDefault(units)),
                            units,
                            outputUnits
                        );
                }

                // One ViewPagerInputFragment is created per input page, in the order the
                // FromBallisticInput or FromFourDofInput call returned them.
                var fragments =
                inputs.Select(m =>
                           new ViewPagerInputFragment
                           {
                               Values = m
                           }).ToList();

                // Add fragments to pager adapter
                viewPagerAdapter = new InputViewPagerAdapter(FragmentManager, fragments);
                vpInput.Adapter = viewPagerAdapter;

                //Setup indicator
                for (int i = 0; i < fragments.Count; i++)
                {
                    // One 8 dp dot per page, each after the first placed 10 dp from the previous
                    // one. At density 2 that gives 16 px dots 20 px apart. All dots start gray.
                    var imgDot = new RelativeLayout(this);
                    imgDot.LayoutParameters = new LinearLayout.LayoutParams((int)(Density * 8), (int)(Density * 8));
                    if (i != 0)
                    {
                        ((imgDot.LayoutParameters) as ViewGroup.MarginLayoutParams).LeftMargin = (int)(10 * Density);
                    }

                    imgDot.Background = Resources.GetDrawable(Resource.Drawable.circle_gray);
                    llIndicatorContainer.AddView(imgDot);
                }

                // Repaints the indicator as the pager moves. Dot index equals page index, so every
                // child of llIndicatorContainer must be one of these dots.
                vpInput.PageScrolled += (object sender, AndroidX.ViewPager.Widget.ViewPager.PageScrolledEventArgs e) =>
                {
                    //Set all to be white background
                    for (var x = 0; x < fragments.Count; x++)
                    {
                        llIndicatorContainer.GetChildAt(x).Background = Resources.GetDrawable(Resource.Drawable.circle_white);
                    }

                    var selectedIndex = e.Position;
                    // The page that is more than half on screen wins. With a 1080 px pager at
                    // position 0, an offset of 600 px marks dot 1, while 500 keeps dot 0.
                    if (e.PositionOffsetPixels >= vpInput.Width / 2)
                    {
                        selectedIndex++;
                    }

                    llIndicatorContainer.GetChildAt(selectedIndex).Background = Resources.GetDrawable(Resource.Drawable.circle_gray);
                };

                // On the saved-result path, fourDofInput is the instance filled above. For a
                // standard table, GetTable does not use it.
                GetTable(units, fourDofInput);
            });

            // Only metric replaces these header texts; imperial keeps the existing text. Range
            // follows the output units, while energy and velocity follow the input units.
            if (outputUnits == UnitOfMeasure.Metric)
            {
                lblRange.Text = "Range (M)";   
            }

            if (units == UnitOfMeasure.Metric)
            {
                lblEnergy.Text = "Energy (Joules)";
                lblVelocity.Text = "Velocity (M/S)";
            }

            var abbreviation = ResultsInHelper.GetAbbreviation(resultsIn, units);
            lblTotalComeUp.Text = $"Total Come Up {abbreviation}";
            lblTotalWindage.Text = $"Total Windage {abbreviation}";
            lblAerodynamicJump.Text = $"Aerodynamic Jump {abbreviation}";
            lblNoWindTrajectory.Text = $"No Wind Trajectory {abbreviation}";
            lblWindDrift.Text = $"Wind Drift {abbreviation}";
            lblSpinDrift.Text = $"Spin Drift {abbreviation}";

            // A standard saved result has no 4DOF columns, so their headers are hidden. GetView
            // hides the matching cells in each row.
            if (result != null && result.IsStandard)
            {
                HideView(llGyro);
                HideView(llSpinDrift);
                HideView(llAerodynamicJump);
                HideView(llNoWindTrajectory);
                HideView(llWindDrift);
            }

            // Shared by both touch handlers so a forwarded event is not bounced back. A touch on
            // lvRange sets the flag and dispatches to lvTable, whose handler sees it set, clears
            // it and forwards nothing. Handled stays false so each list still processes the event
            // itself.
            bool handled = false;

            // This is to scroll through the optional views
            lvRange.Touch += (s, e) =>
            {
                if (!handled)
                {
                    handled = true;
                    lvTable.DispatchTouchEvent(e.Event);
                }
                else
                {
                    handled = false;
                }
                e.Handled = false;
            };

            //This is the main table view
            lvTable.Touch += (s, e) =>
            {
                if (!handled)
                {
                    handled = true;
                    lvRange.DispatchTouchEvent(e.Event);
                }
                else
                {
                    handled = false;
                }
                e.Handled = false;
            };

            // Each list's scroll listener is built with the other list, pairing the two lists in
            // both directions.
            lvTable.SetOnScrollListener(new ListScrollerListener(lvRange));
            lvRange.SetOnScrollListener(new ListScrollerListener(lvTable));

            // Standard tables, and saved results with a positive ballistic coefficient, have no
            // gyro column.
            if (IsStandard || (result != null && result.BallisticCoefficient > 0))
            {
                HideView(llGyro);
            }
        }

        /// <summary>
        /// Produces the rows and fills both lists. The favorite path computes them with HteHelper:
        /// a BC table when standard, 4DOF otherwise. The saved path deserializes stored JSON and
        /// leaves the list empty when no output is stored. Any exception is swallowed, and the
        /// lists then keep whatever adapter they had before.
        /// </summary>
        void GetTable(UnitOfMeasure units, FourDofInput fourDofInput) {
            try
            {
                List<FourDofOutput> results = new List<FourDofOutput>();
                if (string.IsNullOrEmpty(resultId))
                {
                    if (IsStandard)
                    {
                        var lb = new HteHelper();
                        Table4DofCalculationResult bcResult = lb.CalculateTableBc(favorite, resultsIn);
                        results = bcResult.Outputs;
                    }
                    else
                    {
                        var lb = new HteHelper();
                        Table4DofCalculationResult fourDofResult = lb.CalculateTable4Dof(fourDofInput, resultsIn);
                        results = fourDofResult.Outputs;
                    }
                }
                else
                {
                    var resultOutput = ResultOutputs.FirstOrDefault(this, m => m.CalculationResultId == resultId);
                    if (resultOutput != null)
                    {
                        results = JsonConvert.DeserializeObject<List<FourDofOutput>>(resultOutput.ResultsJson);
                    }
                }

                // Both adapters share results, so the nth row of each list shows the same
                // FourDofOutput.
                tableAdapter = new CustomListAdapter<FourDofOutput>(results, GetView);
                lvTable.Adapter = tableAdapter;

                lvRange.Adapter = new CustomListAdapter<FourDofOutput>(results, GetRangeView);

            }
            catch (Exception) {
            }
        }

        /// <summary>
        /// Hides the view and the child right after it in the same parent. The view needs a
        /// ViewGroup parent and a following sibling.
        /// </summary>
        void HideView(View view)
        {
            view.Visibility = ViewStates.Gone;
            var parentView = (view.Parent as ViewGroup);
            var childView = parentView.GetChildAt(parentView.IndexOfChild(view) + 1);
            childView.Visibility = ViewStates.Gone;
        }

        View GetView(FourDofOutput item, int position, View convertView, ViewGroup parent) {
            var view = convertView;
            // Cells are hidden only when a row is first inflated. Recycled rows already carry the
            // hidden cells, because the conditions never differ between rows.
            if (view == null)
            {
                view = LayoutInflater.Inflate(Resource.Layout.TableListItem, null);
                if (result != null && result.IsStandard)
                {
                    HideView(view.FindViewById<LinearLayout>(Resource.Id.llGyro));
                     HideView(view.FindViewById<LinearLayout>(Resource.Id.llSpinDrift));
                    HideView(view.FindViewById<LinearLayout>(Resource.Id.llAerodynamicJump));
                    HideView(view.FindViewById<LinearLayout>(Resource.Id.llNoWindTrajectory));
                    HideView(view.FindViewById<LinearLayout>(Resource.Id.llWindDrift));
                }

                if ((result != null && result.BallisticCoefficient > 0) || IsStandard)
                {
                    HideView(view.FindViewById<LinearLayout>(Resource.Id.llGyro));
                }
            }

            // Standard rows fill only five cells. Come up and windage are converted by
            // FourDofOutput for resultsIn and shown with at most one decimal, so 3.46 shows "3.5"
            // and 3.0 shows "3".
            if (result != null && result.IsStandard)
            {
                // Bc Table
                view.FindViewById<TextView>(Resource.Id.lblTotalComeUp).Text = FourDofOutput.GetStandardComeUp(item, resultsIn).ToString("0.#");
                view.FindViewById<TextView>(Resource.Id.lblVelocity).Text = item.Velocity.ToString("0");
                view.FindViewById<TextView>(Resource.Id.lblEnergy).Text = item.Energy.ToString("0");
                view.FindViewById<TextView>(Resource.Id.lblTotalWindage).Text = FourDofOutput.GetStandardWindage(item, resultsIn).ToString("0.#");
                view.FindViewById<TextView>(Resource.Id.lblTimeOfFlight).Text = item.TimeOfFlight.ToString("0.000");
            }
            else {
                // Math.Sign is 1 only for positive values, so 1.234 shows "+1.23", 0 shows "0.00"
                // and -1.5 shows "-1.50".
                bool isPositive = Math.Sign(item.TotalComeUp) == 1;
                view.FindViewById<TextView>(Resource.Id.lblTotalComeUp).Text = (isPositive ? "+": "") + item.TotalComeUp.ToString("0.00");
                view.FindViewById<TextView>(Resource.Id.lblTotalWindage).Text = item.TotalWindage.ToString("0.00");
                view.FindViewById<TextView>(Resource.Id.lblNoWindTrajectory).Text = item.NoWindTrajectory.ToString("0.00");
                view.FindViewById<TextView>(Resource.Id.lblAerodynamicJump).Text = item.AerodynamicJump.ToString("0.00");
                // Wind and spin drift are displayed negated, so a stored 0.5 reads "-0.50".
                view.FindViewById<TextView>(Resource.Id.lblWindDrift).Text = (-item.WindDrift).ToString("0.00");
                view.FindViewById<TextView>(Resource.Id.lblSpinDrift).Text = (-item.SpinDrift).ToString("0.00");
                view.FindViewById<TextView>(Resource.Id.lblVelocity).Text = item.Velocity.ToString("0");
                view.FindViewById<TextView>(Resource.Id.lblEnergy).Text = item.Energy.ToString("0");
                view.FindViewById<TextView>(Resource.Id.lblTimeOfFlight).Text = item.TimeOfFlight.ToString("0.000");
                view.FindViewById<TextView>(Resource.Id.lblGyro).Text = item.Gyro.ToString("0.00");
            }

            var llItem = view.FindViewById<LinearLayout>(Resource.Id.llMain);
            // Even rows are white and odd rows light gray. GetRangeView uses the same rule, so the
            // stripes of the two lists line up.
            llItem.SetBackgroundColor(position % 2 == 0 ? Color.White : new Color(242, 242, 242));
               

            return view;
        }

        View GetRangeView(FourDofOutput item, int position, View convertView, ViewGroup parent)
        {
            var view = convertView;
            if (view == null)
            {
                view = LayoutInflater.Inflate(Resource.Layout.RangeTableListItem, null);
            }

            // Range is rounded to a whole number, so 99.6 shows "100".
            view.FindViewById<TextView>(Resource.Id.lblRange).Text = item.Range.ToString("0");

            var llItem = view.FindViewById<LinearLayout>(Resource.Id.llMain);
            llItem.SetBackgroundColor(position % 2 == 0 ? Color.White : new Color(242, 242, 242));
            return view;
        }
    }
}
