/*
 * Lets the user pick an axial form factor from a list of candidates, each shown with its resulting
 * come-up in MOA, MRADs and inches. SetupViewBindings attaches an empty adapter, adds a header and
 * a footer, and then calls GetData. GetData copies the ballistic inputs from intent extras into a
 * Favorite and looks up the bullet by id on a background task. It passes both to
 * AxialFormFactorViewModel.GetAxialFormFactors and swaps the resulting rows into the adapter on
 * the UI thread. A tapped row goes back to the caller as the "Option" extra, formatted to two
 * decimals, with Result.Ok.
 */
using System;
using System.Collections.Generic;
using Android.App; 
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Melvalio.Android.ViewHolders;
using Melvalio.Shared.Models;
using System.Threading.Tasks;
using Melvalio.Shared;
using Android.Views.InputMethods;

namespace Melvalio.Android.Activities.AxialFormFactorSelection
{
    [Activity(Label = "AxialFormFactorSelectionActivity", WindowSoftInputMode = SoftInput.StateHidden, Theme = "@style/Theme.MyTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class AxialFormFactorSelectionActivity : BaseActivity
    {

        /// <summary>
        /// Starts with an empty list. GetData replaces its items once the view models are computed,
        /// and the click handler reads from that same list.
        /// </summary>
        CustomListAdapter<AxialFormFactorViewModel> adapter;

        public ListView lvFactors { get; set; }
        public ImageButton btnBack { get; set; }

        /// <summary>
        /// Ballistic inputs copied from the intent in GetData. Each float falls back to 0 when its
        /// extra is absent.
        /// </summary>
        float SightHeight { get; set; }
        float BarrelTwist { get; set; }
        float BoreDiameter { get; set; }
        float MuzzleVelocity { get; set; }
        float ZeroRange { get; set; }
        float sensitivityFactor { get; set; }
        bool useSensitivityFactor { get; set; }
        UnitOfMeasure InputUnits { get; set; }
        UnitOfMeasure OutputUnits { get; set; }
        bool useZeroAngle { get; set; }
        string bulletId { get; set; }
        protected override void OnCreate(Bundle savedInstanceState)
        {
            RequestWindowFeature(WindowFeatures.NoTitle);
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.AxialFormFactorSelectionActivity);
            this.PopulateViewProperties();
            SetupViewBindings();
        }

        private void SetupViewBindings()
        {
            btnBack.Click += (sender, e) => { Finish(); };
            adapter = new CustomListAdapter<AxialFormFactorViewModel>(new List<AxialFormFactorViewModel>(), GetView, null, null);
            lvFactors.Adapter = adapter;
            lvFactors.ItemClick += (sender, e) =>
            {
                // The header view occupies ListView position 0, so position 1 maps to index 0.
                // With 5 items the footer sits at position 6, which gives index 5 and fails the
                // range check, as does the header at index -1.
                var index = e.Position - 1;
                if (index < 0 || index > adapter.items.Count - 1) { return; }
                var result = adapter.items[index];
                var data = new Intent();
                // The factor is returned as text, for example 1.05 becomes "1.05", so the caller
                // receives a string rather than a float.
                data.PutExtra("Option", result.AxialFormFactor.ToString("0.00"));
                SetResult(Result.Ok, data);
                Finish();
            };
            // The header added here is what shifts the item positions by one in the click handler
            // above.
            AddHeaderAndFooter();
            GetData();
        }

        private void GetData()
        {
            MuzzleVelocity = Intent.GetFloatExtra("MuzzleVelocity", 0.00f);
            ZeroRange = Intent.GetFloatExtra("ZeroRange", 0.00f);
            SightHeight = Intent.GetFloatExtra("SightHeight", 0.00f);
            BoreDiameter = Intent.GetFloatExtra("BoreDiameter", 0.00f);
            BarrelTwist = Intent.GetFloatExtra("BarrelTwist", 0.00f);
            bulletId = Intent.GetStringExtra("BulletId");
            useZeroAngle = Intent.GetBooleanExtra("UseZeroAngle", false);
            // The unit extras arrive as ints and are cast to UnitOfMeasure. A missing extra gives
            // the member whose value is 0.
            InputUnits = (UnitOfMeasure)Intent.GetIntExtra("Units", 0);
            OutputUnits = (UnitOfMeasure)Intent.GetIntExtra("OutputUnits", 0);
            sensitivityFactor = Intent.GetFloatExtra("SensitivityFactor", 0.0f);
            useSensitivityFactor = Intent.GetBooleanExtra("UseSensitivityFactor", false);
            // The lookup and computation run off the UI thread. Every view change inside is posted
            // back with RunOnUiThread, because Android views may only be touched on the UI thread.
            Task.Run(async () => {
                try
                {
                    // The list stays hidden behind the progress dialog until results or an error
                    // arrive.
                    RunOnUiThread(() =>
                    {
                        ShowProgressDialog(true); 
                        lvFactors.Visibility = ViewStates.Gone; 
                    });
                    // The Favorite only carries the inputs that GetAxialFormFactors needs. It is
                    // built here and not kept.
                    var favorite = new Favorite()
                    {
                        SightHeight = SightHeight,
                        BarrelTwist = BarrelTwist,
                        MVelocity = MuzzleVelocity,
                        BoreDiameter = BoreDiameter,
                        ZeroRange = ZeroRange,
                        InputUnits = (int)InputUnits,
                        OutputUnits = (int)OutputUnits,
                        UseZeroAngle = useZeroAngle,
                        SensitivityFactor = sensitivityFactor,
                        HasSensitivityFactor = useSensitivityFactor

                    };
                    var bullet = await Bullets.LookupAsync(bulletId);
                    var viewModels = AxialFormFactorViewModel.GetAxialFormFactors(bullet, favorite);

                    RunOnUiThread(() =>
                    {
                        lvFactors.Visibility = ViewStates.Visible;
                        HideProgressDialog();
                        adapter.items = viewModels;
                        adapter.NotifyDataSetChanged(); 
                    });
                    
                }
                catch (Exception ex)
                {
                    // On any failure the list is shown again and the dialog hidden. The adapter
                    // keeps its earlier items, which are empty on the first load.
                    RunOnUiThread(() =>
                    {
                        lvFactors.Visibility = ViewStates.Visible;
                        HideProgressDialog();
                    });
                }
            });
        }

        /// <summary>
        /// Two notes frame the list. The header refers to 0.90 and impacting high, and the footer
        /// refers to 1.10 and impacting low.
        /// </summary>
        private void AddHeaderAndFooter()
        {
            //add header
            var header = LayoutInflater.Inflate(Resource.Layout.InformativeLabelLayout, null);
            header.FindViewById<TextView>(Resource.Id.lblText).Text = "If you are using a 0.90 Axial Form Factor and still impacting high on target, please check all inputs for accuracy.";
            lvFactors.AddHeaderView(header);
            //add footer
            var footer = LayoutInflater.Inflate(Resource.Layout.InformativeLabelLayout, null);
            footer.FindViewById<TextView>(Resource.Id.lblText).Text = "If you are using a 1.10 Axial Form Factor and still impacting low on target, please check all inputs for accuracy.";
            lvFactors.AddFooterView(footer);
        }

        /// <summary>
        /// Row binder passed to CustomListAdapter. It reuses convertView when one is given and
        /// inflates a new row otherwise. It then writes the factor and its three come-up values,
        /// each to two decimals.
        /// </summary>
        private View GetView(AxialFormFactorViewModel item, int position, View convertView, ViewGroup parent)
        {
                var view = convertView;
                if (view == null)
                {
                    view = LayoutInflater.Inflate(Resource.Layout.AxialFormFactorRowLayout, null);
                }

                view.FindViewById<TextView>(Resource.Id.lblAxialFormFactor).Text = item.AxialFormFactor.ToString("0.00");
                view.FindViewById<TextView>(Resource.Id.lblMOA).Text = item.ComeUpMoa.ToString("0.00");
                view.FindViewById<TextView>(Resource.Id.lblMRADs).Text = item.ComeUpMrads.ToString("0.00");
                view.FindViewById<TextView>(Resource.Id.lblInches).Text = item.ComeUpInches.ToString("0.00");

                // Rows alternate in colour: even positions get light grey (242, 242, 242) and odd
                // positions get white. The factor label below is given the same shade as its row.
                view.FindViewById<LinearLayout>(Resource.Id.lytRootView).SetBackgroundColor(position % 2 == 0 ? new global::Android.Graphics.Color(242, 242, 242) : global::Android.Graphics.Color.White);

                view.FindViewById<TextView>(Resource.Id.lblAxialFormFactor).SetBackgroundColor(position % 2 == 0 ? new global::Android.Graphics.Color(242, 242, 242) : global::Android.Graphics.Color.White);
                return view;

        }

    }
}
