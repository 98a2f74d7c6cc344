/*
 * Shows a list for choosing a bullet or a factory ammunition and returns the choice to the calling
 * activity through SetResult and Finish. The IsBc extra picks the mode: BC mode lists non-4DOF
 * bullets with G1/G7/Ammo toggles and a dialog for entering a custom BC bullet, while the other
 * mode lists only 4DOF bullets and hides the toggles. The list adapters, the caliber filter and
 * the ammo grouping/cartridge filter share state in fields, and FilterList rebuilds the shown
 * items from that state after every toggle or filter change. The row builders read the same fields
 * to mark the selected item and pick which coefficient to show.
 */
using Android.App;
using Android.Content.PM;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Melvalio.Shared.Models;
using System.Collections.Generic;
using System;
using System.Linq;
using Android.Views.InputMethods;
using Android.Graphics;
using Android.Content.Res;
using Android.Util;
using Newtonsoft.Json;
using Android.Text;
using Android.Graphics.Drawables;
using Melvalio.Shared.Helpers;
using Melvalio.Android.Helpers;
using System.Threading.Tasks;

namespace Melvalio.Android.Activities.SelectBullet
{
    [Activity(Label = "SelectBulletActivity", WindowSoftInputMode=SoftInput.AdjustResize, Theme="@style/Theme.MyTheme", ScreenOrientation=ScreenOrientation.Portrait)]
    public class SelectBulletActivity : BaseActivity
    {
		/// <summary>
		/// Holds every bullet for the current mode in allItems; items is the filtered subset that
		/// the list shows and that item clicks index into.
		/// </summary>
		CustomListAdapter<Bullet> bulletAdapter;
        /// <summary>
        /// Created only in BC mode, so it stays null in 4DOF mode, and FilterList checks for that.
        /// </summary>
        CustomListAdapter<AmmunitionViewModel> ammoAdapter;

		public ImageButton btnBack { get; set; }
		public ListView lvBullets { get; set; }
        public RadioButton btnG1 { get; set; }
        public RadioButton btnG7 { get; set; }
        public RadioButton btnAmmo { get; set; }
        public Button btnFilter { get; set; }
        /// <summary>
        /// Holds either a bullet Id or an ammunition Id, whichever was passed in or last tapped;
        /// the row builders compare it with each row's Id to draw the check mark.
        /// </summary>
        string selectedBulletId;

        /// <summary>
        /// Display name of the chosen caliber filter, used as the on/off test in FilterList and to
        /// bold the matching row in GetFilterView.
        /// </summary>
        public string filter;
        /// <summary>
        /// The diameter of the chosen caliber, kept as text and parsed as a decimal when filtering.
        /// </summary>
        string filterId;

        public RelativeLayout rlToggle { get; set; }
        Button btnUseBc { get; set; }
        bool IsBc { get; set; }

        /// <summary>
        /// The custom bullet fields come from the launching intent and prefill the custom BC
        /// dialog; Set overwrites them with what was typed.
        /// </summary>
        string customBulletName;
        string customBulletWeight;
        string customBulletBc;
        bool customBulletG1;
        string customBoreDiameter;

        AmmoFilterHelper _filterHelper;

        /// <summary>
        /// Grouping and cartridge picked through the ammo filter helper; empty or null means no
        /// restriction.
        /// </summary>
        string _grouping;
        string _cartridgeId;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // The no-title feature has to be requested before SetContentView adds content, so this
            // call must stay ahead of it.
            RequestWindowFeature(WindowFeatures.NoTitle);
            base.OnCreate(savedInstanceState);
			SetContentView(Resource.Layout.SelectBulletActivity);
			this.PopulateViewProperties<SelectBulletActivity>();
            selectedBulletId = Intent.GetStringExtra("BulletId");

            IsBc = Intent.GetBooleanExtra("IsBc", false);
            customBulletName = Intent.GetStringExtra("CustomBulletName");
            customBulletWeight = Intent.GetStringExtra("CustomBulletWeight");
            customBoreDiameter = Intent.GetStringExtra("CustomBoreDiameter");
            customBulletBc = Intent.GetStringExtra("CustomBulletBc");
            customBulletG1 = Intent.GetBooleanExtra("CustomBulletG1", true);
            
            // Runs after the layout is set and the intent extras are read, because the bindings
            // use the view properties, IsBc and the custom values.
            SetupViewBindings();
		}

