/*
 * Shows the group analysis help text as an overlay. A dim background fades in, and the content
 * panel slides up from below once its height is known. The close button reverses both animations
 * and then removes the fragment.
 */
using Android.Animation;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Melvalio.Shared.Helpers;
using Melvalio.Android.Fragments;

namespace Melvalio.Android
{
    public class GroupAnalysisHelpFragment : BaseFragment
    {
        /// <summary>
        /// Stays true until the first global layout pass, so the slide-in runs once even though the
        /// layout listener stays attached.
        /// </summary>
        private bool FirstLayout = true;

        public ImageButton btnClose { get; set; }
        public LinearLayout llContent { get; set; }
        public RelativeLayout rlDimView { get; set; }
        public TextView lblBody { get; set; }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.fragment_group_analysis_help, null);

            this.PopulateViewProperties(view);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            // Apply help text from shared GroupAnalysisHelper
            var htmlText = GroupAnalysisHelper.InfoHtml;
            lblBody.TextFormatted = Html.FromHtml(htmlText);

            // Click events
            view.Click += (sender, e) => { }; // Prevent click-through

            btnClose.Click += (sender, e) =>
            {
                // Animate close
                rlDimView.Animate().Alpha(0f).SetDuration(200);
                // Both animations take 200 ms, but removal waits only for the panel's slide, which
                // moves the panel down by its own height.
                llContent.Animate().TranslationYBy(llContent.Height).SetDuration(200)
                    .WithEndAction(new Java.Lang.Runnable(() =>
                    {
                        Activity.FragmentManager.BeginTransaction().Remove(this).Commit();
                    }));
            };

            rlDimView.Alpha = 0;
            rlDimView.Animate().Alpha(1f).SetDuration(200);

            view.ViewTreeObserver.GlobalLayout += (sender, e) =>
            {
                // Height is zero before layout, so the shift waits for this pass. For example, a
                // panel of height 400 at Y 800 is moved to 1200, then animated back up 400 to 800.
                if (FirstLayout)
                {
                    llContent.SetY(llContent.GetY() + llContent.Height);
                    llContent.Animate().TranslationYBy(-llContent.Height).SetDuration(200);
                    FirstLayout = false;
                }
            };
        }
    }
}
