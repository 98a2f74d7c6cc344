/*
 * Shows one range card's targets in a list, each with its come-up and windage, next to the current
 * environmental readings, and lets the user add, reset, open or edit targets. GetData reloads the
 * card from LocalSettings into _model and refreshes the list adapter. It then loads the favorite
 * and bullet on a background task, but only the first time, and writes the environment labels on
 * the UI thread before calling Recalculate. Targets carry a NeedsRecalculating flag, and
 * Recalculate solves only the flagged ones. Meter updates that arrive while the activity is
 * resumed store the device values, flag every target and reload.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using AndroidX.AppCompat.App;
using AndroidX.RecyclerView.Widget;
using Melvalio.Android.ViewHolders;
using Melvalio.Shared;
using Melvalio.Shared.Models;
using Plugin.Settings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using UnitsNet.Units;
using Plugin.BLE;
using Newtonsoft.Json;
using Android.Widget;
using Android.Views;
using Melvalio.Android.Activities.TargetDetails;

namespace Melvalio.Android.Activities.RangeCard
{
    [Activity(Label = "RangeCardActivity", Theme = "@style/Theme.MyTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class RangeCardActivity : BaseActivity
    {
        #region Binded Objects
        [BindView(Resource.Id.btnBack)]
        private ImageButton btnBack { get; set; }
        [BindView(Resource.Id.btnClear)]
        private Button btnClear { get; set; }
        [BindView(Resource.Id.btnEditEnviroment)]
        private Button btnEditEnvironment { get; set; }
        [BindView(Resource.Id.llPairMeter)]
        private LinearLayout llPairMeter { get; set; }
        [BindView(Resource.Id.lblAltitude)]
        private TextView lblAltitude { get; set; }
        [BindView(Resource.Id.lblTemp)]
        private TextView lblTemp { get; set; }
        [BindView(Resource.Id.lblHumidity)]
        private TextView lblHumidity { get; set; }
        [BindView(Resource.Id.lblPressure)]
        private TextView lblPressure { get; set; }
        [BindView(Resource.Id.lblPairMeter)]
        private TextView lblPairMeter { get; set; }

        [BindView(Resource.Id.lvTargets)]
        private ListView lvTargets { get; set; }

        [BindView(Resource.Id.btnAdd)]
        private ImageButton btnAdd { get; set; }

        [BindView(Resource.Id.lblTitle)]
        private TextView lblTitle { get; set; }
        #endregion


        /// <summary>
        /// Built once, on the first GetData call. Later calls only swap its items, so the list's
        /// item-click handler is attached a single time.
        /// </summary>
        CustomListAdapter<RangeCardTargetViewModel> _adapter;
        /// <summary>
        /// Both ids come from the launching intent in SetViewBindings, before the first GetData,
        /// which needs RangeCardId to load the card.
        /// </summary>
        string FavoriteId { get; set; }
        string RangeCardId;
        RangeCardViewModel _model;

        /// <summary>
        /// Stays null until GetData's background lookup finishes. UpdateKestreValues checks for
        /// null because the units it uses come from this favorite.
        /// </summary>
        Favorite _favorite;
        Bullet _bullet;
        /// <summary>
        /// Holds the wind speed unit from before the user leaves for another screen.
        /// OnActivityResult compares it with the new setting for request code 2. GetData also
        /// resets it to the current setting on every reload.
        /// </summary>
        SpeedUnit oldSpeedUnit;



        protected override void OnCreate(Bundle savedInstanceState)
        {
            RequestWindowFeature(WindowFeatures.NoTitle);

            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.RangeCardLayout);
            this.PopulateViewProperties();
            SetViewBindings();
        }

        private void SetViewBindings()
        {
            RangeCardId = this.Intent.GetStringExtra("RangeCardId");
            FavoriteId = this.Intent.GetStringExtra("FavoriteId");

            AddBackClickEvent();
            AddAddClickEvent();
            AddResetClickEvent();
            AddPairDeviceClickEvent();
            AddEditEnviornmentalsClickEvent();

            GetData();
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Subscribed here and removed in OnPause, so meter values are only handled while this
            // screen is in the foreground.
            BleHelper.Current.ValuesUpdated += UpdateKestreValues;

            // Checked on every resume, so the label reflects any pairing done on the setup screen.
            // It reads paired only when the UseKestrel setting is on and at least one BLE device
            // is connected.
            if (CrossSettings.Current.GetValueOrDefault("UseKestrel", false) && CrossBluetoothLE.Current.Adapter.ConnectedDevices.Any())
            {
                lblPairMeter.Text = "METER PAIRED";
            }
            else
            {
                lblPairMeter.Text = "PAIR METER";
            }
        }

        protected override void OnPause()
        {
            BleHelper.Current.ValuesUpdated -= UpdateKestreValues;

            base.OnPause();
        }

        private void AddPairDeviceClickEvent()
        {
            llPairMeter.Click += (sender, e) =>
            {
                var intent = new Intent(this, typeof(SetupDeviceActivity));
                // Uses _favorite, which GetData's background task loads.
                intent.PutExtra("InputUnits", _favorite.InputUnits);

                oldSpeedUnit = (UnitsNet.Units.SpeedUnit)CrossSettings.Current.GetValueOrDefault("UserWindSpeedUnit", 15);
                StartActivity(intent);
            };
        }

        private void AddEditEnviornmentalsClickEvent()
        {
            btnEditEnvironment.Click += (sender, e) =>
            {
                var intent = new Intent(this, typeof(EditInputActivity));
                intent.PutExtra("FavoriteId", FavoriteId);
                intent.PutExtra("IsStandard", false);
                // Request code 2 is what makes OnActivityResult convert the targets' wind speeds
                // to the unit chosen on the edit screen.
                StartActivityForResult(intent, 2);
            };
        }

        private void AddResetClickEvent()
        {
            btnClear.Click += (sender2, e2) =>
            {
                new global::Android.App.AlertDialog.Builder(this)
                .SetTitle("Reset Targets")
                .SetMessage("This will reset all targets to their default values. Are you sure you want to reset?")
                .SetPositiveButton("Reset", (sender, e) => {
                    // Targets are reset using the favorite's input and output units. GetData then
                    // reloads the card from LocalSettings.
                    _model.ResetTargets((UnitOfMeasure)_favorite.InputUnits, (UnitOfMeasure)_favorite.OutputUnits);

                    GetData();
                })
                .SetNegativeButton("Cancel", (sender, e) => { })
                .Show();
            };
        }
        private void AddBackClickEvent()
        {
            btnBack.Click += (sender, e) => 
            {
                Finish();
            };
        }
        private void AddAddClickEvent()
        {
            btnAdd.Click += (sender2, e2) => 
            {
                // Passes the current number of targets to the modal.
                var modal = new CustomViews.NewTargetModal(this, _adapter.items.Count);
                modal.Saved = (title) => 
                {
                    _model.AddTarget(title, (UnitOfMeasure)_favorite.InputUnits, (UnitOfMeasure)_favorite.OutputUnits);
                    // The card must be saved before GetData, because GetData replaces _model with
                    // the copy read from LocalSettings. Without the save, the new target would be
                    // dropped.
                    LocalSettings.SaveRangeCard(_model);

                    GetData();
                };
                modal.SavedMultiple = (interval, count) => 
                {
                    _model.AddTargets(interval, count, (UnitOfMeasure)_favorite.InputUnits, (UnitOfMeasure)_favorite.OutputUnits);
                    LocalSettings.SaveRangeCard(_model);

                    GetData();
                };
                modal.Show();
            };
        }


        private void UpdateKestreValues(object sender, BleData e)
        {
            // The BLE event is marshalled to the UI thread, because the handler ends in GetData,
            // which touches the adapter and views.
            RunOnUiThread(() =>
            {
                if (_favorite == null)
                    return;

                var unit_of_measure = (UnitOfMeasure)_favorite.InputUnits;

                // The JSON round trip builds a separate BleData object. Clearing the range,
                // azimuth and elevation flags therefore leaves the event argument seen by other
                // handlers unchanged.
                var incoming = JsonConvert.DeserializeObject<BleData>(JsonConvert.SerializeObject(e));
                incoming.IsRangeAvailable = false;
                incoming.IsAzimuthAvailable = false;
                incoming.IsElevationAvailable = false;
                LocalSettings.SaveDeviceValues(incoming, unit_of_measure);
                // Every target is flagged so that the Recalculate started by GetData recomputes
                // all rows with the new conditions.
                SetAllNeedsRecalculating();
                GetData();
            });
        }


        void GetData()
        {
            _model = LocalSettings.GetRangeCard(RangeCardId);
            oldSpeedUnit = (UnitsNet.Units.SpeedUnit)CrossSettings.Current.GetValueOrDefault("UserWindSpeedUnit", 15);

            if (_adapter == null)
            {
                _adapter = new CustomListAdapter<RangeCardTargetViewModel>(
                    _model.Targets,
                    (item, position, convertView, parent) => GetView(item, position, convertView, parent)
                );
                _adapter.NoContentText = "No Targets";
                // Attached only when the adapter is first built. It opens the tapped target's
                // details with request code 0, and OnActivityResult reloads the card afterwards.
                lvTargets.ItemClick += (sender, e) =>
                {
                    var item = _adapter.items[e.Position];

                    var intent = new Intent(this, typeof(TargetDetailsActivity));
                    intent.PutExtra("FavoriteId", FavoriteId);
                    intent.PutExtra("TargetId", item.Id);
                    intent.PutExtra("RangeCardId", RangeCardId);
                    intent.PutExtra("InputUnits", _favorite.InputUnits);
                    intent.PutExtra("OutputUnits", _favorite.OutputUnits);

                    StartActivityForResult(intent, 0);
                };
                lvTargets.Adapter = _adapter;
            }
            else
            {
                _adapter.items = _model.Targets;
            }

            _adapter.NotifyDataSetChanged();

            // The lookups are asynchronous, so they run off the UI thread. The label updates are
            // posted back with RunOnUiThread.
            Task.Run(async () =>
            {
                // This block runs only on the first load. Flagging every target here makes the
                // first Recalculate compute every row.
                if (_favorite == null)
                {
                    _favorite = await BaseActivity.Favorites.LookupAsync(FavoriteId);
                    _bullet = await BaseActivity.Bullets.LookupAsync(_favorite.BulletId);
                    SetAllNeedsRecalculating();
                }

                RunOnUiThread(() =>
                {
                    // Each setting falls back to a default that depends on the favorite's input
                    // units, except humidity, which falls back to 50. With "0.##", 21.456 shows as
                    // "21.46" and 20 shows as "20".
                    lblTemp.Text = CrossSettings.Current.GetValueOrDefault("Temperature", InputNames.TemperatureDefault((UnitOfMeasure)_favorite.InputUnits)).ToString("0.##") + "°";
                    lblAltitude.Text = CrossSettings.Current.GetValueOrDefault("Altitude", InputNames.AltitudeDefault((UnitOfMeasure)_favorite.InputUnits)).ToString("0");
                    lblHumidity.Text = CrossSettings.Current.GetValueOrDefault("Humidity", 50f).ToString("0.##") + "%";
                    lblPressure.Text = CrossSettings.Current.GetValueOrDefault("Pressure", InputNames.PressureDefault((UnitOfMeasure)_favorite.InputUnits)).ToString("0.##");
                });

                // Recalculate starts its own task, so this call returns at once.
                Recalculate();
            });
        }

        private void SetAllNeedsRecalculating()
        {
            for (int i = 0; i < _model.Targets.Count; i++)
            {
                var item = _model.Targets[i];

                // Each target is passed to the model with true. Recalculate passes false for each
                // target it has just solved.
                _model.UpdateTarget(item, true);
            }
        }

        void Recalculate()
        {
            Task.Run(() =>
            {
                for (int i = 0; i < _model.Targets.Count; i++)
                {
                    var item = _model.Targets[i];

                    if (item.NeedsRecalculating)
                    {
                        // The flag is cleared before solving, so each flagged target is solved
                        // only once per pass.
                        item.NeedsRecalculating = false;
                        var res = new HteHelper().CalculateRangeCard4Dof(_bullet, _favorite, this.RangeCardId, item.Id);

                        item.ComeUp = res.ComeUpSelected;
                        // Windage uses the target's own distance. The last two arguments are the
                        // negations of the favorite's IsFourDof and UseZeroAngle.
                        item.Windage = res.WindDrift(res.SelectedResultsIn, (UnitOfMeasure)_favorite.InputUnits, (UnitOfMeasure)_favorite.OutputUnits, item.Distance, !_favorite.IsFourDof, !_favorite.UseZeroAngle);

                        _model.UpdateTarget(item, false);

                        // The list refreshes after each solved target, so rows update one by one
                        // as their results arrive.
                        RunOnUiThread(() =>
                        {
                            _adapter.NotifyDataSetChanged();
                        });
                    }
                }
            });
        }

        /// <summary>
        /// Recycled row views are reused. Inflation and the font setup happen only when convertView
        /// is null.
        /// </summary>
        View GetView(RangeCardTargetViewModel item, int position, View convertView, ViewGroup parent)
        {
            var v = convertView;
            if (v == null)
            {
                v = this.LayoutInflater.Inflate(Resource.Layout.RangeCardTargetItem, null);
                v.SetViewFont();
            }
            v.FindViewById<TextView>(Resource.Id.lblDescription).Text = item.Name;
            v.FindViewById<TextView>(Resource.Id.lblNumber).Text = item.Order.ToString();

            v.FindViewById<TextView>(Resource.Id.lblDistance).Text = item.Distance.ToString();
            // AwayFromZero sends exact midpoints outward. For example, 0.125 shows as "0.13" and
            // -0.125 shows as "-0.13".
            v.FindViewById<TextView>(Resource.Id.lblComeUp).Text = Math.Round(item.ComeUp, 2, MidpointRounding.AwayFromZero).ToString();
            v.FindViewById<TextView>(Resource.Id.lblWindageInches).Text = Math.Round(item.Windage, 2, MidpointRounding.AwayFromZero).ToString();
            v.FindViewById<TextView>(Resource.Id.lblWindSpeed).Text = item.WindSpeed.ToString();
            v.FindViewById<TextView>(Resource.Id.lblWindDirection).Text = Math.Round(item.WindDirection, 0, MidpointRounding.AwayFromZero).ToString();
            v.FindViewById<TextView>(Resource.Id.lblAngle).Text = item.ShootingAngle.ToString();

            // A come-up of zero or more turns the arrow to 90 degrees, and a negative come-up
            // turns it to 270. Windage of zero or more gives 180, otherwise 0.
            v.FindViewById<ImageView>(Resource.Id.ivComeUp).Rotation = item.ComeUp >= 0 ? 90 : 270;
            v.FindViewById<ImageView>(Resource.Id.ivWindage).Rotation = item.Windage >= 0 ? 180 : 0;

            return v;
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Only the environment edit screen uses request code 2. Its stored wind speeds are
            // converted from oldSpeedUnit to the unit now saved in settings, then all targets are
            // flagged.
            if(requestCode == 2)
            {
                var newSpeedUnit = (UnitsNet.Units.SpeedUnit)CrossSettings.Current.GetValueOrDefault("UserWindSpeedUnit", 15);
                
                _model.ConvertAllTargetWindSpeed(oldSpeedUnit, newSpeedUnit);
                
                SetAllNeedsRecalculating();
            }

            // Every returning screen, whatever its request code, triggers a reload and
            // recalculation.
            GetData();
        }
    }
}
