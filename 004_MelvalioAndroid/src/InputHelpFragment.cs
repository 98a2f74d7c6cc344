/*
 * Shows a help popup over the current screen. The title and body come from the fragment's
 * Arguments. A dim backdrop fades in while the content panel slides up from below. The close
 * button reverses both animations and then removes the fragment. The controls are bound in
 * OnCreateView, so the handlers wired in OnViewCreated can use them.
 */
using System.Collections.Generic;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Melvalio.Shared;
using Melvalio.Android.Fragments;

namespace Melvalio.Android
{
    public class InputHelpFragment : BaseFragment
    {
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public TextView lblBody { get; set; }
        public TextView lblTitle { get; set; }
        public ImageButton btnClose { get; set; }
        public LinearLayout llContent { get; set; }
        public RelativeLayout rlDimView { get; set; }

        private bool FirstLayout = true;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var rootView = inflater.Inflate(Resource.Layout.InputHelpPopup, null);
            this.PopulateViewProperties(rootView);
            return rootView;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            // An empty click handler makes the root view clickable, so taps on the popup are
            // consumed instead of reaching the screen beneath.
            view.Click += (sender, e) => { };
            btnClose.Click += (sender, e) =>
            {
                rlDimView.Animate().Alpha(0).SetDuration(200);
                // The panel slides down by its own height, and the fragment is removed only when
                // that slide ends.
                llContent.Animate().TranslationYBy(llContent.Height).SetDuration(200).WithEndAction(new Java.Lang.Runnable(() =>
                {
                    Activity.FragmentManager.BeginTransaction().Remove(this).Commit();
                }));
            };

            // Arguments must be set before the fragment is shown, because both strings are read
            // from it here.
            lblBody.Text = Arguments.GetString("Body");
            lblTitle.Text = Arguments.GetString("Title");
            rlDimView.Alpha = 0;
            rlDimView.Animate().Alpha(1).SetDuration(200);

            view.ViewTreeObserver.GlobalLayout += (sender, e) =>
            {
                // GlobalLayout fires on every layout pass and this listener is never removed, so
                // the flag limits the slide-in to the first pass, when Height is known. With a
                // height of 400, the panel jumps 400 px down and then animates 400 px back up.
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
