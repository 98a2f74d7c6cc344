using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Media;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using Controls.ImageCropper;
using FFImageLoading;
using FFImageLoading.Work;
using Melvalio.Android.Activities.CustomImpactLocationUnits;
using Melvalio.Android.Activities.FavoritePicker;
using Melvalio.Android.Activities.ImpactLocationCamera;
using Melvalio.Android.Activities.ListSelection;
using Melvalio.Poco.Models.Users;
using Melvalio.Shared;
using Melvalio.Shared.Helpers;
using Melvalio.Shared.Models;
using Melvalio.Shared.UnitConversion;
using ImageViews.Photo;
using Java.IO;
using Microsoft.Datasync.Client;
using Microsoft.Datasync.Client.Query;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Storage;
using NewRelic.MAUI.Plugin;
using Newtonsoft.Json;
using Plugin.CurrentActivity;
using Plugin.Media;
using UnitsNet.Units;
using File = System.IO.File;
using LengthUnit = UnitsNet.Units.LengthUnit;
using Path = System.IO.Path;

namespace Melvalio.Android.Activities.ImpactLocation
{
    [Activity(
        Label = "ImpactLocation",
        HardwareAccelerated = true,
        Theme = "@style/Theme.MyTheme",
        WindowSoftInputMode = SoftInput.AdjustPan,
        ScreenOrientation = ScreenOrientation.Portrait)]
    public class ImpactLocationActivity : BaseActivity, GestureDetector.IOnGestureListener
    {
        public PhotoView imgImage { get; set; } // Must be a PhotoView so we can zoom in and out as well as move around
        public LinearLayout llMarker1 { get; set; }
        public LinearLayout llMarker2 { get; set; }
        public TextView lblLabel { get; set; }
        public ImageButton btnDone { get; set; }
        public ImageButton btnBack { get; set; }
        public ImageButton btnTakePhoto { get; set; }
        public RelativeLayout rlTakePhoto { get; set; }
        public LinearLayout llWarning { get; set; }
        public LinearLayout llContainer { get; set; }
        public ImageButton btnEditMeasurementDistance { get; set; }
        public RelativeLayout rlContent { get; set; }
        public LinearLayout llPoints { get; set; }
        public ImageView imgAddPoint1 { get; set; }
        public ImageView imgAddPoint2 { get; set; }
        public ImageView imgEditPoint1 { get; set; }
        public ImageView imgEditPoint2 { get; set; }
        public LinearLayout llCenterMarker { get; set; }
        public ImageView imgAddTarget { get; set; }
        public ImageView imgEditTarget { get; set; }
        public ImageView imgAddHit { get; set; }
        public TextView txtMeasurementDistance { get; set; }
        public TextView txtDistanceTitle { get; set; }
        public TextView txtWindageTitle { get; set; }
        public TextView txtElevationTitle { get; set; }
        public TextView txtDiameter { get; set; }
        public ImageView imgDiameterEditIcon { get; set; }
        public Button btnAdd { get; set; }
        public Button btnDoneAdding { get; set; }
        public LinearLayout llOverlay { get; set; }
        public ImageButton btnShowHideOverlay { get; set; }
        public LinearLayout llGroupData { get; set; }
        public RelativeLayout rlFavorite { get; set; }
        public TextView lblFavoriteName { get; set; }
        public TextView lblOverlayDistance { get; set; }
        public TextView lblGroup { get; set; }
        public TextView lblWidthHeight { get; set; }
        public TextView lblRadius { get; set; }
        public TextView lblElevationOffset { get; set; }
        public TextView lblWindageOffset { get; set; }
        public LinearLayout rlMeasurementPoints { get; set; }
        public RelativeLayout rlTarget { get; set; }
        public TextView lblExtraHeader { get; set; }
        public EditText txtGroupTitle { get; set; }
        public LinearLayout llGroupTitle { get; set; }
        public ImageButton btnShare { get; set; }
        public ImageButton imgTargetColor { get; set; }
        public ImageButton imgHitColor { get; set; }
        public ImageView imgCenter { get; set; }
        public LinearLayout llAverage { get; set; }
        public ImageView imgLine { get; set; }
        public TextView txtDistance { get; set; }
        public ImageView imgDistanceEdit { get; set; }
        ImageView imgFavoriteEditView { get; set; }
        ImageButton btnResetView { get; set; }
        ImageButton btnGAInfo { get; set; }
        public FrameLayout flContent { get; set; }
        public LinearLayout llResultsGrid { get; set; }

        public string FavoriteId { get; set; }
        ImpactLocationUnit impactLocationUnit { get; set; }
        LengthUnit diameterUnit { get; set; }
        LengthUnit distanceUnit { get; set; }
        double distanceValue { get; set; }
        public Melvalio.Shared.UnitOfMeasure DistanceUnits { get; set; }


        // Distance, Windage, Elevation, Width, Height, Radius, MOA
        double groupSize { get; set; }
        double moaValue { get; set; }
        double height { get; set; }
        double width { get; set; }
        double radius { get; set; }
        double averageElevation { get; set; }
        double averageWindage { get; set; }

        ImpactMarker startPoint;
        ImpactMarker endPoint;
        bool calculateAverage = false;

        float boreDiameter;

        List<BoreDiameter> diameters = new List<BoreDiameter>();

        float originalScale;

        double pixelsPerUnit;
        double scaledPixelsPerUnit;

        bool enablePhotoClick;
        ImpactLocationPointType type;
        private List<ImpactMarker> impactMarkers;
        private List<ReferenceMarker> referenceMarkers;
        string groupAnalysisId;
        bool firstLoad;

        int firstPaddingDistanceX;
        int firstPaddingDistanceY;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            RequestWindowFeature(global::Android.Views.WindowFeatures.NoTitle);
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.ImpactLocationActivityLayout);

            boreDiameter = Intent.GetFloatExtra("BoreDiameter", 0f);
            groupAnalysisId = Intent.GetStringExtra("GroupAnalysisId");
            FavoriteId = Intent.GetStringExtra("FavoriteId");
            distanceValue = Intent.GetFloatExtra("Distance", 0f);
            distanceUnit = Intent.GetIntExtra("DistanceUnits", (int)UnitOfMeasure.Yard) == (int)UnitOfMeasure.Meter ? LengthUnit.Meter : LengthUnit.Yard;

            global::Controls.ImageCropper.Platform.Droid.Init(this);

