/*
 * Edits a hand load and its temperature-sensitivity settings, which arrive as intent extras and
 * leave as extras of the result intent. Nothing is stored by this screen. The factor is chosen by
 * name from the SensitivityFactors table through SensitivityFactorActivity, and an Other entry
 * covers a value not in the table. Back finishes without a result, so the caller keeps its own
 * values.
 */
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Melvalio.Android.Activities.SelectSensitivityFactor;

namespace Melvalio.Android.Activities.CustomLoad
{
	/// <summary>
	/// A favorite's hand load (case, primer, powder, charge weight, overall length) and its temperature sensitivity
	/// (factor and baseline temperature); returns them in the extras it was given, with "UnsavedChanges".
	/// </summary>
	[Activity(Label = "CustomLoadActivity", Theme = "@style/Theme.MyTheme", ScreenOrientation = ScreenOrientation.Portrait)]
	public class CustomLoadActivity : BaseActivity
	{
		public ImageButton btnBack { get; set; }
		public TextView lblBullet { get; set; }
		public Switch swUseCustomLoad { get; set; }
		public EditText txtCase { get; set; }
		public EditText txtPrimer { get; set; }
		public EditText txtPowder { get; set; }
		public EditText txtWeight { get; set; }
		public EditText txtCartridgeOverallLength { get; set; }
		public Switch swUseSensitivityFactor { get; set; }
		public RelativeLayout rlSensitivityFactor { get; set; }
		public TextView lblSensitivityFactor { get; set; }
		public EditText txtBaselineTemperature { get; set; }
		public Button btnSave { get; set; }
		float sensitivityFactor;

		protected override async void OnCreate(Bundle savedInstanceState)
		{
			RequestWindowFeature(WindowFeatures.NoTitle);
			base.OnCreate(savedInstanceState);
			SetContentView(Resource.Layout.CustomLoadActivity);
			this.PopulateViewProperties();

			lblBullet.Text = Intent.GetStringExtra("BulletName");
			swUseCustomLoad.Checked = Intent.GetBooleanExtra("UseCustomLoad", false);
			txtCase.Text = Intent.GetStringExtra("BulletCase");
			txtPrimer.Text = Intent.GetStringExtra("BulletPrimer");
			txtPowder.Text = Intent.GetStringExtra("BulletPowder");
			txtWeight.Text = Intent.GetStringExtra("BulletWeight");
			txtCartridgeOverallLength.Text = Intent.GetStringExtra("BulletCartridgeOverallLength");
			swUseSensitivityFactor.Checked = Intent.GetBooleanExtra("UseSensitivityFactor", false);
			// The baseline temperature is 50 when the caller passes none.
			txtBaselineTemperature.Text = Intent.GetFloatExtra("BaselineTemperature", 50f).ToString();
			// The factor is 1 when the caller passes none.
			sensitivityFactor = Intent.GetFloatExtra("SensitivityFactor", 1f);

			btnBack.Click += (sender, e) => Finish();
			btnSave.Click += (sender, e) => Save();
			// Back and Save are wired before this await, so they work while the table loads; the
			// factor row becomes tappable only after it.
			var factors = (await SensitivityFactors.ToListAsync()).OrderBy(m => m.Name).ToList();
			// This is an exact float comparison against each table value. A factor that matches no
			// entry, such as 1.25, is shown as its number.
			lblSensitivityFactor.Text = factors.FirstOrDefault(m => (float)m.Value == sensitivityFactor)?.Name ?? sensitivityFactor.ToString();
			rlSensitivityFactor.Click += (sender, e) =>
			{
				var intent = new Intent(this, typeof(SensitivityFactorActivity));
				intent.PutExtra("Option", lblSensitivityFactor.Text);
				// Other is appended after the sorted names and is not a table name.
				intent.PutExtra("Options", factors.Select(m => m.Name).Append("Other").ToArray());
				StartActivityForResult(intent, 1);
			};
		}

		protected override async void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);
			if (resultCode == Result.Ok && requestCode == 1)
			{
				lblSensitivityFactor.Text = data.GetStringExtra("Option");
				// The table is read again here rather than reusing the list built in OnCreate.
				var factor = (await SensitivityFactors.ToListAsync()).FirstOrDefault(m => m.Name == lblSensitivityFactor.Text);
				// A name not found in the table, such as Other, takes the factor from the result's
				// SensitivityFactor extra, which defaults to 1.
				sensitivityFactor = factor != null ? (float)factor.Value : data.GetFloatExtra("SensitivityFactor", 1f);
			}
		}

		void Save()
		{
			// An unparsable temperature is returned as 0, because a failed TryParse sets its out
			// value to 0.
			float.TryParse(txtBaselineTemperature.Text, out var baselineTemperature);
			var intent = new Intent();
			intent.PutExtra("BulletCase", txtCase.Text);
			intent.PutExtra("BulletPrimer", txtPrimer.Text);
			intent.PutExtra("BulletPowder", txtPowder.Text);
			intent.PutExtra("BulletWeight", txtWeight.Text);
			intent.PutExtra("BulletCartridgeOverallLength", txtCartridgeOverallLength.Text);
			intent.PutExtra("UseCustomLoad", swUseCustomLoad.Checked);
			intent.PutExtra("UseSensitivityFactor", swUseSensitivityFactor.Checked);
			intent.PutExtra("SensitivityFactor", sensitivityFactor);
			intent.PutExtra("BaselineTemperature", baselineTemperature);
			// The flag is set on every save, even when nothing was edited.
			intent.PutExtra("UnsavedChanges", true);
			SetResult(Result.Ok, intent);
			Finish();
		}
	}
}
