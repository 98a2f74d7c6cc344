/*
 * Hosts the screen where the user picks one of three ways to set the axial form factor, then
 * relays the chosen value back to the screen that opened it. GetData copies the incoming ballistic
 * inputs from the Intent into properties. Each of the three click handlers forwards those same
 * values to a child activity started with request code 2. OnActivityResult then either holds the
 * returned value as an unsaved change, when IsFromHud is set, or passes it straight back and
 * closes. Both the on-screen back button and the hardware back key go through Save, which asks for
 * confirmation only when a held change exists.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Melvalio.Android.Activities.AxialFormFactorSelection;
using Melvalio.Android.Activities.CalculateAxialFormFactor;
using Melvalio.Shared;

namespace Melvalio.Android.Activities.AxialFormFactorType
{
    [Activity(Label = "AxialFormFactorTypeActivity", Theme = "@style/Theme.MyTheme", ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class AxialFormFactorTypeActivity : BaseActivity
    {
        ImageButton btnBack { get; set; }
        Button btnUseActualComeUp { get; set; }
        Button btnUseImpactLocation { get; set; }
        Button btnManualSelection { get; set; }
        TextView lblTopText { get; set; }

        /// <summary>
        /// Ballistic inputs are read once in GetData and only forwarded to child activities; this
        /// screen does no calculation with them.
        /// </summary>
        float SightHeight { get; set; }
        float BarrelTwist { get; set; }
        float BoreDiameter { get; set; }
        float MuzzleVelocity { get; set; }
        float ZeroRange { get; set; }
        float sensitivityFactor { get; set; }
        bool useSensitivityFactor { get; set; }
        float BaselineTemperature { get; set; }
        UnitOfMeasure InputUnits { get; set; }
        UnitOfMeasure OutputUnits { get; set; }
        bool useZeroAngle { get; set; }
        string bulletId { get; set; }

        /// <summary>
        /// This is the current value passed to every child. GetData defaults it to 1 when the
        /// caller supplies none, while the other floats default to 0.
        /// </summary>
        float AxialFormFactor { get; set; }
        bool IsFromHud { get; set; }

        /// <summary>
        /// Set only on the IsFromHud path of OnActivityResult; UnsavedChanges then makes Save show
        /// the confirmation dialog.
        /// </summary>
        float NewAxialFormFactor { get; set; }
        bool UnsavedChanges { get; set; }
        ResultsIn ResultsIn { get; set; }

        /// <summary>
        /// PopulateViewProperties runs before GetData and the click wiring, because both use
        /// lblTopText and the buttons.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            RequestWindowFeature(WindowFeatures.NoTitle);
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_axial_form_factor);

            this.PopulateViewProperties();

            GetData();

            AddBackClick();
            AddActualComeUpClick();
            AddImpactLocationClick();
            AddManualSelectionClick();
        }

        /// <summary>
        /// Fills the explanatory text and copies each extra into its property. Every read is by key
        /// with a default, so a missing extra gives 0, false, null or 1 rather than failing.
        /// </summary>
        void GetData()
        {
            lblTopText.Text = "Before making Axial Form Factor adjustments to calibrate the Come Up solution, ensure that all settings on the HUD match the current shooting conditions. This includes environmental variables, range, shooting angle, wind speed, and wind direction. Melvalio recommends conducting Axial Form Factor adjustments between 400-800 yds/m or more precisely between time of flight of .5-1.3 seconds. Time of flight values can be found in the table view in the bottom right portion of the HUD. \r\n\r\nAxial Form Factor adjustments can be made by inputting the total come up needed to impact the center of the target, or by inputting the impact location high or low relative to the point of aim.\r\n\r\nTotal Come Up Method: Input the total come up needed to impact the center of the target.";

            // Keys mix nameof(...) with literals, and the senders below reuse the same spellings.
            // Renaming one of these properties changes its key, so every caller and child must
            // match it.
            MuzzleVelocity = Intent.GetFloatExtra(nameof(MuzzleVelocity), 0);
            ZeroRange = Intent.GetFloatExtra(nameof(ZeroRange), 0);
            SightHeight = Intent.GetFloatExtra(nameof(SightHeight), 0);
            BoreDiameter = Intent.GetFloatExtra(nameof(BoreDiameter), 0);
            BarrelTwist = Intent.GetFloatExtra(nameof(BarrelTwist), 0);
            bulletId = Intent.GetStringExtra("BulletId");
            useZeroAngle = Intent.GetBooleanExtra("UseZeroAngle", false);

            // Units travel as int extras and are cast back to UnitOfMeasure; a missing extra
            // yields enum value 0.
            InputUnits = (UnitOfMeasure)Intent.GetIntExtra("Units", 0);
            OutputUnits = (UnitOfMeasure)Intent.GetIntExtra("OutputUnits", 0);

            sensitivityFactor = Intent.GetFloatExtra("SensitivityFactor", 0);
            useSensitivityFactor = Intent.GetBooleanExtra("UseSensitivityFactor", false);
            AxialFormFactor = Intent.GetFloatExtra(nameof(AxialFormFactor), 1);

            IsFromHud = Intent.GetBooleanExtra(nameof(IsFromHud), false);

            BaselineTemperature = Intent.GetFloatExtra(nameof(BaselineTemperature), 0);
            ResultsIn = (ResultsIn)Intent.GetIntExtra("ResultsIn", 0);
        }

        void AddBackClick()
        {
            btnBack.Click += (sender, e) =>
            {
                Save();
            };
        }

        void AddActualComeUpClick()
        {
            btnUseActualComeUp.Click += (sender, e) =>
            {
                Intent intent = new Intent(this, typeof(CalculateAxialFormFactorActivity));
                intent.PutExtra(nameof(MuzzleVelocity), MuzzleVelocity);
                intent.PutExtra(nameof(BoreDiameter), BoreDiameter);
                intent.PutExtra(nameof(AxialFormFactor), AxialFormFactor);
                intent.PutExtra(nameof(SightHeight), SightHeight);
                intent.PutExtra(nameof(BarrelTwist), BarrelTwist);
                intent.PutExtra(nameof(ZeroRange), ZeroRange);
                intent.PutExtra("SensitivityFactor", sensitivityFactor);
                intent.PutExtra("UseSensitivityFactor", useSensitivityFactor);
                intent.PutExtra(nameof(BaselineTemperature), BaselineTemperature);
                intent.PutExtra("Units", (int)InputUnits);
                intent.PutExtra("OutputUnits", (int)OutputUnits);
                intent.PutExtra("BulletId", bulletId);
                intent.PutExtra("UseZeroAngle", useZeroAngle);
                // Only this launch sets IsTotalComeUp. The impact-location launch below is
                // otherwise identical to this one.
                intent.PutExtra("IsTotalComeUp", true);
                intent.PutExtra("ResultsIn", (int)ResultsIn);
                // All three launches share request code 2, so OnActivityResult treats a result
                // from either child activity the same way.
                StartActivityForResult(intent, 2);
            };
        }

        void AddImpactLocationClick()
        {
            btnUseImpactLocation.Click += (sender, e) =>
            {
                Intent intent = new Intent(this, typeof(CalculateAxialFormFactorActivity));
                intent.PutExtra(nameof(MuzzleVelocity), MuzzleVelocity);
                intent.PutExtra(nameof(BoreDiameter), BoreDiameter);
                intent.PutExtra(nameof(AxialFormFactor), AxialFormFactor);
                intent.PutExtra(nameof(SightHeight), SightHeight);
                intent.PutExtra(nameof(BarrelTwist), BarrelTwist);
                intent.PutExtra(nameof(ZeroRange), ZeroRange);
                intent.PutExtra("SensitivityFactor", sensitivityFactor);
                intent.PutExtra("UseSensitivityFactor", useSensitivityFactor);
                intent.PutExtra(nameof(BaselineTemperature), BaselineTemperature);
                intent.PutExtra("Units", (int)InputUnits);
                intent.PutExtra("OutputUnits", (int)OutputUnits);
                intent.PutExtra("BulletId", bulletId);
                intent.PutExtra("UseZeroAngle", useZeroAngle);
                intent.PutExtra("ResultsIn", (int)ResultsIn);
                StartActivityForResult(intent, 2);
            };
        }

        /// <summary>
        /// Opens the selection activity instead of the calculator, and forwards neither
        /// IsTotalComeUp nor ResultsIn.
        /// </summary>
        void AddManualSelectionClick()
        {
            btnManualSelection.Click += (sender, e) =>
            {
                Intent intent = new Intent(this, typeof(AxialFormFactorSelectionActivity));
                intent.PutExtra(nameof(MuzzleVelocity), MuzzleVelocity);
                intent.PutExtra(nameof(BoreDiameter), BoreDiameter);
                intent.PutExtra(nameof(AxialFormFactor), AxialFormFactor);
                intent.PutExtra(nameof(SightHeight), SightHeight);
                intent.PutExtra(nameof(BarrelTwist), BarrelTwist);
                intent.PutExtra(nameof(ZeroRange), ZeroRange);
                intent.PutExtra("SensitivityFactor", sensitivityFactor);
                intent.PutExtra("UseSensitivityFactor", useSensitivityFactor);
                intent.PutExtra(nameof(BaselineTemperature), BaselineTemperature);
                intent.PutExtra("Units", (int)InputUnits);
                intent.PutExtra("OutputUnits", (int)OutputUnits);
                intent.PutExtra("BulletId", bulletId);
                intent.PutExtra("UseZeroAngle", useZeroAngle);
                StartActivityForResult(intent, 2);
            };
        }

        /// <summary>
        /// Results with any other request code, or a non-Ok result such as a child closed without
        /// choosing, are ignored and this screen stays open.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            if (resultCode == Result.Ok && requestCode == 2)
            {
                if (IsFromHud)
                {
                    // The child returns the value as a string under Option, and float.Parse throws
                    // if it is absent or not a number in the current culture. The value is held
                    // here rather than returned until Save confirms it.
                    NewAxialFormFactor = float.Parse(data.GetStringExtra("Option"));
                    UnsavedChanges = true;
                }
                else
                {
                    // Outside the HUD flow, the string is forwarded unchanged under the same
                    // Option key and this screen closes at once, with no confirmation.
                    Intent newData = new Intent();
                    newData.PutExtra("Option", data.GetStringExtra("Option"));
                    SetResult(Result.Ok, newData);
                    Finish();
                }
            }
        }

        /// <summary>
        /// Overridden without calling base, so the key never closes the activity directly; Save
        /// decides what happens.
        /// </summary>
        public override void OnBackPressed()
        {
            Save();
        }

        void Save()
        {
            // With no held change, or outside the HUD flow, Save just finishes and the caller
            // receives no result data.
            if (IsFromHud && UnsavedChanges)
            {
                new AlertDialog.Builder(this)
                    .SetTitle("Confirm")
                    .SetMessage("Do you want to save your changes?")
                .SetPositiveButton("Save", (s, e) =>
                {
                    Intent newData = new Intent();
                    // Here Option is put as a float, whereas the non-HUD path returns the child's
                    // string.
                    newData.PutExtra("Option", NewAxialFormFactor);
                    SetResult(Result.Ok, newData);
                    Finish();
                })
                .SetNegativeButton("Cancel", (s, e) =>
                {
                    // Cancel discards NewAxialFormFactor by finishing without SetResult, so the
                    // caller sees a cancelled result.
                    Finish();
                })
                .Show();
            }
            else
            {
                Finish();
            }
        }
    }
}