		void SetupViewBindings()
		{
            InputMethodManager inputManager = (InputMethodManager)GetSystemService("input_method");

            // Underlines the label so the button reads as a link.
            btnUseBc.PaintFlags |= PaintFlags.UnderlineText;

            btnUseBc.Click += (sender, args) =>
            {

                // In BC mode the button opens the custom BC dialog; in 4DOF mode it starts the
                // 4DOF screen instead.
                if (IsBc)
                {
                    var layout = LayoutInflater.Inflate(Resource.Layout.CustomSelectedBcDialog, null);
                    var txtName = layout.FindViewById<EditText>(Resource.Id.txtName);
                    var txtWeight = layout.FindViewById<EditText>(Resource.Id.txtWeight);
                    var txtBallisticsCoefficient = layout.FindViewById<EditText>(Resource.Id.txtBallisticsCoefficient);
                    var txtBoreDiameter = layout.FindViewById<EditText>(Resource.Id.txtBoreDiameter);
                    var btnG1 = layout.FindViewById<RadioButton>(Resource.Id.btnG1);
                    var btnG7 = layout.FindViewById<RadioButton>(Resource.Id.btnG7);

                    txtBallisticsCoefficient.TextChanged += (sender2, e) =>
                    {
                        // Runs on every text change of the BC box so the helper can adjust the
                        // decimal as it is typed.
                        new EditTextDecimalHelper().AdjustDecimalIfNecessary(sender2 as EditText, true);
                    };

                    // Prefills from the custom values only when no catalogue bullet is selected,
                    // so opening the dialog from a chosen bullet starts with empty boxes.
                    if (string.IsNullOrEmpty(selectedBulletId))
                    {
                        txtName.Text = customBulletName;
                        txtWeight.Text = customBulletWeight;
                        txtBallisticsCoefficient.Text = customBulletBc;
                        btnG1.Checked = customBulletG1;
                        btnG7.Checked = !customBulletG1;
                        txtBoreDiameter.Text = customBoreDiameter;
                    }

                    new AlertDialog.Builder(this)
                    .SetView(layout)
                    .SetNegativeButton("Cancel", (s, e) => { })
                    .SetPositiveButton("Set", (o, eventArgs) => {
                        customBoreDiameter = txtBoreDiameter.Text;
                        customBulletName = txtName.Text;
                        customBulletWeight = txtWeight.Text;
                        customBulletBc = txtBallisticsCoefficient.Text;
                        customBulletG1 = btnG1.Checked;

                        var intent = new Intent();
                        intent.PutExtra("Name", txtName.Text);
                        intent.PutExtra("Weight", txtWeight.Text);
                        intent.PutExtra("BallisticCoefficient", txtBallisticsCoefficient.Text);
                        intent.PutExtra("G1DragFunction", btnG1.Checked);
                        intent.PutExtra("BoreDiameter", txtBoreDiameter.Text);
                        intent.PutExtra("UnsavedChanges", true);
                        SetResult(Result.Ok, intent);
                        // Hides the keyboard after Finish, using the token of the dialog's weight
                        // box.
                        Finish();
                        inputManager.HideSoftInputFromWindow(txtWeight.WindowToken, 0);
                    }).Show();
                }
                else
                {
                    // This activity is not finished, so returning from the started screen comes
                    // back to this list.
                    Intent intent = new Intent(this, typeof(FourDofHud2Activity));
                    intent.PutExtra("IsStandard", true);
                    StartActivity(intent);
                }
            };
            

			btnBack.Click += (sender, e) =>
			{
                Finish();
			};
            

            // G1 starts checked, which matches the G1-only first filter in BC mode and the G1
            // coefficient shown by GetView.
            btnG1.Checked = true;

            // All three toggles share one handler: recolor the buttons, then rebuild the list for
            // the newly checked toggle.
            this.btnG1.Click += (sender, args) =>
            {
                SetButtonStates();
                FilterList();
            };


            btnG7.Click += (sender, args) =>
            {
                SetButtonStates();
                FilterList();
            };

            btnAmmo.Click += (sender, args) =>
            {
                SetButtonStates();
                FilterList();
            };



            if (IsBc)
            {
                btnUseBc.Text = "Enter BC Value";

                // Leaves out 4DOF bullets and sorts the rest through the helper before they reach
                // the adapter.
                var bullets = BulletFilterHelper.OrderBcBullets(Bullets.ToList(this).Where(m => !m.Is4Dof).ToList());


                bulletAdapter = new CustomListAdapter<Bullet>(bullets, GetView);
                // Matches the G1 toggle that starts checked: a bullet whose G1 coefficient is 0 is
                // hidden, so a bullet with only a G7 value shows up only under G7.
                bulletAdapter.items = bulletAdapter.allItems.Where(m => m.G1Coefficient != 0).ToList();


                var types = AmmunitionTypes.ToList(this);
                // Each ammunition is wrapped with the full type list so the view model can fill in
                // its type details.
                var ammos = BulletFilterHelper.OrderAmmo(Ammunitions.ToList(this).Select(m => new AmmunitionViewModel(m, types)).ToList());
                ammoAdapter = new CustomListAdapter<AmmunitionViewModel>(ammos, GetAmmoView);

                ammoAdapter.NoContentText = "No ammo";
            }
            else
            {
                var bullets = BulletFilterHelper.Order4DOFBullets(Bullets.ToList(this).Where(m => m.Is4Dof).ToList());
                var str = JsonConvert.SerializeObject(bullets.Skip(2).FirstOrDefault());
                Console.WriteLine(str);
                bulletAdapter = new CustomListAdapter<Bullet>(bullets, GetView);
            }

            // Starts a refresh of the bullet store on a worker thread; nothing here waits for it
            // or reloads the adapter afterwards.
            Task.Run(async () => await Bullets.PullAsync());
            bulletAdapter.NoContentText = "No Bullets";
            lvBullets.Adapter = bulletAdapter;

            lvBullets.ItemClick += (sender, args) =>
            {
                // The tapped position is read from whichever adapter matches the checked toggle,
                // since FilterList bound that adapter to the list.
                if (!btnAmmo.Checked)
                {
                    var bullet = bulletAdapter.items[args.Position];
                    selectedBulletId = bullet.Id;
                    var intent = new Intent();
                    intent.PutExtra("BulletId", bullet.Id);
                    if (IsBc)
                    {
                        // Only in BC mode does the caller get told which drag model the chosen
                        // bullet should use, taken from the G1 toggle.
                        intent.PutExtra("G1DragFunction", this.btnG1.Checked);
                    }
                    intent.PutExtra("UnsavedChanges", true);
                    SetResult(Result.Ok, intent);
                    bulletAdapter.NotifyDataSetChanged();
                }
                else
                {
                    var ammo = ammoAdapter.items[args.Position];
                    selectedBulletId = ammo.Id;
                    var intent = new Intent();
                    intent.PutExtra("AmmunitionId", ammo.Id);
                    intent.PutExtra("UnsavedChanges", true);
                    SetResult(Result.Ok, intent);
                    ammoAdapter.NotifyDataSetChanged();
                }
                // Every tap ends the screen once the result is set, whether a bullet or an
                // ammunition was chosen.
                Finish();
            };

            if(!IsBc)
            {
                // In 4DOF mode the G1/G7/Ammo toggles are hidden, so the bullet branch of the
                // click handlers is the one that runs.
                rlToggle.Visibility = ViewStates.Gone;
            }


            btnFilter.Click += (sender, e) =>
            {
                var layout = LayoutInflater.Inflate(Resource.Layout.CustomListDialog, null);
                var lvItems = layout.FindViewById<ListView>(Resource.Id.customListLv);

                var bulletFilterItems = new List<BulletFilterItem>();

                if (!btnAmmo.Checked)
                {
                    if(IsBc)
                    {
                        // Builds one filter row per distinct bore diameter, with the diameter's
                        // text as Id so it can be parsed back when filtering.
                        bulletFilterItems = bulletAdapter.allItems.GroupBy(m => m.BoreDiameter).Select(m => new BulletFilterItem{ Name = BulletFilterHelper.GetBcCaliberFilterText((double)m.Key), Id = m.Key.ToString() }).ToList();
                    }
                    else
                    {
                        // 4DOF bullets are grouped by reference diameter instead of bore diameter.
                        bulletFilterItems = bulletAdapter.allItems.GroupBy(m => m.ReferenceDiameter).Select(m => new BulletFilterItem{ Name = BulletFilterHelper.GetFourDofCaliberFilterText((double)m.Key), Id = m.Key.ToString() }).ToList();
                    }

                    // Sorts by the parsed number rather than by the text, so for example "0.308"
                    // comes after "0.264".
                    bulletFilterItems = bulletFilterItems.OrderBy(m => decimal.Parse(m.Id)).ToList();

                    var filterAdpater = new CustomListAdapter<BulletFilterItem>(bulletFilterItems, GetFilterView);

                    lvItems.Adapter = filterAdpater;

                    var dialog = new AlertDialog.Builder(this)
                    .SetView(layout)
                    .SetNegativeButton("Cancel", (s, e2) => { })
                    .SetPositiveButton("Clear", (s, e2) => {
                        filter = null;
                        filterId = null;
                        _grouping = null;
                        _cartridgeId = null;
                        FilterList();
                    }).Create();


                    // Tapping a row applies that caliber at once and closes the dialog, with no
                    // need to press a button.
                    lvItems.ItemClick += (o, args) =>
                    {
                        var item = filterAdpater.items[args.Position];
                        filter = item.Name;
                        filterId = item.Id;
                        FilterList();
                        dialog.Dismiss();
                    };
                    dialog.Show();
                }
                else
                {
                    // With Ammo checked, filtering goes through the ammo helper, whose callback is
                    // set in SetupAmmoFilter.
                    _filterHelper.ShowFilter();
                }

            };

            // The helper is made after the click handlers are attached, and the filter handler
            // reads it only when clicked, so it exists by then.
            SetupAmmoFilter();
		}