            this.PopulateViewProperties();
            SetupViewBindings();
        }

        void SetupViewBindings()
        {
            rlContent.Visibility = ViewStates.Gone;
            llPoints.Visibility = ViewStates.Gone;
            llResultsGrid.Visibility = ViewStates.Gone;

            InitializeProperties();
            GetData();
            SetUnitsLabel();
            AddBackClick();
            AddDoneClick();
            AddShareClick();
            AddTakePhotoClick();
            AddPhotoClick();
            OnZoom();
            AddFavoriteClick();
            AddDiameterClick();
            AddEditDistanceClick();
            AddPoint1Click();
            AddEditPoint1Click();
            AddPoint2Click();
            AddEditPoint2Click();
            AddUnitsClick();
            AddCenterClick();
            AddEditCenterClick();
            AddEditMarkerClick();
            AddColorClick();
            AddOverlayTouchEvents();
            AddShowHideOverlayClick();
            AddTitleClick();
            AddAddClick();
            AddDoneAddingClick();
            AddResetClick();
            AddInfoClick();

            var user = PreferencesHelper.GetJson<MyInfoViewModel>("SsoUser", "");
#if RELEASE
                CrossNewRelic.Current.RecordCustomEvent("UserAction", "Used Group Analysis", new Dictionary<string, object>() { { "UserId", user.Id } });
#endif
        }

        void ShowFirstTimeModalIfNecessary()
        {
            var firstTime = Preferences.Get("ShowFirstTimeGroupAnalysisModal", true);

            if (!firstTime || IsFinishing) return;

            new global::Android.App.AlertDialog.Builder(this)
                .SetMessage("Select the question mark for help using Group Analysis.")
                .SetPositiveButton("Ok", (sender, e) =>
                {
                })
                .SetNegativeButton("Don't Show Again", (sender, e) =>
                {
                    Preferences.Set("ShowFirstTimeGroupAnalysisModal", false);
                })
                .Show();
        }

        void InitializeProperties()
        {
            impactMarkers = new List<ImpactMarker>();
            referenceMarkers = new List<ReferenceMarker>();
            referenceMarkers.Add(new ReferenceMarker { View = llMarker1, Type = ImpactLocationPointType.Marker1 });
            referenceMarkers.Add(new ReferenceMarker { View = llMarker2, Type = ImpactLocationPointType.Marker2 });
            referenceMarkers.Add(new ReferenceMarker { View = llCenterMarker, Type = ImpactLocationPointType.Center });
            referenceMarkers.Add(new ReferenceMarker { View = llAverage, Type = ImpactLocationPointType.Average });

            impactLocationUnit = new ImpactLocationUnit();
            if (boreDiameter != 0f) Preferences.Set(GroupAnalysisHelper.DiameterValueKey, boreDiameter);
            if (distanceValue != 0d) imgDistanceEdit.Visibility = ViewStates.Gone;

            ResetTitle();
        }

        void GetData()
        {
            if (!string.IsNullOrEmpty(groupAnalysisId))
            {
                // We are loading stuff
                btnEditMeasurementDistance.Visibility = ViewStates.Gone;
                lblExtraHeader.Visibility = ViewStates.Gone;
                btnAdd.Visibility = ViewStates.Gone;
                btnDoneAdding.Visibility = ViewStates.Gone;
                imgAddTarget.Visibility = ViewStates.Gone;
                imgEditTarget.Visibility = ViewStates.Gone;
                rlTarget.Visibility = ViewStates.Gone;
                rlMeasurementPoints.Visibility = ViewStates.Gone;

                rlContent.Visibility = ViewStates.Visible;
                rlTakePhoto.Visibility = ViewStates.Gone;
                llWarning.Visibility = ViewStates.Gone;
                llPoints.Visibility = ViewStates.Visible;
                imgAddHit.Visibility = ViewStates.Gone;
                btnShare.Visibility = ViewStates.Gone;
                imgHitColor.Visibility = ViewStates.Gone;
                imgTargetColor.Visibility = ViewStates.Gone;
                imgFavoriteEditView.Visibility = ViewStates.Gone;
                imgDistanceEdit.Visibility = ViewStates.Gone;
                btnResetView.Visibility = ViewStates.Gone;
                btnGAInfo.Visibility = ViewStates.Gone;

                RunOnUiThread(async () =>
                {
                    var sw = new System.Diagnostics.Stopwatch();
                    sw.Restart();
                    var group = await GroupAnalyses.GetItemAsync(groupAnalysisId);
                    sw.Stop();
                    if (group == null)
                    {
                        Finish();
                        return;
                    }
                    var groupTime = sw.ElapsedMilliseconds;
                    sw.Restart();
                    var markers = await GroupAnalysisMarkers.Where(m => m.GroupAnalysisId == group.Id).OrderBy(i => i.Number).ToListAsync();
                    sw.Stop();
                    var markerTime = sw.ElapsedMilliseconds;
                    sw.Restart();
                    var images = await GroupAnalysisImages.Where(m => m.GroupAnalysisId == group.Id).ToListAsync();
                    var image = images.FirstOrDefault();
                    sw.Stop();
                    var imageTime = sw.ElapsedMilliseconds;

                    if (image == null || image.Photo == null || markers == null)
                    {
                        Finish();
                        return;
                    }

                    txtGroupTitle.Text = group.Title;

                    foreach (var marker in markers)
                    {
                        AddReadOnlyRow(marker.Number, marker.Distance, marker.Windage, marker.Elevation);
                    }

                    if (string.IsNullOrEmpty(group.FavoriteId))
                    {
                        rlFavorite.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        var favorite = await Favorites.LookupAsync(group.FavoriteId);
                        if (favorite == null) rlFavorite.Visibility = ViewStates.Gone;
                        else
                        {
                            lblFavoriteName.Text = favorite?.Title;
                        }
                    }

                    impactLocationUnit.Unit = (LengthUnit)group.ReferenceUnits;
                    impactLocationUnit.NumUnits = (float)group.ReferenceDistance;

                    var unit = impactLocationUnit.Unit == LengthUnit.Inch ? "in" : "cm";
                    txtDistanceTitle.Text = $"DISTANCE ({unit.ToUpper()})";
                    txtElevationTitle.Text = $"ELEVATION ({unit.ToUpper()})";
                    txtWindageTitle.Text = $"WINDAGE ({unit.ToUpper()})";

                    boreDiameter = (float)group.BoreDiameter;
                    if (group.BoreDiameterUnits == 0)
                    {
                        if (group.BoreDiameter < 1m) diameterUnit = LengthUnit.Inch;
                        else diameterUnit = LengthUnit.Millimeter;
                    }
                    else diameterUnit = (LengthUnit)group.BoreDiameterUnits;

                    distanceValue = (double)group.Distance;
                    distanceUnit = (LengthUnit)group.DistanceUnits;
                    SetDistanceLabel();
                    SetUnitsLabel();
                    SetBoreDiameterText();

                    groupSize = (double)group.GroupSize;
                    moaValue = (double)group.MoaValue;
                    height = (double)group.Height;
                    width = (double)group.Width;
                    radius = (double)group.Radius;
                    averageElevation = (double)group.AverageElevation;
                    averageWindage = (double)group.AverageWindage;

                    UpdateOverlay(markers.Count());


                    llContainer.Post(() =>
                    {
                        imgImage.LayoutParameters.Height = llContainer.Width;
                        imgImage.LayoutParameters.Width = llContainer.Width;
                        var img = BitmapFactory.DecodeByteArray(image.Photo, 0, image.Photo.Length);
                        imgImage.SetImageBitmap(img);
                        rlContent.LayoutParameters.Height = llContainer.Width;
                    });
                });
            }
            else
            {
                btnDone.Visibility = ViewStates.Gone;

                // New data
                diameterUnit = (LengthUnit)Preferences.Get(GroupAnalysisHelper.DiameterUnitsKey, (int)LengthUnit.Inch);
                boreDiameter = Preferences.Get(GroupAnalysisHelper.DiameterValueKey, 0.3f);
                SetBoreDiameterText();
                if (imgDistanceEdit.Visibility != ViewStates.Gone)
                {
                    distanceUnit = (LengthUnit)Preferences.Get(GroupAnalysisHelper.DistanceUnitsKey, (int)LengthUnit.Yard);
                    distanceValue = Preferences.Get(GroupAnalysisHelper.DistanceValueKey, 1f);
                }
                SetDistanceLabel();

                impactLocationUnit.Unit = (LengthUnit)Preferences.Get(GroupAnalysisHelper.ReferenceDistanceUnitsKey, (int)LengthUnit.Inch);
                impactLocationUnit.NumUnits = Preferences.Get(GroupAnalysisHelper.ReferenceDistanceValueKey, 1f);
                var unit = impactLocationUnit.Unit == LengthUnit.Inch ? "in" : "cm";
                txtDistanceTitle.Text = $"DISTANCE ({unit.ToUpper()})";
                txtElevationTitle.Text = $"ELEVATION ({unit.ToUpper()})";
                txtWindageTitle.Text = $"WINDAGE ({unit.ToUpper()})";

                UpdateOverlay(0);
            }

            if (!string.IsNullOrEmpty(FavoriteId))
            {
                RunOnUiThread(async () =>
                {
                    var favorite = await Favorites.LookupAsync(FavoriteId);
                    lblFavoriteName.Text = favorite.Title;
                    imgDiameterEditIcon.Visibility = ViewStates.Gone;
                });
            }

            if (impactMarkers != null && impactMarkers.Count > 0 || !string.IsNullOrEmpty(groupAnalysisId))
            {
                imgDiameterEditIcon.Visibility = ViewStates.Gone;
            }
            else
            {
                imgDiameterEditIcon.Visibility = ViewStates.Visible;
            }
        }

        void UpdateOverlay(int itemsCount = 0)
        {
            var validMarkers = impactMarkers.Where(i => i.IsPlaced).ToList();
            SetShareVisibility();

            var markerCount = validMarkers.Count();
            if (string.IsNullOrEmpty(groupAnalysisId))
            {
                averageElevation = Math.Round(validMarkers.Any() ? validMarkers.Average(m => m.GetElevation() * impactLocationUnit.NumUnits) : 0, 2, MidpointRounding.AwayFromZero);
                averageWindage = Math.Round(validMarkers.Any() ? validMarkers.Average(m => m.GetWindage() * impactLocationUnit.NumUnits) : 0, 2, MidpointRounding.AwayFromZero);
                groupSize = GetGroup();
                moaValue = GetMOA(groupSize);
                radius = GetRadius();
                height = GetHeight();
                width = GetWidth();
            }
            else
            {
                // For saved group analysis, use the marker count loaded from the database
                markerCount = itemsCount;
            }

            if (markerCount <= 1)
            {
                imgLine.SetImageBitmap(null);
                llAverage.Visibility = ViewStates.Invisible;
            }

            if (markerCount > 1 && calculateAverage)
            {
                var x = validMarkers.Any() ? validMarkers.Average(m => GetCenterXY(m.View).X) : 0;
                var y = validMarkers.Any() ? validMarkers.Average(m => GetCenterXY(m.View).Y) : 0;
                type = ImpactLocationPointType.Average;
                var args = new ViewTapEventArgs(llAverage, x, y);

                ImageTapEvent(args);
            }
            var rangeUnitName = distanceUnit == LengthUnit.Yard ? "Yards" : "Meters";
            var groupUnitName = impactLocationUnit.Unit == LengthUnit.Inch ? "in" : "cm";

            var units = distanceUnit == LengthUnit.Meter;
            var resultsIn = (ResultsIn)(Preferences.Get("ResultsIn", (int)ResultsIn.MOA));
            if (resultsIn == ResultsIn.Inches)
            {
                lblGroup.Text = $"Group: {groupSize:n2} {groupUnitName}";
            }
            else
            {
                var value = ResultsInConversion.From(Melvalio.Shared.ResultsIn.MOA, (float)moaValue, units, units, (float)distanceValue).As(resultsIn, (float)distanceValue, units, units);
                var unit = ResultsInHelper.GetAbbreviation(resultsIn, distanceUnit == LengthUnit.Yard ? UnitOfMeasure.Yard : UnitOfMeasure.Meter, false);
                lblGroup.Text = $"Group: {groupSize:n2} {groupUnitName} ({value:n2} {unit})";
            }

            lblOverlayDistance.Text = $"{ObnoliaMath.Clamp(distanceValue, 0, float.MaxValue, 0)} {rangeUnitName} / {markerCount} Shots";
            lblWidthHeight.Text = $"W/H: {width:n2}/{height:n2} {groupUnitName}";
            lblRadius.Text = $"Mean Radius: {radius:n2} {groupUnitName}";
            lblElevationOffset.Text = $"Elevation Offset: {averageElevation:n2} {groupUnitName}";
            lblWindageOffset.Text = $"Windage Offset: {averageWindage:n2} {groupUnitName}";
        }

        void SetUnitsLabel()
        {
            txtMeasurementDistance.Text = impactLocationUnit.NumUnits.ToString() + " " +
                (impactLocationUnit.Unit == LengthUnit.Inch ? "in" : "cm");
        }

        void SetBoreDiameterText()
        {
            var boreDiameters = BoreDiameters.ToList(this);

            if (string.IsNullOrEmpty(groupAnalysisId))
            {
                var diameterValue = Preferences.Get(GroupAnalysisHelper.DiameterValueKey, 0.3f);
                var diameterUnit = Preferences.Get(GroupAnalysisHelper.DiameterUnitsKey, (int)LengthUnit.Inch) == (int)LengthUnit.Inch ? UnitOfMeasure.Inch : UnitOfMeasure.Millimeter;
                var newDiameterText = BoreDiameter.ToName(boreDiameters, diameterValue, diameterUnit);
                if (!newDiameterText.Any(j => Char.IsLetter(j)))
                {
                    newDiameterText = $"{newDiameterText} " + (diameterUnit == UnitOfMeasure.Inch ? "in" : "mm");
                }
                txtDiameter.Text = newDiameterText;
            }
            else
            {
                var newDiameterText = BoreDiameter.ToName(boreDiameters, boreDiameter, diameterUnit == LengthUnit.Inch ? UnitOfMeasure.Inch : UnitOfMeasure.Millimeter);
                if (!newDiameterText.Any(j => Char.IsLetter(j)))
                {
                    newDiameterText = $"{newDiameterText} " + (diameterUnit == LengthUnit.Inch ? "in" : "mm");
                }
                txtDiameter.Text = newDiameterText;
            }
        }

        void SetDistanceLabel()
        {
            txtDistance.Text = ObnoliaMath.Clamp(distanceValue, 0, float.MaxValue, 0).ToString() + " " +
                (distanceUnit == LengthUnit.Yard ? "yd" : "m");
        }

        void ResetTitle()
        {
            txtGroupTitle.Text = "Group Analysis Title";
        }

        void AddBackClick()
        {
            btnBack.Click += (sender, e) =>
            {
                if (string.IsNullOrEmpty(groupAnalysisId))
                {
                    new global::Android.App.AlertDialog.Builder(this)
                        .SetMessage("Are you sure you want to leave? All unsaved changes will be lost.")
                        .SetPositiveButton("Yes", (b, d) =>
                        {
                            Finish();
                        })
                        .SetNegativeButton("Cancel", (i, j) =>
                        {
                        })
                        .Show();
                }
                else
                {
                    Finish();
                }
            };
        }

        void AddDoneClick()
        {
            btnDone.Click += async (sender, e) =>
            {
                ShowProgressDialog(false);
                if (string.IsNullOrEmpty(groupAnalysisId))
                {
                    btnResetView.Visibility = ViewStates.Gone;

                    llGroupTitle.Visibility = ViewStates.Gone;
                    btnShowHideOverlay.Visibility = ViewStates.Invisible;
                    llGroupData.Visibility = ViewStates.Visible;

                    Favorite favorite = null;
                    if (!string.IsNullOrEmpty(FavoriteId))
                    {
                        favorite = await Favorites.LookupAsync(FavoriteId);
                    }

                    llOverlay.Visibility = ViewStates.Gone;
                    Bitmap bitmap = Bitmap.CreateBitmap(rlContent.Width, rlContent.Height, Bitmap.Config.Argb8888);
                    Canvas canvas = new Canvas(bitmap);
                    rlContent.Draw(canvas);
                    Intent share = new Intent(Intent.ActionSend);
                    share.SetType("image/jpg");
                    MemoryStream bytes = new MemoryStream();
                    bitmap.Compress(Bitmap.CompressFormat.Jpeg, 80, bytes);
                    llGroupTitle.Visibility = ViewStates.Visible;
                    btnShowHideOverlay.Visibility = ViewStates.Visible;

                    try
                    {
                        var bytesArray = bytes.ToArray();
                        string groupId = Guid.NewGuid().ToString();

                        var groupAnalysis = new GroupAnalysis
                        {
                            Id = groupId,
                            CreatedAt = DateTimeOffset.UtcNow,
                            BoreDiameter = (decimal)boreDiameter,
                            DateCreatedUtc = DateTime.UtcNow,
                            ReferenceDistance = (decimal)impactLocationUnit.NumUnits,
                            ReferenceUnits = (int)impactLocationUnit.Unit,
                            FavoriteId = FavoriteId,
                            FavoriteName = favorite?.Title,
                            Title = txtGroupTitle.Text,
                            UserId = PreferencesHelper.GetJson<MyInfoViewModel>("SsoUser", "").Id,
                            Distance = (decimal)distanceValue,
                            DistanceUnits = (int)distanceUnit,
                            GroupSize = (decimal)groupSize,
                            MoaValue = (decimal)moaValue,
                            Height = (decimal)height,
                            Width = (decimal)width,
                            Radius = (decimal)radius,
                            AverageElevation = (decimal)averageElevation,
                            AverageWindage = (decimal)averageWindage,
                            BoreDiameterUnits = (int)diameterUnit,
                        };
                        await GroupAnalyses.InsertItemAsync(groupAnalysis);

                        foreach (var marker in impactMarkers)
                        {
                            await GroupAnalysisMarkers.InsertItemAsync(new GroupAnalysisMarker()
                            {
                                Id = Guid.NewGuid().ToString(),
                                CreatedAt = DateTimeOffset.UtcNow,
                                Number = marker.Number,
                                DateCreatedUtc = DateTime.UtcNow,
                                Elevation = (decimal)(marker.GetElevation() * impactLocationUnit.NumUnits),
                                Windage = (decimal)(marker.GetWindage() * impactLocationUnit.NumUnits),
                                GroupAnalysisId = groupId,
                                Distance = marker.DistanceFromAim,
                            });
                        }

                        await GroupAnalysisImages.InsertItemAsync(new GroupAnalysisImage()
                        {
                            Id = Guid.NewGuid().ToString(),
                            CreatedAt = DateTimeOffset.UtcNow,
                            GroupAnalysisId = groupId,
                            Photo = bytesArray
                        });

                        var test = JsonConvert.SerializeObject(groupAnalysis);

                        Task.Run(async () =>
                        {
                            var result = await SyncChanges();
                            var user = PreferencesHelper.GetJson<MyInfoViewModel>("SsoUser", "");
#if RELEASE
                                CrossNewRelic.Current.RecordCustomEvent("UserAction", "Group Analysis Added", new Dictionary<string, object>() { { "GroupAnalysisId", groupId }, { "UserId", user.Id }, { "Succeeded", result } });
#endif
                        });

                        var intent = new Intent();
                        intent.PutExtra("Elevation", (float)averageElevation);
                        intent.PutExtra("Windage", (float)averageWindage);

                        SetResult(Result.Ok, intent);
                        Finish();
                    }
                    catch (Exception ex)
                    {
                        HideProgressDialog();
                    }
                }
                else
                {
                    var group = await GroupAnalyses.GetItemAsync(groupAnalysisId);
                    group.Title = txtGroupTitle.Text;
                    await GroupAnalyses.ReplaceItemAsync(group);

                    var test = JsonConvert.SerializeObject(group);

                    Task.Run(async () =>
                    {
                        var result = await SyncChanges();
                        var user = PreferencesHelper.GetJson<MyInfoViewModel>("SsoUser", "");
#if RELEASE
                            CrossNewRelic.Current.RecordCustomEvent("UserAction", "Group Analysis Saved", new Dictionary<string, object>() { { "GroupAnalysisId", group.Id }, { "UserId", user.Id }, { "Succeeded", result } });
#endif
                    });

                    HideProgressDialog();
                    Finish();
                }
            };
        }

        void AddShareClick()
        {
            btnShare.Visibility = ViewStates.Gone;

            btnShare.Click += async (sender, e) =>
            {
                btnResetView.Visibility = ViewStates.Gone;

                Bitmap bitmap = Bitmap.CreateBitmap(rlContent.Width, rlContent.Height, Bitmap.Config.Argb8888);
                Canvas canvas = new Canvas(bitmap);
                rlContent.Draw(canvas);
                Intent share = new Intent(Intent.ActionSend);
                share.SetType("image/jpg");
                MemoryStream bytes = new MemoryStream();
                bitmap.Compress(Bitmap.CompressFormat.Jpeg, 80, bytes);

                try
                {
                    await Permissions.RequestAsync<Permissions.StorageRead>();
                    await Permissions.RequestAsync<Permissions.StorageWrite>();
                    string fullPath = Path.Combine(GetExternalFilesDir(global::Android.OS.Environment.DirectoryPictures).AbsolutePath, Guid.NewGuid() + ".jpg");
                    FileInfo info = new FileInfo(fullPath);
                    var buffer = bytes.ToArray();
                    FileStream bos = info.Open(FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
                    bos.Write(buffer, 0, buffer.Count());
                    bos.Close();
                    Java.IO.File f = new Java.IO.File(fullPath);
                    global::Android.Net.Uri uri = AndroidX.Core.Content.FileProvider.GetUriForFile(this, PackageName + ".fileprovider", f);
                    share.PutExtra(Intent.ExtraStream, uri);
                    share.AddFlags(ActivityFlags.GrantReadUriPermission);
                    StartActivity(Intent.CreateChooser(share, "Share Image"));
                }
                catch (Exception ex)
                {
                }

                btnResetView.Visibility = ViewStates.Visible;
            };
        }

        void AddTakePhotoClick()
        {
            btnTakePhoto.Click += async (sender, e) =>
            {
                await GetPhotoAsync();
            };
        }

        void AddPhotoClick()
        {
            imgImage.ViewTap += (sender, e) =>
            {
                ImageTapEvent(e);
            };
        }

        void OnZoom()
        {
            imgImage.MatrixChange += (sender, e) =>
            {
                if (originalScale == 0)
                {
                    float[] values = new float[9];
                    Matrix matrix1 = new Matrix();
                    imgImage.GetDisplayMatrix(matrix1);
                    matrix1.GetValues(values);
                    originalScale = values[0];
                }

                SetPadding();
                UpdatePixelPerUnit();
                MoveAndScalePoints();
            };
        }

        void ImageTapEvent(ViewTapEventArgs args)
        {
            if (!enablePhotoClick)
                return;

            calculateAverage = type != ImpactLocationPointType.Average;

            if (type != ImpactLocationPointType.Impact)
            {
                AddReferenceMarker(args.X, args.Y, type);
                enablePhotoClick = false;

                if (type == ImpactLocationPointType.Marker1
                    && referenceMarkers.Where(i => i.Type == ImpactLocationPointType.Marker2 && i.IsPlaced).FirstOrDefault() == null)
                {
                    MoveReferenceMarkerToCenter(ImpactLocationPointType.Marker2, llMarker2);
                }
                else if (type == ImpactLocationPointType.Marker2
                    && referenceMarkers.Where(i => i.Type == ImpactLocationPointType.Marker1 && i.IsPlaced).FirstOrDefault() == null)
                {
                    MoveReferenceMarkerToCenter(ImpactLocationPointType.Marker1, llMarker1);
                }
                else
                {
                    ActivateButtonsAfterAddMode();
                }

                //Auto-zoom once the reference points are placed
                if (type != ImpactLocationPointType.Average && ((type != ImpactLocationPointType.Marker1 && type != ImpactLocationPointType.Marker2) ||
                    (referenceMarkers.Where(i => i.Type == ImpactLocationPointType.Marker1 && i.IsPlaced).FirstOrDefault() != null &&
                    referenceMarkers.Where(i => i.Type == ImpactLocationPointType.Marker2 && i.IsPlaced).FirstOrDefault() != null)))
                {
                    ResetZoomAndPan();
                }
            }
            else
            {
                AddImpactMarker(args.X, args.Y);
                ShowImpactCenterMarker();
            }
        }

        void AddFavoriteClick()
        {
            imgFavoriteEditView.Click += (sender, e) =>
            {
                var intent = new Intent(this, typeof(FavoritePickerActivity));
                intent.PutExtra("ShouldShowClearButton", true);
                StartActivityForResult(intent, 1);
            };
        }

        void AddDiameterClick()
        {
            imgDiameterEditIcon.Click += (sender, e) =>
            {
                if (impactMarkers.Any() || !string.IsNullOrEmpty(groupAnalysisId))
                    return;

                diameters = BoreDiameters.ToList(this);
                diameters = diameters.OrderBy(m => m.DiameterInInches == -1 ? int.MaxValue : m.DiameterInInches).ToList();
                var diameterUnit = (LengthUnit)Preferences.Get(GroupAnalysisHelper.DiameterUnitsKey, (int)LengthUnit.Inch);

                var intent = new Intent(this, typeof(ListSelectionActivity));
                string selected = txtDiameter.Text;
                
                var bore = diameters.FirstOrDefault(m => m.Name == selected);
                intent.PutExtra("Option", bore?.Name ?? "Custom");
                intent.PutExtra("Custom", selected);
                intent.PutExtra("Options", diameters.Select(m => m.Name).ToArray());
                intent.PutExtra("Units", diameterUnit == LengthUnit.Inch ? 0 : 1);
                intent.PutExtra("HasUnits", true);
                StartActivityForResult(intent, GroupAnalysisHelper.DiameterRequestCode);
            };
        }

        void AddEditDistanceClick()
        {
            imgDistanceEdit.Click += (sender, e) =>
            {
                var intent = new Intent(this, typeof(CustomImpactLocationUnitsActivity));
                intent.PutExtra("UnitEnumsToUse", GroupAnalysisHelper.DistanceUnits);
                intent.PutExtra("ValueKey", GroupAnalysisHelper.DistanceValueKey);
                intent.PutExtra("UnitsKey", GroupAnalysisHelper.DistanceUnitsKey);
                StartActivityForResult(intent, GroupAnalysisHelper.DistanceRequestCode);
            };
        }

        void AddPoint1Click()
        {
            imgAddPoint1.Click += (sender, e) =>
            {
                MoveReferenceMarkerToCenter(ImpactLocationPointType.Marker1, llMarker1);
            };
        }

        void AddEditPoint1Click()
        {
            imgEditPoint1.Click += (sender, e) =>
            {
                MoveReferenceMarkerToCenter(ImpactLocationPointType.Marker1, llMarker1);
            };
        }

        void AddPoint2Click()
        {
            imgAddPoint2.Click += (sender, e) =>
            {
                MoveReferenceMarkerToCenter(ImpactLocationPointType.Marker2, llMarker2);
            };
        }

        void AddEditPoint2Click()
        {
            imgEditPoint2.Click += (sender, e) =>
            {
                MoveReferenceMarkerToCenter(ImpactLocationPointType.Marker2, llMarker2);
            };
        }

        void AddUnitsClick()
        {
            btnEditMeasurementDistance.Click += (sender, e) =>
            {
                var intent = new Intent(this, typeof(CustomImpactLocationUnitsActivity));
                intent.PutExtra("ValueKey", GroupAnalysisHelper.ReferenceDistanceValueKey);
                intent.PutExtra("UnitsKey", GroupAnalysisHelper.ReferenceDistanceUnitsKey);
                StartActivityForResult(intent, GroupAnalysisHelper.ReferenceDistanceRequestCode);
            };
        }

        void AddCenterClick()
        {
            imgAddTarget.Click += (sender, e) =>
            {
                MoveReferenceMarkerToCenter(ImpactLocationPointType.Center, llCenterMarker);
            };
        }

        void AddEditCenterClick()
        {
            imgEditTarget.Click += (sender, e) =>
            {
                MoveReferenceMarkerToCenter(ImpactLocationPointType.Center, llCenterMarker);
            };
        }

        void AddEditMarkerClick()
        {
            imgAddHit.Click += (sender, e) =>
            {
                ShowImpactCenterMarker();
            };
        }

        public void AddColorClick()
        {
            imgTargetColor.Click += (sender, e) =>
            {
                ShowColorPicker(0);
            };
            imgHitColor.Click += (sender, e) =>
            {
                ShowColorPicker(1);
            };
        }

        void ShowColorPicker(int id)
        {
            View view = LayoutInflater.Inflate(Resource.Layout.GroupAnalysisColorSelectionLayout, null);
            (view as ViewGroup).SetViewFont();
            var btnGreen = view.FindViewById<LinearLayout>(Resource.Id.btnGreen);
            var btnRed = view.FindViewById<LinearLayout>(Resource.Id.btnRed);
            var btnBlue = view.FindViewById<LinearLayout>(Resource.Id.btnBlue);
            var btnOrange = view.FindViewById<LinearLayout>(Resource.Id.btnOrange);
            var btnYellow = view.FindViewById<LinearLayout>(Resource.Id.btnYellow);
            var btnPurple = view.FindViewById<LinearLayout>(Resource.Id.btnPurple);
            var btnPink = view.FindViewById<LinearLayout>(Resource.Id.btnPink);
            var btnBlack = view.FindViewById<LinearLayout>(Resource.Id.btnBlack);
            var lblCancel = view.FindViewById<Button>(Resource.Id.lblCancel);

            var dialogBuilder = new global::Android.App.AlertDialog.Builder(this);
            dialogBuilder.SetView(view);

            var dialog = dialogBuilder.Create();

            btnGreen.BackgroundTintList = new ColorStateList(
                new[] {
                    new[] { global::Android.Resource.Attribute.StateEnabled }
                }, new[] { global::Android.Graphics.Color.Green.ToArgb() });
            btnGreen.Click += (sender, e) =>
            {
                OnColorSelected(id, global::Android.Graphics.Color.Green);
                dialog.Dismiss();
            };

            btnRed.BackgroundTintList = new ColorStateList(
                new[] {
                    new[] { global::Android.Resource.Attribute.StateEnabled }
                }, new[] { global::Android.Graphics.Color.Red.ToArgb() });
            btnRed.Click += (sender, e) =>
            {
                OnColorSelected(id, global::Android.Graphics.Color.Red);
                dialog.Dismiss();
            };

            btnBlue.BackgroundTintList = new ColorStateList(
                new[] {
                    new[] { global::Android.Resource.Attribute.StateEnabled }
                }, new[] { global::Android.Graphics.Color.Blue.ToArgb() });
            btnBlue.Click += (sender, e) =>
            {
                OnColorSelected(id, global::Android.Graphics.Color.Blue);
                dialog.Dismiss();
            }; ;

            btnOrange.BackgroundTintList = new ColorStateList(
                new[] {
                    new[] { global::Android.Resource.Attribute.StateEnabled }
                }, new[] { global::Android.Graphics.Color.Orange.ToArgb() });
            btnOrange.Click += (sender, e) =>
            {
                OnColorSelected(id, global::Android.Graphics.Color.Orange);
                dialog.Dismiss();
            }; ;

            btnYellow.BackgroundTintList = new ColorStateList(
                new[] {
                    new[] { global::Android.Resource.Attribute.StateEnabled }
                }, new[] { global::Android.Graphics.Color.Yellow.ToArgb() });
            btnYellow.Click += (sender, e) =>
            {
                OnColorSelected(id, global::Android.Graphics.Color.Yellow);
                dialog.Dismiss();
            };

            btnPurple.BackgroundTintList = new ColorStateList(
                new[] {
                    new[] { global::Android.Resource.Attribute.StateEnabled }
                }, new[] { global::Android.Graphics.Color.Purple.ToArgb() });
            btnPurple.Click += (sender, e) =>
            {
                OnColorSelected(id, global::Android.Graphics.Color.Purple);
                dialog.Dismiss();
            };

            btnPink.BackgroundTintList = new ColorStateList(
                new[] {
                    new[] { global::Android.Resource.Attribute.StateEnabled }
                }, new[] { global::Android.Graphics.Color.Pink.ToArgb() });
            btnPink.Click += (sender, e) =>
            {
                OnColorSelected(id, global::Android.Graphics.Color.Pink);
                dialog.Dismiss();
            }; ;

            btnBlack.BackgroundTintList = new ColorStateList(
                new[] {
                    new[] { global::Android.Resource.Attribute.StateEnabled }
                }, new[] { global::Android.Graphics.Color.Black.ToArgb() });
            btnBlack.Click += (sender, e) =>
            {
                OnColorSelected(id, global::Android.Graphics.Color.Black);
                dialog.Dismiss();
            };

            lblCancel.Click += (sender, e) =>
            {
                dialog.Dismiss();
            };

            dialog.Show();
        }

        void AddOverlayTouchEvents()
        {
            GestureDetector detector = new GestureDetector(this);

            llOverlay.Touch += (sender, e) =>
            {
                switch (e.Event.Action)
                {
                    case MotionEventActions.Down:
                    case MotionEventActions.Up:
                        break;
                    case MotionEventActions.Move:
                        {
                            float newX = e.Event.GetX();
                            float newY = e.Event.GetY();

                            if (e.Event.HistorySize > 0)
                            {
                                float oldX = e.Event.GetHistoricalX(0);
                                float oldY = e.Event.GetHistoricalY(0);

                                float currX = llOverlay.GetX();
                                float currY = llOverlay.GetY();
                                currX += (newX - oldX);
                                currY += (newY - oldY);
                                llOverlay.SetX(currX);
                                llOverlay.SetY(currY);
                                var center = new PointF(currX + (llOverlay.Width * 0.5f), currY + (llOverlay.Height * 0.5f));
                                var desiredLocation = ClampFrame(center);
                                if (currX != desiredLocation.X)
                                {
                                    llOverlay.SetX(desiredLocation.X);
                                }
                                if (currY != desiredLocation.Y)
                                {
                                    llOverlay.SetY(desiredLocation.Y);
                                }
                            }
                            break;
                        }
                }
            };
        }

        PointF ClampFrame(PointF newPoint)
        {
            var labelView = llOverlay;
            var rangeView = rlContent;
            int m1H = -btnBack.Height;

            PointF clampedFrame = new PointF(
                (float)Math.Max((rangeView.GetX() + labelView.Width * 0.5), Math.Min((float)newPoint.X, rangeView.GetX() + rangeView.Width - labelView.Width * 0.5)),
                (float)Math.Max((rangeView.GetY() + m1H + labelView.Height * 0.5), Math.Min((float)newPoint.Y, rangeView.GetY() + m1H + rangeView.Height - labelView.Height * 0.5))
            );

            return new PointF((float)(clampedFrame.X - labelView.Width * 0.5), (float)(clampedFrame.Y - labelView.Height * 0.5));
        }

        public void AddShowHideOverlayClick()
        {
            btnShowHideOverlay.Click += (sender, e) =>
            {
                if (llGroupData.Visibility == ViewStates.Gone)
                {
                    llGroupData.Visibility = ViewStates.Visible;
                    btnShowHideOverlay.Rotation = 0;
                }
                else
                {
                    llGroupData.Visibility = ViewStates.Gone;
                    btnShowHideOverlay.Rotation = 180;
                }
            };
        }

        public void AddTitleClick()
        {
            llGroupTitle.Click += (sender, e) =>
            {
                txtGroupTitle.RequestFocus();
            };
        }

        void AddAddClick()
        {
            btnAdd.Visibility = ViewStates.Gone;
            btnAdd.Click += (sender, e) =>
            {
                var args = new ViewTapEventArgs(imgImage, imgImage.Width / 2, imgImage.Height / 2);
                ImageTapEvent(args);
            };
        }

        void AddDoneAddingClick()
        {
            btnDoneAdding.Visibility = ViewStates.Gone;
            btnDoneAdding.Click += (sender, e) =>
            {
                enablePhotoClick = false;
                var marker = impactMarkers.FirstOrDefault(m => m.IsPlacing);
                impactMarkers.Remove(marker);
                marker?.Remove();
                btnAdd.Visibility = ViewStates.Gone;
                btnDoneAdding.Visibility = ViewStates.Gone;
                imgLine.Visibility = ViewStates.Visible;
                llOverlay.Visibility = ViewStates.Visible;
                SetShareVisibility();
                ResetZoomAndPan();
                ActivateButtonsAfterAddMode();
            };
        }

        void AddResetClick()
        {
            btnResetView.Click += (sender, e) =>
            {
                ResetZoomAndPan();
            };
        }

        void AddInfoClick()
        {
            btnGAInfo.Click += (sender, e) =>
            {
                GroupAnalysisHelpFragment fragment = new GroupAnalysisHelpFragment();
                fragment.Arguments = new Bundle();

                FragmentManager
                    .BeginTransaction()
                    .Add(Resource.Id.flContent, fragment, "Help")
                    .Commit();
            };
        }

        async Task GetPhotoAsync()
        {
            try
            {
                new global::Android.App.AlertDialog.Builder(this)
                    .SetCancelable(true)
                    .SetTitle("Choose photo method.")
                    .SetNeutralButton("Take Photo",
                    async (sender, e) =>
                    {
                        var granted = await RequestPhotoPermissionAsync();

                        if (!granted)
                        {
                            return;
                        }

                        Intent intent = new Intent(this, typeof(ImpactLocationCameraActivity));
                        StartActivityForResult(intent, GroupAnalysisHelper.CameraRequestCode);
                    })
                    .SetPositiveButton("Pick Photo",
                    async (sender, e) =>
                    {
                        Intent intent = new Intent();
                        intent.SetType("image/*");
                        intent.PutExtra(Intent.ExtraAllowMultiple, false);
                        intent.SetAction(Intent.ActionGetContent);
                        StartActivityForResult(Intent.CreateChooser(intent, "Select Picture"), GroupAnalysisHelper.PickPhotoRequestCode);
                    })
                    .Show();
            }
            catch (Exception)
            {

            }
        }

        void InitializeAfterGettingPhoto(string result)
        {
            if (!string.IsNullOrEmpty(result))
            {
                RunOnUiThread(() =>
                {
                    var file = new Java.IO.File(result);
                    imgImage.Zoomable = true;
                    imgImage.MaximumScale = 10f;
                    imgImage.SetAllowParentInterceptOnEdge(false);
                    ImageService.Instance.LoadFile(file.AbsolutePath).Into(imgImage);
                    imgImage.LayoutParameters.Height = llContainer.Width;
                    imgImage.LayoutParameters.Width = llContainer.Width;
                    rlContent.LayoutParameters.Height = llContainer.Width;
                    rlContent.Visibility = ViewStates.Visible;
                    rlTakePhoto.Visibility = ViewStates.Gone;
                    llWarning.Visibility = ViewStates.Gone;
                    llPoints.Visibility = ViewStates.Visible;
                    imgAddHit.Enabled = false;
                    imgAddHit.ImageAlpha = 100;
                    firstLoad = true;
                });

                ShowFirstTimeModalIfNecessary();
            }
        }

        async Task<bool> RequestPhotoPermissionAsync()
        {
            var status = await Permissions.CheckStatusAsync<Permissions.Camera>();

            if (status == PermissionStatus.Granted)
            {
                return true;
            }
            else
            {
                //Ask the permission
                var requestStatus = await Permissions.RequestAsync<Permissions.Camera>();
                if (requestStatus == PermissionStatus.Granted)
                    return true;
            }
            return false;
        }

        async Task<bool> RequestStoragePermissionAsync()
        {
            var status = await Permissions.CheckStatusAsync<Permissions.StorageRead>();
            if (status == PermissionStatus.Granted)
            {
                return true;
            }
            else
            {
                var status2 = await Permissions.CheckStatusAsync<Permissions.StorageRead>();
                if (status2 == PermissionStatus.Granted)
                    return true;
            }

            return false;
        }

        void MoveReferenceMarkerToCenter(ImpactLocationPointType pointType, LinearLayout view)
        {
            btnAdd.Visibility = ViewStates.Visible;
            type = pointType;
            enablePhotoClick = true;
            referenceMarkers.FirstOrDefault(m => m.Type == type).IsPlaced = false;

            view.Visibility = ViewStates.Visible;
            view.Measure(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            view.Post(() =>
            {
                var imgImageX = imgImage.Width / 2;
                var imgImageY = imgImage.Height / 2;
                view.SetX(imgImageX - (view.Width / 2));
                view.SetY(imgImageY - (view.Height / 2));
                enablePhotoClick = true;
            });

            llOverlay.Visibility = ViewStates.Invisible;
            btnShare.Visibility = ViewStates.Gone;
            btnDone.Visibility = ViewStates.Gone;

            DeactivateButtonsInAddMode();
        }

        void AddReferenceMarker(float x, float y, ImpactLocationPointType type)
        {
            var referenceMarker = referenceMarkers.FirstOrDefault(m => m.Type == type);
            var point = new PointF(x, y);
            referenceMarker.View.Visibility = ViewStates.Visible;
            SetCenterXY(referenceMarker.View, point.X, point.Y);
            referenceMarker.Matrix = new Matrix();
            imgImage.GetDisplayMatrix(referenceMarker.Matrix);
            referenceMarker.Point = point;
            referenceMarker.IsPlaced = true;
            UpdatePointsVisibility();
            UpdatePixelPerUnit();
            btnAdd.Visibility = ViewStates.Gone;
            llOverlay.Visibility = ViewStates.Visible;
            SetShareVisibility();
        }

        void UpdatePixelPerUnit()
        {
            var markerPointA = referenceMarkers.FirstOrDefault(m => m.Type == ImpactLocationPointType.Marker1);
            var markerPointB = referenceMarkers.FirstOrDefault(m => m.Type == ImpactLocationPointType.Marker2);

            if (markerPointA.IsPlaced && markerPointB.IsPlaced)
            {
                var matrix = new Matrix();
                imgImage.GetDisplayMatrix(matrix);
                var values = new float[9];
                matrix.GetValues(values);
                var scale = values[0] / originalScale;

                var xDiff = markerPointB.View.GetX() - markerPointA.View.GetX();
                var yDiff = markerPointB.View.GetY() - markerPointA.View.GetY();

                pixelsPerUnit = Math.Sqrt(xDiff * xDiff + yDiff * yDiff);

                impactMarkers.ForEach(i =>
                {
                    i.PixelsPerUnit = pixelsPerUnit;
                });

                xDiff = (markerPointB.View.GetX() - markerPointA.View.GetX()) / scale;
                yDiff = (markerPointB.View.GetY() - markerPointA.View.GetY()) / scale;

                scaledPixelsPerUnit = Math.Sqrt(xDiff * xDiff + yDiff * yDiff);
            }
        }

        void UpdatePointsVisibility()
        {
            var markerPointV = referenceMarkers.FirstOrDefault(m => m.Type == ImpactLocationPointType.Marker1);
            var markerPointH = referenceMarkers.FirstOrDefault(m => m.Type == ImpactLocationPointType.Marker2);
            var markerPointCenter = referenceMarkers.FirstOrDefault(m => m.Type == ImpactLocationPointType.Center);

            if (markerPointV.View.Visibility == ViewStates.Visible)
            {
                imgAddPoint1.Visibility = ViewStates.Gone;
                imgEditPoint1.Visibility = ViewStates.Visible;
            }

            if (markerPointH.View.Visibility == ViewStates.Visible)
            {
                imgAddPoint2.Visibility = ViewStates.Gone;
                imgEditPoint2.Visibility = ViewStates.Visible;
            }

            if (markerPointCenter.View.Visibility == ViewStates.Visible)
            {
                imgAddTarget.Visibility = ViewStates.Gone;
                imgEditTarget.Visibility = ViewStates.Visible;
            }

            if (markerPointV.IsPlaced && markerPointH.IsPlaced && markerPointCenter.IsPlaced)
            {
                imgAddHit.Enabled = true;
                imgAddHit.ImageAlpha = 255;
            }
            else
            {
                imgAddHit.Enabled = false;
                imgAddHit.ImageAlpha = 100;
            }
        }

        void AddImpactMarker(float x, float y)
        {

            var centerMarker = referenceMarkers.FirstOrDefault(m => m.Type == ImpactLocationPointType.Center);
            var impactMarker = impactMarkers.FirstOrDefault(m => m.IsPlacing);

            if (impactMarker == null)
            {
                impactMarker = new ImpactMarker(this);
                impactMarkers.Add(impactMarker);
            }

            impactMarker.PixelsPerUnit = pixelsPerUnit;

            impactMarker.SetCenterMarker(centerMarker.View);
            impactMarker.Matrix = new Matrix();
            imgImage.GetDisplayMatrix(impactMarker.Matrix);
            float[] values = new float[9];
            impactMarker.Matrix.GetValues(values);
            var scale = values[0] / originalScale;
            var markerDiameter = GetMarkerDiameter(scaledPixelsPerUnit, scale);

            if (markerDiameter <= 0)
                return;

            impactMarker.View.LayoutParameters.Height = (int)markerDiameter;
            impactMarker.View.LayoutParameters.Width = (int)markerDiameter;
            var distanceAndIndex = impactMarker.SetLocation((float)(x - markerDiameter / 2), (float)(y - markerDiameter / 2)) * impactLocationUnit.NumUnits;
            impactMarker.SetIsPlaced(impactMarkers.Count());

            TextView txtID = AddRow(impactMarkers.Count(), distanceAndIndex, impactMarker.GetWindage() * impactLocationUnit.NumUnits,
                impactMarker.GetElevation() * impactLocationUnit.NumUnits, impactMarker);

            impactMarker.DistanceFromAim = (decimal)distanceAndIndex;
            impactMarker.TxtId = txtID;

            var index = 1;

            foreach (var marker in impactMarkers)
            {
                marker.Number = index;
                marker.TxtId.Text = index.ToString();
                index++;
            }

            UpdateOverlay();

            btnAdd.Visibility = ViewStates.Gone;
            btnDoneAdding.Visibility = ViewStates.Gone;
            imgLine.Visibility = ViewStates.Visible;
            btnShare.Visibility = ViewStates.Gone;
            btnDone.Visibility = ViewStates.Gone;
            llOverlay.BringToFront();
            llGroupTitle.BringToFront();

            if (impactMarkers != null && impactMarkers.Count > 0)
            {
                imgDiameterEditIcon.Visibility = ViewStates.Gone;
                imgFavoriteEditView.Visibility = ViewStates.Gone;
                imgDistanceEdit.Visibility = ViewStates.Invisible;
                btnEditMeasurementDistance.Visibility = ViewStates.Invisible;
                imgEditPoint1.Enabled = false;
                imgEditPoint1.ImageAlpha = 100;
                imgEditPoint2.Enabled = false;
                imgEditPoint2.ImageAlpha = 100;
                imgAddTarget.Enabled = false;
                imgAddTarget.ImageAlpha = 100;
                imgEditTarget.Enabled = false;
                imgEditTarget.ImageAlpha = 100;
            }
        }

        void SetShareVisibility()
        {
            var markers = impactMarkers.Where(i => i.IsPlaced).ToList();
            if (markers.Any())
            {
                btnShare.Visibility = ViewStates.Visible;
                btnDone.Visibility = ViewStates.Visible;
            }
            else
            {
                btnShare.Visibility = ViewStates.Gone;
                btnDone.Visibility = ViewStates.Gone;
            }
            if (!string.IsNullOrEmpty(groupAnalysisId))
            {
                btnShare.Visibility = ViewStates.Visible;
                btnDone.Visibility = ViewStates.Visible;
            }
        }

        void DeactivateButtonsInAddMode()
        {
            imgFavoriteEditView.Visibility = ViewStates.Invisible;
            imgDiameterEditIcon.Visibility = ViewStates.Invisible;
            imgDistanceEdit.Visibility = ViewStates.Invisible;
            btnEditMeasurementDistance.Visibility = ViewStates.Invisible;
            imgEditPoint1.Enabled = false;
            imgEditPoint1.ImageAlpha = 100;
            imgEditPoint2.Enabled = false;
            imgEditPoint2.ImageAlpha = 100;
            imgAddTarget.Enabled = false;
            imgAddTarget.ImageAlpha = 100;
            imgEditTarget.Enabled = false;
            imgEditTarget.ImageAlpha = 100;
            imgHitColor.Enabled = false;
            imgHitColor.ImageAlpha = 100;
            imgTargetColor.Enabled = false;
            imgTargetColor.ImageAlpha = 100;
            imgAddHit.Enabled = false;
            imgAddHit.ImageAlpha = 100;
        }

        void ActivateButtonsAfterAddMode()
        {
            var markersPlaced = impactMarkers.Any(i => i.IsPlaced);

            if (!markersPlaced)
            {
                imgFavoriteEditView.Visibility = ViewStates.Visible;
                imgDiameterEditIcon.Visibility = ViewStates.Visible;
                imgDistanceEdit.Visibility = ViewStates.Visible;
                btnEditMeasurementDistance.Visibility = ViewStates.Visible;
                imgEditPoint1.Enabled = true;
                imgEditPoint1.ImageAlpha = 255;
                imgEditPoint2.Enabled = true;
                imgEditPoint2.ImageAlpha = 255;
                imgAddTarget.Enabled = true;
                imgAddTarget.ImageAlpha = 255;
                imgEditTarget.Enabled = true;
                imgEditTarget.ImageAlpha = 255;
            }

            imgHitColor.Enabled = true;
            imgHitColor.ImageAlpha = 255;
            imgTargetColor.Enabled = true;
            imgTargetColor.ImageAlpha = 255;

            UpdatePointsVisibility();
        }

        double GetMarkerDiameter(double pixelsPerManyUnit, float scale)
        {
            var diameter = boreDiameter;

            if (diameterUnit == LengthUnit.Millimeter)
            {
                diameter = boreDiameter / 25.4f;
            }

            var singlePPU = impactLocationUnit.PixelsPerSingleUnit(pixelsPerManyUnit);
            var conversionFactor = impactLocationUnit.GetConversionFactor();

            return singlePPU * diameter * conversionFactor * scale;
        }

        void ShowImpactCenterMarker()
        {
            enablePhotoClick = true;
            type = ImpactLocationPointType.Impact;
            var centerMarker = referenceMarkers.FirstOrDefault(m => m.Type == ImpactLocationPointType.Center);
            var impactMarker = impactMarkers.FirstOrDefault(m => m.IsPlacing);

            if (impactMarker == null)
            {
                impactMarker = new ImpactMarker(this);
                impactMarkers.Add(impactMarker);
            }

            impactMarker.PixelsPerUnit = pixelsPerUnit;

            impactMarker.SetCenterMarker(centerMarker.View);
            impactMarker.Matrix = new Matrix();
            imgImage.GetDisplayMatrix(impactMarker.Matrix);
            var values = new float[9];
            impactMarker.Matrix.GetValues(values);
            impactMarker.IsPlacing = true;

            var scale = values[0] / originalScale;
            var markerDiameter = GetMarkerDiameter(scaledPixelsPerUnit, scale);

            var locX = imgImage.Width / 2f;
            var locY = imgImage.Height / 2f;

            locX -= (float)markerDiameter / 2f;
            locY -= (float)markerDiameter / 2f;

            impactMarker.SetLocation(locX, locY);

            impactMarker.View.LayoutParameters.Height = (int)markerDiameter;
            impactMarker.View.LayoutParameters.Width = (int)markerDiameter;

            btnAdd.Visibility = ViewStates.Visible;
            btnDoneAdding.Visibility = ViewStates.Visible;
            imgLine.Visibility = ViewStates.Invisible;
            llOverlay.Visibility = ViewStates.Invisible;
            btnShare.Visibility = ViewStates.Invisible;
            btnDone.Visibility = ViewStates.Invisible;

            DeactivateButtonsInAddMode();
        }

        double GetHeight()
        {
            var max = 0d;
            var validMarkers = impactMarkers.Where(i => i.IsPlaced).ToList();

            for (var i = 0; i < validMarkers.Count(); i++)
            {
                for (var j = 0; j < validMarkers.Count(); j++)
                {
                    var current = validMarkers[i];
                    var second = validMarkers[j];
                    var currentY = current.GetLocation().Item2;
                    var secondY = second.GetLocation().Item2;
                    var diffY = secondY - currentY;

                    if (diffY > max)
                        max = diffY;
                }
            }

            if (pixelsPerUnit == 0)
                return 0;

            return max / (pixelsPerUnit / impactLocationUnit.NumUnits);
        }

        double GetRadius()
        {
            var validMarkers = impactMarkers.Where(i => i.IsPlaced).ToList();

            var centerX = validMarkers.Any() ? validMarkers.Average(m => m.GetWindage()) : 0;
            var centerY = validMarkers.Any() ? validMarkers.Average(m => m.GetElevation()) : 0;

            var distances = new List<double>();

            if (validMarkers.Any())
            {
                for (int i = 0; i < validMarkers.Count; i++)
                {
                    var marker = validMarkers[i];
                    var x = marker.GetWindage();
                    var y = marker.GetElevation();

                    var dX = x - centerX;
                    var dY = y - centerY;
                    var distance = Math.Sqrt(dX * dX + dY * dY);
                    distances.Add(distance);
                }
            }

            if (pixelsPerUnit == 0 || !distances.Any())
                return 0;

            var avgRadius = distances.Average();

            return avgRadius * impactLocationUnit.NumUnits;
        }

        double GetWidth()
        {
            var max = 0d;
            var validMarkers = impactMarkers.Where(i => i.IsPlaced).ToList();

            for (var i = 0; i < validMarkers.Count; i++)
            {
                for (var j = 0; j < validMarkers.Count; j++)
                {
                    var current = validMarkers[i];
                    var second = validMarkers[j];
                    var currentX = current.GetLocation().Item1;
                    var secondX = second.GetLocation().Item1;
                    var diffX = secondX - currentX;

                    if (diffX > max)
                        max = diffX;
                }
            }

            if (pixelsPerUnit == 0)
                return 0;

            return max / (pixelsPerUnit / impactLocationUnit.NumUnits);
        }

        double GetGroup()
        {
            var max = 0d;
            var validMarkers = impactMarkers.Where(i => i.IsPlaced).ToList();

            for (var i = 0; i < validMarkers.Count; i++)
            {
                for (var j = 0; j < validMarkers.Count; j++)
                {
                    var current = validMarkers[i];
                    var second = validMarkers[j];
                    var currentX = current.GetLocation().Item1;
                    var currentY = current.GetLocation().Item2;
                    var secondX = second.GetLocation().Item1;
                    var secondY = second.GetLocation().Item2;
                    var diffX = secondX - currentX;
                    var diffY = secondY - currentY;

                    var distance = Math.Sqrt(diffX * diffX + diffY * diffY);

                    if (distance > max)
                    {
                        max = distance;
                        startPoint = current;
                        endPoint = second;
                        DrawLine();
                    }
                }
            }

            if (pixelsPerUnit == 0)
                return 0;

            return max / (pixelsPerUnit / impactLocationUnit.NumUnits);
        }

        double GetMOA(double groupSize)
        {
            var distance = distanceValue;

            if (distanceUnit == LengthUnit.Yard && impactLocationUnit.Unit == LengthUnit.Centimeter)
            {
                distance /= 1.09361;
            }
            else if (distanceUnit == LengthUnit.Meter && impactLocationUnit.Unit == LengthUnit.Inch)
            {
                distance *= 1.09361;
            }

            var moa = impactLocationUnit.Unit == LengthUnit.Inch ?
            distance * 1.047 : distance * 2.9;

            return groupSize / (moa / 100);
        }

        void SetPadding()
        {
            Matrix matrix = new Matrix();
            imgImage.GetDisplayMatrix(matrix);
            float[] values = new float[9];
            matrix.GetValues(values);

            var scale = values[0] / originalScale;

            var distanceX = (float)imgImage.Width / 2;
            var distanceY = (float)imgImage.Height / 2;

            var dX = (int)Math.Ceiling(scale * distanceX);
            var dY = (int)Math.Ceiling(scale * distanceY);

            imgImage.SetPadding(dX, dY, dX, dY);

            if (firstLoad)
            {
                firstLoad = false;
                firstPaddingDistanceX = dX;
                firstPaddingDistanceY = dY;

                matrix.Reset();
                matrix.PostTranslate(-firstPaddingDistanceX, -firstPaddingDistanceY);
                imgImage.SetDisplayMatrix(matrix);
            }
        }

        void ResetZoomAndPan()
        {
            RunOnUiThread(() =>
            {
                var matrix = new Matrix();
                imgImage.GetDisplayMatrix(matrix);
                matrix.Reset();
                imgImage.SetDisplayMatrix(matrix);

                matrix.PostTranslate(-firstPaddingDistanceX, -firstPaddingDistanceY);
                imgImage.SetDisplayMatrix(matrix);
                imgImage.Post(() => DrawLine());
            });
        }

        void DrawLine()
        {
            if (startPoint == null || endPoint == null)
                return;

            if (impactMarkers.Count <= 1)
            {
                imgLine.SetImageBitmap(null);
                return;
            }

            var markerPointA = GetCenterXY(startPoint.View);
            var markerPointB = GetCenterXY(endPoint.View);

            // convert to bitmap
            var bitmap = Bitmap.CreateBitmap(imgImage.Width, imgImage.Height, Bitmap.Config.Argb8888);
            var canvas = new Canvas(bitmap);
            var paint = new Paint();
            paint.Color = global::Android.Graphics.Color.White;
            paint.StrokeWidth = 2;
            paint.SetPathEffect(new DashPathEffect(new[] { 4f, 2f, 4f, 2f }, 0));

            canvas.DrawLine(markerPointA.X, markerPointA.Y, markerPointB.X, markerPointB.Y, paint);

            imgLine.SetImageBitmap(bitmap);
        }

        void MoveAndScalePoints()
        {
            Matrix matrix = new Matrix();
            imgImage.GetDisplayMatrix(matrix);
            float[] values = new float[9];
            matrix.GetValues(values);

            // Refence Markers
            foreach (var marker in referenceMarkers)
            {
                if (marker.IsPlaced)
                {
                    var newOldMatrix = GetDifferenceMatrix(marker.Matrix, matrix);
                    float[] getPoint = { marker.Point.X, marker.Point.Y };
                    newOldMatrix.MapPoints(getPoint);
                    SetCenterXY(marker.View, getPoint[0], getPoint[1]);
                }
            }

            // Impact Markers
            foreach (var marker in impactMarkers)
            {
                var scale = values[0] / originalScale;
                var markerDiameter = GetMarkerDiameter(scaledPixelsPerUnit, scale);
                RelativeLayout.LayoutParams param = (RelativeLayout.LayoutParams)marker.View.LayoutParameters;
                param.Height = (int)markerDiameter;
                param.Width = (int)markerDiameter;
                marker.View.LayoutParameters = param;

                if (marker.IsPlaced)
                {
                    var newOldMatrix = GetDifferenceMatrix(marker.Matrix, matrix);
                    float[] getPoint = { marker.Point.X, marker.Point.Y };
                    newOldMatrix.MapPoints(getPoint);
                    marker.View.SetX(getPoint[0]);
                    marker.View.SetY(getPoint[1]);
                }

                if (marker.IsPlacing)
                {
                    var locX = imgImage.Width / 2f;
                    var locY = imgImage.Height / 2f;
                    locX -= (float)markerDiameter / 2f;
                    locY -= (float)markerDiameter / 2f;

                    marker.SetLocation(locX, locY);
                }
            }

            DrawLine();
        }

        public static Matrix GetDifferenceMatrix(Matrix oldMatrix, Matrix newMatrix)
        {
            Matrix inverse = new Matrix();
            newMatrix.Invert(inverse);
            inverse.PostConcat(oldMatrix);
            inverse.Invert(inverse);
            return inverse;
        }

        void SetCenterXY(View view, float x, float y)
        {
            view.SetX(x - (view.Width / 2));
            view.SetY(y - (view.Height / 2));
        }

        PointF GetCenterXY(View view)
        {
            return new PointF() { X = view.GetX() + (view.Width / 2), Y = view.GetY() + (view.Height / 2) };
        }

        public void OnColorSelected(int dialogId, global::Android.Graphics.Color color)
        {
            PorterDuff.Mode mode = PorterDuff.Mode.SrcIn;
            if (dialogId == 0)
            {
                if (mode != null)
                {
                    imgCenter.SetColorFilter(new PorterDuffColorFilter(color, mode));
                }
            }
            else if (dialogId == 1)
            {
                if (mode != null)
                {
                    impactMarkers.ForEach(i =>
                    {
                        i.imgImpact?.SetColorFilter(new PorterDuffColorFilter(color, mode));
                    });
                }
            }
        }

        public void OnDialogDismissed(int dialogId)
        {

        }

        public void ResetIndexes()
        {
            var markers = impactMarkers.Where(i => i.IsPlaced).OrderBy(i => i.Number).ToList();
            for (int i = 0; i < markers.Count; i++)
            {
                var marker = markers.ElementAt(i);
                marker.Number = i + 1;
                if (marker.TxtId != null)
                    marker.TxtId.Text = (i + 1).ToString();
                marker.SetNumberLabel(i + 1);
            }
        }

        protected override async void OnActivityResult(int requestCode, Result resultCode, Intent intent)
        {
            base.OnActivityResult(requestCode, resultCode, intent);
            if (resultCode == Result.Ok && requestCode == 1)
            {
                FavoriteId = intent?.GetStringExtra("Id");

                if (!string.IsNullOrEmpty(FavoriteId))
                {
                    var favorite = await Favorites.LookupAsync(FavoriteId);
                    lblFavoriteName.Text = favorite.Title;
                    diameterUnit = favorite.InputUnits == (int)Melvalio.Shared.UnitOfMeasure.Millimeter ? LengthUnit.Millimeter : LengthUnit.Inch;
                    boreDiameter = (float)favorite.BoreDiameter;
                    Microsoft.Maui.Storage.Preferences.Set(GroupAnalysisHelper.DiameterUnitsKey, (int)diameterUnit);
                    Microsoft.Maui.Storage.Preferences.Set(GroupAnalysisHelper.DiameterValueKey, boreDiameter);
                    SetBoreDiameterText();
                    UpdatePixelPerUnit();
                    MoveAndScalePoints();
                    UpdateOverlay();
                    imgDiameterEditIcon.Visibility = ViewStates.Gone;
                }
                else
                {
                    FavoriteId = null;
                    lblFavoriteName.Text = "Select Favorite (Optional)";
                    imgDiameterEditIcon.Visibility = ViewStates.Visible;
                }
            }

            if (requestCode == GroupAnalysisHelper.ReferenceDistanceRequestCode)
            {
                GetData();
                SetUnitsLabel();
                UpdatePixelPerUnit();
                MoveAndScalePoints();
                UpdateOverlay(0);
            }

            if (resultCode == Result.Ok && requestCode == GroupAnalysisHelper.DiameterRequestCode)
            {
                var selected = intent.GetStringExtra("Option");
                var type = intent.GetBooleanExtra("HasUnits", false) ?
                    UnitOfMeasure.Inch + intent.GetIntExtra("Units", 0) : UnitOfMeasure.Inch;

                boreDiameter = BoreDiameter.ToDiameter(diameters, selected, (UnitOfMeasure)type);
                Microsoft.Maui.Storage.Preferences.Set(GroupAnalysisHelper.DiameterUnitsKey, type == UnitOfMeasure.Inch ? (int)LengthUnit.Inch : (int)LengthUnit.Millimeter);
                Microsoft.Maui.Storage.Preferences.Set(GroupAnalysisHelper.DiameterValueKey, (float)boreDiameter);

                GetData();
                UpdatePixelPerUnit();
                MoveAndScalePoints();
                UpdateOverlay(0);
            }

            if (requestCode == GroupAnalysisHelper.DistanceRequestCode)
            {
                GetData();
            }

            if (requestCode == GroupAnalysisHelper.CameraRequestCode || requestCode == GroupAnalysisHelper.RotateRequestCode)
            {
                var byteArray = intent?.GetByteArrayExtra("Image");

                if (byteArray == null)
                {
                    return;
                }


                var path = SaveAndGetPath(byteArray);
                if (!string.IsNullOrEmpty(path))
                {
                    try
                    {
                        var filePath = await ImageCropper.Current.Crop(new CropSettings
                        {
                            AspectRatioX = 1,
                            AspectRatioY = 1,
                            CropShape = CropSettings.CropShapeType.Rectangle,
                            PageTitle = "Crop",
                        }, path);
                        if (!string.IsNullOrEmpty(filePath))
                        {
                            InitializeAfterGettingPhoto(filePath);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            if (requestCode == GroupAnalysisHelper.PickPhotoRequestCode)
            {
                if (intent?.Data != null)
                {
                    var uri = intent.Data;
                    var stream = ContentResolver.OpenInputStream(uri);
                    using (MemoryStream byteBuffer = new MemoryStream())
                    {
                        stream.CopyTo(byteBuffer);
                        stream.Close();
                        string fullPath = Path.Combine(GetExternalFilesDir(global::Android.OS.Environment.DirectoryPictures).AbsolutePath, Guid.NewGuid() + ".jpg");
                        File.WriteAllBytes(fullPath, byteBuffer.ToArray());

                        await DefaultRotate(fullPath, byteBuffer);

                        Intent rotateIntent = new Intent(this, typeof(ImpactLocationRotateActivity));
                        rotateIntent.PutExtra("FilePath", fullPath);
                        StartActivityForResult(rotateIntent, GroupAnalysisHelper.RotateRequestCode);
                    }
                }
            }
        }

        public async Task DefaultRotate(string file, MemoryStream s)
        {
            try
            {
                var javaFile = new Java.IO.File(file);
                var exif = new ExifInterface(file);
                var exifOrientation = exif.GetAttributeInt(ExifInterface.TagOrientation, (int)global::Android.Media.Orientation.Undefined);
                var rotate = 0;

                if (exifOrientation == (int)global::Android.Media.Orientation.Rotate90)
                {
                    rotate = 90;
                }
                else if (exifOrientation == (int)global::Android.Media.Orientation.Rotate180)
                {
                    rotate = 180;
                }
                else if (exifOrientation == (int)global::Android.Media.Orientation.Normal)
                {
                    rotate = 0;
                }
                else if (exifOrientation == (int)global::Android.Media.Orientation.Rotate270)
                {
                    rotate = 270;
                }

                Matrix matrix = new Matrix();
                matrix.PostRotate(rotate);

                s.Position = 0;
                var bmpFactoryOptions = new global::Android.Graphics.BitmapFactory.Options();
                bmpFactoryOptions.InJustDecodeBounds = true;
                Bitmap bm = await BitmapFactory.DecodeStreamAsync(s, new Rect(), bmpFactoryOptions);

                int heightRatio = (int)Math.Ceiling(bmpFactoryOptions.OutHeight / 4100f);
                int widthRatio = (int)Math.Ceiling(bmpFactoryOptions.OutWidth / 4100f);

                if (heightRatio > 1 || widthRatio > 1)
                {
                    if (heightRatio > widthRatio)
                    {
                        bmpFactoryOptions.InSampleSize = heightRatio;
                    }
                    else
                    {
                        bmpFactoryOptions.InSampleSize = widthRatio;
                    }
                }

                bmpFactoryOptions.InJustDecodeBounds = false;
                s.Position = 0;
                bm = await BitmapFactory.DecodeStreamAsync(s, new Rect(), bmpFactoryOptions);

                if (bmpFactoryOptions.OutWidth > 2000 || bmpFactoryOptions.OutHeight > 2000)
                {
                    matrix.PostScale(.75f, .75f);
                }

                Bitmap src = Bitmap.CreateBitmap(bm, 0, 0, bm.Width, bm.Height, matrix, true);
                StreamWriter stream = new StreamWriter(javaFile.Path);
                await src.CompressAsync(Bitmap.CompressFormat.Jpeg, 80, stream.BaseStream);
                stream.Close();
                src.Recycle();
                bm.Recycle();
            }
            catch (Exception)
            {
            }
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] global::Android.Content.PM.Permission[] grantResults)
        {
            Microsoft.Maui.ApplicationModel.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);

        }

        public string SaveAndGetPath(byte[] image)
        {
            var uri = MediaPickerActivity.GetOutputMediaFile(this, "Melvalio", $"{Guid.NewGuid()}.jpg", true, false);
            Touch(uri, image);
            return uri.Path;
        }

        private void Touch(global::Android.Net.Uri path, byte[] image)
        {
            try
            {
                if (path.Scheme == "file")
                {
                    var fs = File.Create(path.Path);
                    fs.Write(image, 0, image.Length);
                    fs.Close();
                    fs.Dispose();
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        #region Row Methods
        private TextView AddRow(int id, double distance, double windage, double elevation, ImpactMarker marker)
        {
            llResultsGrid.Visibility = ViewStates.Visible;

            var dataRow = base.FindViewById<LinearLayout>(Resource.Id.llData);
            var inflator = LayoutInflater.Inflate(Resource.Layout.GroupResultRow, null);
            distance = Math.Round(distance, 3);
            windage = Math.Round(windage, 3);
            elevation = Math.Round(elevation, 3);
            inflator.FindViewById<TextView>(Resource.Id.txtId).Text = id.ToString();
            inflator.FindViewById<TextView>(Resource.Id.txtDistance).Text = distance.ToString("N3");
            inflator.FindViewById<TextView>(Resource.Id.txtWindage).Text = windage.ToString("N3");
            inflator.FindViewById<TextView>(Resource.Id.txtElevation).Text = elevation.ToString("N3");

            inflator.FindViewById<ImageButton>(Resource.Id.btnImgDelete).Click += (sender, e) =>
            {
                new global::Android.App.AlertDialog.Builder(this)
                .SetCancelable(true)
                .SetTitle("Delete Impact #" + marker.Number.ToString() + "?")
                .SetNegativeButton("Cancel", async (s, e) =>
                {
                })
                .SetPositiveButton("Yes", async (s, e) =>
                {
                    var button = sender as ImageButton;
                    var row = button.Parent.Parent as ViewGroup;
                    row.RemoveView(button.Parent as View);
                    impactMarkers.Remove(marker);
                    (marker.View.Parent as ViewGroup).RemoveView(marker.View);
                    ResetIndexes();
                    GetData();
                    UpdateOverlay();

                    if (impactMarkers == null || impactMarkers.Count <= 0)
                    {
                        imgDiameterEditIcon.Visibility = ViewStates.Visible;
                        imgFavoriteEditView.Visibility = ViewStates.Visible;
                        ActivateButtonsAfterAddMode();
                    }
                })
                .Show();
            };

            if (id % 2 == 0)
                inflator.FindViewById<LinearLayout>(Resource.Id.llResultsContainer).SetBackgroundColor(global::Android.Graphics.Color.Rgb(242, 242, 242));

            dataRow.AddView(inflator);

            return inflator.FindViewById<TextView>(Resource.Id.txtId);
        }

        private TextView AddReadOnlyRow(int id, decimal distance, decimal windage, decimal elevation)
        {
            llResultsGrid.Visibility = ViewStates.Visible;

            var dataRow = base.FindViewById<LinearLayout>(Resource.Id.llData);
            var inflator = LayoutInflater.Inflate(Resource.Layout.GroupResultRow, null);
            distance = Math.Round(distance, 3);
            windage = Math.Round(windage, 3);
            elevation = Math.Round(elevation, 3);
            inflator.FindViewById<TextView>(Resource.Id.txtId).Text = id.ToString();
            inflator.FindViewById<TextView>(Resource.Id.txtDistance).Text = distance.ToString("N3");
            inflator.FindViewById<TextView>(Resource.Id.txtWindage).Text = windage.ToString("N3");
            inflator.FindViewById<TextView>(Resource.Id.txtElevation).Text = elevation.ToString("N3");

            inflator.FindViewById<ImageButton>(Resource.Id.btnImgDelete).Visibility = ViewStates.Gone;

            if (id % 2 == 0)
                inflator.FindViewById<LinearLayout>(Resource.Id.llResultsContainer).SetBackgroundColor(global::Android.Graphics.Color.Rgb(242, 242, 242));

            dataRow.AddView(inflator);

            return inflator.FindViewById<TextView>(Resource.Id.txtId);
        }
        #endregion

        #region GestureListener_Methods

        public bool OnDown(MotionEvent e)
        {
            return false;
        }

        public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
        {
            return false;
        }

        public void OnLongPress(MotionEvent e)
        { // Has to be here for IOnGestureListener
        }

        public bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
        {
            return false;
        }

        public void OnShowPress(MotionEvent e)
        { // Has to be here for IOnGestureListener
        }

        public bool OnSingleTapUp(MotionEvent e)
        {
            return false;
        }
        #endregion
    }
}
