/*
 * Shows a list of EnumValue entries, passed in as JSON under the Values extra, and returns the
 * tapped one to the caller. OnCreate deserializes the list, and SetupViewBindings builds the
 * adapter with GetView as its row factory. A tap serializes the chosen entry back as JSON and
 * closes the screen.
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
using Melvalio.Shared.Helpers;
using Newtonsoft.Json;

namespace Melvalio.Android.Activities.EnumSelection
{
    [Activity(Label = "EnumSelectionActivity", Theme = "@style/Theme.MyTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class EnumSelectionActivity : BaseActivity
    {
        public List<EnumValue> Values { get; set; }
        public Action<EnumValue> ValueSelected { get; set; }
        public int SelectedValue { get; set; }

        ImageButton btnBack { get; set; }
        ListView lvItems { get; set; }

        CustomListAdapter<EnumValue> _adapter = null;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            RequestWindowFeature(WindowFeatures.NoTitle);
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_manual_scroll_selection);

            this.PopulateViewProperties();

            Values = JsonConvert.DeserializeObject<List<EnumValue>>(Intent.GetStringExtra("Values"));

            SetupViewBindings();
        }

        public void SetupViewBindings()
        {
            // The adapter is built from Values, so the deserialization in OnCreate must run first.
            _adapter = new CustomListAdapter<EnumValue>(Values, GetView);

            lvItems.ItemClick += (sender, e) =>
            {
                // The item is read from the adapter's list at the tapped position, not from Values
                // directly.
                var item = _adapter.items[e.Position];
                Intent intent = new Intent();
                // The caller's own Item extra is echoed back unchanged, so the result carries both
                // it and the chosen entry.
                intent.PutExtra("Item", Intent.GetStringExtra("Item"));
                intent.PutExtra("Result", JsonConvert.SerializeObject(item));
                SetResult(Result.Ok, intent);
                Finish();
            };

            btnBack.Click += (sender, e) =>
                  {
                      // Back finishes without SetResult, so the caller gets a cancelled result
                      // with no data.
                      Finish();
                  };

            lvItems.Adapter = _adapter;
        }

        public View GetView(EnumValue item, int position, View convertView, ViewGroup parent)
        {
            View view = convertView;

            // convertView is reused when the list recycles a row; only a null one is inflated.
            if (view == null)
            {
                view = LayoutInflater.Inflate(Resource.Layout.cell_selection_item, null);
            }

            view.FindViewById<TextView>(Resource.Id.label).Text = item.DisplayName;

            return view;
        }
    }
}