        private void SetupAmmoFilter()
        {
            // The callback stores the picked grouping and cartridge and then rebuilds the list,
            // which is how ammo filter choices reach FilterList.
            _filterHelper = new AmmoFilterHelper(this, (grouping, cartridge) => {
                _grouping = grouping;
                _cartridgeId = cartridge;

                FilterList();
            });
        }

		private void FilterList()
		{
            // The first step resets items from allItems for the current toggle, so the filters
            // below always start from the full list and don't stack with earlier runs.
            if(IsBc)
            {
                if (btnG1.Checked)
                {
                    bulletAdapter.items = bulletAdapter.allItems.Where(m => m.G1Coefficient != 0).ToList();
                    lvBullets.Adapter = bulletAdapter;
                }
                else if (btnG7.Checked)
                {
                    bulletAdapter.items = bulletAdapter.allItems.Where(m => m.G7Coefficient != 0).ToList();
                    lvBullets.Adapter = bulletAdapter;
                }
                else
                {
                    // Ammo mode copies all ammunition and rebinds the list to the ammo adapter;
                    // the bullet adapter is still filtered below but is not on screen.
                    ammoAdapter.items = ammoAdapter.allItems.ToList();
                    lvBullets.Adapter = ammoAdapter;
                }
            }
            else
            {
                bulletAdapter.items = bulletAdapter.allItems;
            }

			// The caliber filter narrows the bullet items only; with a filter of 1.5 the text
			// "1.5" is parsed and only bullets with a diameter of exactly 1.5 stay.
			if (!string.IsNullOrEmpty(filter))
			{
                if(IsBc)
                {

                    bulletAdapter.items = bulletAdapter.items.Where(m => m.BoreDiameter == decimal.Parse(filterId)).ToList();
                }
                else
                {

                    bulletAdapter.items = bulletAdapter.items.Where(m => m.ReferenceDiameter == decimal.Parse(filterId)).ToList();
                }
			}
            if (ammoAdapter != null)
			{
				if (!string.IsNullOrEmpty(_grouping))
				{
					ammoAdapter.items = ammoAdapter.allItems.Where(m => m.Grouping == _grouping).ToList();
				}

				if (!string.IsNullOrEmpty(_cartridgeId))
				{
					ammoAdapter.items = ammoAdapter.allItems.Where(m => m.CartridgeId == _cartridgeId).ToList();
				}

				// Ammunition is always shown sorted by weight, lightest first.
				ammoAdapter.items = ammoAdapter.items.OrderBy(m => m.Weight).ToList();
				ammoAdapter.NotifyDataSetChanged();
			}

            bulletAdapter.NotifyDataSetChanged();
		}

