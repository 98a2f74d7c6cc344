/*
 * Shows a list of option strings passed in the launching Intent, highlights the row matching the
 * "Option" extra, and returns the tapped string to the caller through SetResult with Result.Ok.
 * Tapping the entry "Other" instead opens a dialog for a name and a number, which are returned as
 * "Option" and "SensitivityFactor". GetView is the row renderer handed to the adapter, and it
 * reads the option field that SetupViewBindings fills.
 */
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Melvalio.Android.Activities.ListSelection;

namespace Melvalio.Android.Activities.SelectSensitivityFactor
{    
    [Activity(Label = "SensitivityFactorActivity", Theme = "@style/Theme.MyTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SensitivityFactorActivity : BaseActivity
    {
		public ListView lvSelection { get; set; }
        public ImageButton btnBack { get; set; }
        CustomListAdapter<string> adapter;
        string option;

		protected override void OnCreate(Bundle savedInstanceState)
		{			
			base.OnCreate(savedInstanceState);
            RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.SensitivityFactorActivity);
			// SetupViewBindings dereferences lvSelection and btnBack, so it runs only after the
			// view properties are populated.
			this.PopulateViewProperties();
			SetupViewBindings();
		}

		void SetupViewBindings()
		{
            // Read before the adapter is built, because GetView compares every row against it.
            option = Intent.GetStringExtra("Option");
            btnBack.Click += (sender, args) =>
            {
                Finish();
            };
            // The caller must supply an "Options" string array, since ToList is called on whatever
            // GetStringArrayExtra returns.
            adapter = new CustomListAdapter<string>(Intent.GetStringArrayExtra("Options").ToList(), GetView);
            lvSelection.Adapter = adapter;
            lvSelection.ItemClick += (sender, args) =>
            {
                var selected = adapter.items[args.Position];
                // Exact, case-sensitive match, so only the literal text "Other" opens the custom
                // dialog.
                if (selected == "Other")
                {
                    var inputManager = (InputMethodManager)this.GetSystemService("input_method");
                    var view = this.LayoutInflater.Inflate(Resource.Layout.CreateSensitivityFactor, null);
                    var txtName = view.FindViewById<EditText>(Resource.Id.txtName);
                    var txtSensitivityFactor = view.FindViewById<EditText>(Resource.Id.txtSensitivityFactor);

                    var dialog = new AlertDialog.Builder(this)
                        .SetView(view)
                        .SetPositiveButton("Select", (o, eventArgs) =>
                        {
                            // With an empty name the handler returns and the dialog closes,
                            // leaving this activity open with no result set.
                            if (string.IsNullOrEmpty(txtName.Text))
                                return;

                            // A number that fails to parse leaves the value at 0, so "abc" is
                            // returned as 0f.
                            float diameter = 0;
                            float.TryParse(txtSensitivityFactor.Text, out diameter);
                            var intent = new Intent();
                            intent.PutExtra("Option", txtName.Text);
                            intent.PutExtra("SensitivityFactor", diameter);
                            SetResult(Result.Ok, intent);
                            Finish();
                        })
                        .SetNegativeButton("Cancel", (o, eventArgs) =>
                        {
                        })
                        .Create();
                    // The keyboard is shown when the dialog opens and hidden on dismiss, using the
                    // list's window token.
                    dialog.DismissEvent += (sender2, e2) =>
                    {
                        inputManager.HideSoftInputFromWindow(lvSelection.WindowToken, 0);
                    };
                    dialog.ShowEvent += (sender2, e2) =>
                    {
                        inputManager.ShowSoftInput(txtName, ShowFlags.Implicit);
                    };
                    dialog.Show();
                }
                else
                {
                    var intent = new Intent();
                    intent.PutExtra("Option", selected);
                    SetResult(Result.Ok, intent);
                    Finish();
                }
            };
        }

		private View GetView(string item, int position, View convertView, ViewGroup parent)
		{
			var view = convertView;

			if (view == null)
			{
                view = this.LayoutInflater.Inflate(Resource.Layout.ListItem, null);
			}
            // Recycled rows may carry an earlier highlight, so every row gets its background
            // reset: light grey for the preselected option, transparent otherwise.
            if (item == option)
            {
                view.SetBackgroundColor(new Color(242, 242, 242));
            }
            else
            {
                view.SetBackgroundColor(Color.Transparent);
            }
			var lblText = view.FindViewById<TextView>(Resource.Id.lblListItemText);
			lblText.Text = item;
			return view;
		}
	}
}
