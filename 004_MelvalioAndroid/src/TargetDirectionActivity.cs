/*
 * Shows a circular dial for choosing a target direction and hands the chosen angle back to the
 * caller. The starting angle comes from the "Angle" extra in range-card mode, or otherwise from
 * the stored "TargetDirection" preference (default 0). Dial moves update Angle and the label
 * without rounding. Save returns Angle as the "TargetDirection" result extra in both modes, while
 * Back finishes without setting a result.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Media;
using Java.Lang;

namespace Melvalio.Android
{

    [Activity(Label = "TargetDirectionActivity", ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Theme.MyTheme")]
    public class TargetDirectionActivity : BaseActivity
    {
        public ImageButton btnBack { get; set; }
        public Button btnSave { get; set; }
        public TextView lblTargetDirection { get; set; }
        public CircleDialView cdTargetDirection { get; set; }
        public float Angle { get; set; }
        public bool IsRangeCard { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            RequestWindowFeature(WindowFeatures.NoTitle);

            base.OnCreate(savedInstanceState);
            this.SetContentView(Resource.Layout.TargetDirectionLayout);

            this.PopulateViewProperties();

            IsRangeCard = Intent.GetBooleanExtra("IsRangeCard", false);

            Angle = Intent.GetFloatExtra("Angle", 0);
            SetupViewBindings();
        }

        private void SetupViewBindings()
        {
            AddBackClick();

            AddSaveClick();

            SetupDialView();
        }

        private void SetupDialView()
        {

            cdTargetDirection.SetNewBackgroundResource(Resource.Mipmap.full_dial_background);
            cdTargetDirection.SetPointerResource(Resource.Mipmap.gun_degree_pointer);

            // Outside range-card mode, the stored preference replaces the "Angle" extra read in
            // OnCreate.
            if (!IsRangeCard)
            {
                Angle = Microsoft.Maui.Storage.Preferences.Get("TargetDirection", 0f);
            }

            cdTargetDirection.SetAngle(Angle);

            cdTargetDirection.AngleChanged += (sender, angle) =>
            {
                lblTargetDirection.Text = angle.ToString("0°");
                Angle = angle;
            };

            // Shows the starting angle as whole degrees before any dial move.
            lblTargetDirection.Text = Angle.ToString("0°");
        }

        private void AddBackClick()
        {
            btnBack.Click += (sender, e) =>
            {
                Finish();
            };
        }

        /// <summary>
        /// Nothing is written to Preferences here, so the caller has to store the returned value
        /// itself.
        /// </summary>
        private void AddSaveClick()
        {
            btnSave.Click += (sender, args) =>
            {
                Intent intent = new Intent();
                intent.PutExtra("TargetDirection", Angle);
                SetResult(Result.Ok, intent);
                Finish();
            };
        }
    }
}
