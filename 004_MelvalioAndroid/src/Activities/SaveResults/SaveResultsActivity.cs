/*
 * On Save, builds a calculation result from the inputs that LocalSettings stored. Units come from
 * the favorite when there is one and from the settings otherwise. It computes the matching
 * trajectory table with HteHelper, stores the result and the table, and syncs. The screen then
 * replaces itself with ViewTableActivity for the new result.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Melvalio.Shared;
using Melvalio.Shared.Models;
using Newtonsoft.Json;
using Plugin.Settings;

namespace Melvalio.Android.Activities.SaveResults
{
	/// <summary>
	/// Saves the current calculation (the stored inputs of the HUD, with "FavoriteId", "IsStandard" and "BulletId")
	/// under a name, with its trajectory table, then shows the saved result's table ("ShowModal" is passed on to it).
	/// </summary>
	[Activity(Label = "SaveResultsActivity", Theme = "@style/Theme.MyTheme", ScreenOrientation = ScreenOrientation.Portrait)]
	public class SaveResultsActivity : BaseActivity
	{
		public ImageButton btnBack { get; set; }
		public EditText txtName { get; set; }
		public EditText txtNotes { get; set; }
		public Button btnSave { get; set; }

		protected override void OnCreate(Bundle savedInstanceState)
		{
			RequestWindowFeature(WindowFeatures.NoTitle);
			base.OnCreate(savedInstanceState);
			SetContentView(Resource.Layout.SaveResultsActivity);
			this.PopulateViewProperties();

			btnBack.Click += (sender, e) => Finish();
			btnSave.Click += async (sender, e) =>
			{
				// Whitespace counts as a name; only an empty or null one is rejected.
				if (string.IsNullOrEmpty(txtName.Text))
				{
					new AlertDialog.Builder(this).SetTitle("Name required").SetMessage("Please enter a name for the results.").SetPositiveButton("Ok", (o, a) => { }).Show();
					return;
				}

				var isStandard = Intent.GetBooleanExtra("IsStandard", false);
				var favoriteId = Intent.GetStringExtra("FavoriteId");
				var bulletId = Intent.GetStringExtra("BulletId");
				// A missing id skips the lookup and leaves the favorite null.
				var favorite = string.IsNullOrEmpty(favoriteId) ? null : await Favorites.LookupAsync(favoriteId);
				var bullet = string.IsNullOrEmpty(bulletId) ? null : await Bullets.LookupAsync(bulletId);
				// With no favorite and no stored InputUnits setting, the unit falls back to value
				// 0.
				var units = (UnitOfMeasure)(favorite?.InputUnits ?? CrossSettings.Current.TryGetValueOrDefault("InputUnits", 0));
				var outputUnits = (UnitOfMeasure)(favorite?.OutputUnits ?? CrossSettings.Current.TryGetValueOrDefault("OutputUnits", 0));
				var resultsIn = (ResultsIn)(favorite?.ResultsIn ?? CrossSettings.Current.TryGetValueOrDefault("ResultsIn", 0));

				var result = LocalSettings.GetNewCalculationResultFromStorage(isStandard, favorite?.Gun, favorite?.Optics, bulletId,
					txtName.Text, txtNotes.Text, resultsIn, units, outputUnits, favorite);
				result.Id = Guid.NewGuid().ToString();
				result.IsStandard = isStandard;
				// The BC table is computed from the favorite alone. The 4DOF table uses the stored
				// 4DOF input built from the bullet and the favorite.
				var table = isStandard ? new HteHelper().CalculateTableBc(favorite, resultsIn)
					: new HteHelper().CalculateTable4Dof(LocalSettings.Get4DOFInputFromStorage(bullet, favorite), resultsIn);

				// The result is inserted before its output row, which refers to it through
				// CalculationResultId.
				await CalculationResults.InsertAsync(result);
				// Only the table's Outputs are kept, serialized to JSON.
				await ResultOutputs.InsertAsync(new ResultOutput { CalculationResultId = result.Id, ResultsJson = JsonConvert.SerializeObject(table.Outputs) });
				await SyncChanges(false);

				var intent = new Intent(this, typeof(ViewTableActivity));
				intent.PutExtra("ResultId", result.Id);
				intent.PutExtra("FavoriteId", favoriteId);
				intent.PutExtra("IsStandard", isStandard);
				intent.PutExtra("ShowModal", Intent.GetBooleanExtra("ShowModal", true));
				intent.PutExtra("HideSave", true);
				StartActivity(intent);
				// Finishing here means Back from the table does not return to this form.
				Finish();
			};
		}
	}
}
