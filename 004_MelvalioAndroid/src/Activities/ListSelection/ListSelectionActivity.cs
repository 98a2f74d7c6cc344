/*
 * OnCreate builds the list from the Options extra, adding a Custom row when a Custom extra is
 * present. A tap either returns the string at once through Select, or opens ShowCustomValue, whose
 * dialog also ends in Select. Select is the only place a result is set, so Back returns no result
 * and Cancel leaves the list open.
 */
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Melvalio.Android.Activities.ListSelection
{
	/// <summary>
	/// Picks one of "Options" (the current one is "Option") and returns it as "Option".
	/// When the caller passes "Custom" (the current free value), a "Custom" entry lets the user type a value instead;
	/// with "HasUnits" the value's units ("Units": 0 inch, 1 mm) are chosen too and returned.
	/// </summary>
	[Activity(Label = "ListSelectionActivity", Theme = "@style/Theme.MyTheme", ScreenOrientation = ScreenOrientation.Portrait)]
	public class ListSelectionActivity : BaseActivity
	{
		public ListView lvSelection { get; set; }
		public ImageButton btnBack { get; set; }
		CustomListAdapter<string> adapter;
		string option;
		bool hasUnits;
		int units;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			RequestWindowFeature(WindowFeatures.NoTitle);
			base.OnCreate(savedInstanceState);
			// This layout is shared with the sensitivity-factor screen. PopulateViewProperties
			// binds lvSelection and btnBack by id name, so the layout must have views with those
			// ids.
			SetContentView(Resource.Layout.SensitivityFactorActivity);
			this.PopulateViewProperties();

			option = Intent.GetStringExtra("Option");
			hasUnits = Intent.GetBooleanExtra("HasUnits", false);
			units = Intent.GetIntExtra("Units", 0);
			// Callers must pass Options.
			var options = Intent.GetStringArrayExtra("Options").ToList();
			// The Contains check avoids a second Custom row when the caller already lists one.
			if (Intent.HasExtra("Custom") && !options.Contains("Custom"))
				options.Add("Custom");

			btnBack.Click += (sender, args) => Finish();
			adapter = new CustomListAdapter<string>(options, GetView);
			lvSelection.Adapter = adapter;
			lvSelection.ItemClick += (sender, args) =>
			{
				var selected = adapter.items[args.Position];
				// A "Custom" option without a Custom extra is returned as a plain string, keeping
				// the incoming units.
				if (selected == "Custom" && Intent.HasExtra("Custom"))
					ShowCustomValue();
				else
					Select(selected, units);
			};
		}

		void ShowCustomValue()
		{
			var view = LayoutInflater.Inflate(Resource.Layout.CustomValueEntry, null);
			var txtCustomValue = view.FindViewById<EditText>(Resource.Id.txtCustomValue);
			var swUnits = view.FindViewById<Switch>(Resource.Id.sw_Units);
			txtCustomValue.Text = Intent.GetStringExtra("Custom");
			// A checked switch maps to units 1, and an unchecked one to 0.
			swUnits.Checked = units == 1;
			swUnits.Visibility = hasUnits ? ViewStates.Visible : ViewStates.Gone;

			new AlertDialog.Builder(this)
				.SetView(view)
				.SetPositiveButton("Select", (o, e) =>
				{
					// Empty text closes the dialog without a result, and the list stays open.
					if (!string.IsNullOrEmpty(txtCustomValue.Text))
						Select(txtCustomValue.Text, swUnits.Checked ? 1 : 0);
				})
				.SetNegativeButton("Cancel", (o, e) => { })
				.Show();
		}

		void Select(string value, int valueUnits)
		{
			var intent = new Intent();
			intent.PutExtra("Option", value);
			// Units are added only when the caller asked for them, so other callers get just
			// Option.
			if (hasUnits)
			{
				intent.PutExtra("HasUnits", true);
				intent.PutExtra("Units", valueUnits);
			}
			SetResult(Result.Ok, intent);
			Finish();
		}

		View GetView(string item, int position, View convertView, ViewGroup parent)
		{
			var view = convertView ?? LayoutInflater.Inflate(Resource.Layout.ListItem, null);
			// The current option gets a light grey background. Other rows are reset to
			// transparent, because rows are recycled.
			view.SetBackgroundColor(item == option ? new Color(242, 242, 242) : Color.Transparent);
			view.FindViewById<TextView>(Resource.Id.lblListItemText).Text = item;
			return view;
		}
	}
}