        /// <summary>
        /// The checked toggle gets white text and the other two get the same fixed red color.
        /// </summary>
        void SetButtonStates()
        {
            if (btnG1.Checked)
            {
                btnG1.SetTextColor(Color.White);
                btnG7.SetTextColor(new Color(210, 38, 48));
                btnAmmo.SetTextColor(new Color(210, 38, 48));
            }
            else if (btnG7.Checked)
            {
                btnG1.SetTextColor(new Color(210, 38, 48));
                btnG7.SetTextColor(Color.White);
                btnAmmo.SetTextColor(new Color(210, 38, 48));
            }
            else
            {
                btnG1.SetTextColor(new Color(210, 38, 48));
                btnG7.SetTextColor(new Color(210, 38, 48));
                btnAmmo.SetTextColor(Color.White);
            }
        }

        public View GetFilterView(BulletFilterItem item, int position, View convertView, ViewGroup parent)
        {
            var view = convertView;

            // The setup below runs only when a row is first inflated; a recycled row already has
            // it, and only the name and typeface are updated each time.
            if (view == null)
            {
                view = LayoutInflater.Inflate(Resource.Layout.BulletItem, null);
                view.FindViewById<ImageView>(Resource.Id.imgCheckMark).Visibility = ViewStates.Gone;
                view.FindViewById<TextView>(Resource.Id.bulletName).Typeface = ActivityExtensions.AvenirBook;
                view.FindViewById<TextView>(Resource.Id.bulletName).SetTextColor(Color.White);
                view.FindViewById<RelativeLayout>(Resource.Id.homeLayout).Visibility = ViewStates.Gone;
                view.Background = null;
                view.FindViewById<TextView>(Resource.Id.bulletBcText).Visibility = ViewStates.Gone;
            }

            view.FindViewById<TextView>(Resource.Id.bulletName).Text = item.Name;
            // The row whose name matches the active filter is shown in the black typeface so the
            // current choice stands out.
            if (item.Name == filter)
            {
                view.FindViewById<TextView>(Resource.Id.bulletName).Typeface = ActivityExtensions.AvenirBlack;
            }
            else
            {
                view.FindViewById<TextView>(Resource.Id.bulletName).Typeface = ActivityExtensions.AvenirBook;
            }

            return view;
        }

        public View GetView(Bullet item, int position, View convertView, ViewGroup parent)
        {
            var view = convertView;

            if (view == null)
            {
                view = LayoutInflater.Inflate(Resource.Layout.BulletItem, null);
            }

            // Shows the coefficient for the checked drag model with at most three decimals, for
            // example 0.25 shows as "BC: 0.25" and 0.5 as "BC: 0.5".
            if(IsBc)
            {
                view.FindViewById<TextView>(Resource.Id.bulletBcText).Text = "BC: " + (btnG1.Checked ? item.G1Coefficient.ToString("0.###") : item.G7Coefficient.ToString("0.###"));
            }
            else
            {
                view.FindViewById<TextView>(Resource.Id.bulletBcText).Visibility = ViewStates.Gone;
            }
            view.Tag = position;



            view.FindViewById<TextView>(Resource.Id.bulletName).Text = item.Name;
            // Both branches set the typeface and the check mark, because a recycled row may still
            // carry the look of a row that was selected before.
            if (item.Id == selectedBulletId)
            {
                view.FindViewById<TextView>(Resource.Id.bulletName).Typeface = ActivityExtensions.AvenirBlack;
                view.FindViewById<ImageView>(Resource.Id.imgCheckMark).Visibility = ViewStates.Visible;
            }
            else
            {
                view.FindViewById<TextView>(Resource.Id.bulletName).Typeface = ActivityExtensions.AvenirBook;
                view.FindViewById<ImageView>(Resource.Id.imgCheckMark).Visibility = ViewStates.Invisible;
            }

            return view;
        }

        public View GetAmmoView(AmmunitionViewModel item, int position, View convertView, ViewGroup parent)
        {
            var view = convertView;

            if (view == null)
            {
                view = LayoutInflater.Inflate(Resource.Layout.BulletItem, null);
            }

            // Forces the coefficient line to show, since GetView can hide it.
            view.FindViewById<TextView>(Resource.Id.bulletBcText).Visibility = ViewStates.Visible;

            view.Tag = position;

            view.FindViewById<TextView>(Resource.Id.bulletName).Text = item.Name;
            if (item.Id == selectedBulletId)
            {
                view.FindViewById<TextView>(Resource.Id.bulletName).Typeface = ActivityExtensions.AvenirBlack;
                view.FindViewById<ImageView>(Resource.Id.imgCheckMark).Visibility = ViewStates.Visible;
            }
            else
            {
                view.FindViewById<TextView>(Resource.Id.bulletName).Typeface = ActivityExtensions.AvenirBook;
                view.FindViewById<ImageView>(Resource.Id.imgCheckMark).Visibility = ViewStates.Invisible;
            }

            // A missing product line falls back to a fixed label, and the ".000" format always
            // shows three decimals with no leading zero, so 0.5 shows as "G1: .500".
            view.FindViewById<TextView>(Resource.Id.bulletBcText).Text = (item.ProductLine ?? "Melvalio") + " | G1: " + item.BallisticCoefficient.ToString(".000");


            return view;
        }
	}
}
