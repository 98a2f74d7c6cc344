/*
 * Runs the first-launch walkthrough: five image-and-text pages in a ViewPager, with a row of dot
 * indicators built to match the page count and restyled as the pager scrolls. Skip and Back both
 * close the activity, and unless the launching intent set ShouldFinish, they also open
 * MainActivity. The adapter gives the pager the prebuilt OnboardingFragment instances by position.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Widget;
using AndroidX.Legacy.App;
using AndroidX.ViewPager.Widget;
using Android.Views;
using Android.Runtime;
using Android.Content.PM;

namespace Melvalio.Android
{
    [Activity(Label = "OnboardingActivity", Theme = "@style/Theme.MyTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class OnboardingActivity : BaseActivity
    {
	    private bool ShouldFinish;

        public Button btnSkip { get; set; }
        public LinearLayout llIndicatorContainer { get; set; }
        public ViewPager vpOnboarding { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            RequestWindowFeature(WindowFeatures.NoTitle);
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.Onboarding);
            this.PopulateViewProperties<OnboardingActivity>();

		    // Defaults to false, so a plain launch continues to MainActivity when the walkthrough
		    // is left.
		    ShouldFinish = Intent.GetBooleanExtra("ShouldFinish", false);
            SetupViewBindings();
        }

        private void SetupViewBindings()
        {
            btnSkip.Click += (sender, e) => 
            {
                Finish();
                if (!ShouldFinish)
                    StartActivity(typeof(MainActivity));
            };

			var fragments = new List<OnboardingFragment>();
			fragments.Add(new OnboardingFragment{ ImageResource = Resource.Drawable.onboard1, 
				Text = "Calculate ballistics based on your favorite load with a \"cheat sheet\" to tape to your firearm for quick reference."});
			fragments.Add(new OnboardingFragment { ImageResource = Resource.Drawable.onboard3,
				Text = "Use your favorite setting to apply to the 4DOF® calculator and determine precise trajectory solutions." });
			fragments.Add(new OnboardingFragment { ImageResource = Resource.Drawable.onboard2,
				Text = "Add a favorite load to get started calculating angled shots and reference this saved solution when using the app." });
			fragments.Add(new OnboardingFragment { ImageResource = Resource.Drawable.onboard4,
				Text = "Accurately calculate angled shots by accounting for important conditions that current programs overlook." });
            fragments.Add(new OnboardingFragment { ImageResource = Resource.Drawable.onboard5,
				Text = "Tap on the create favorite page to get started building your favorite load to develop shooting accuracy now." });

			vpOnboarding.Adapter = new OnboardingViewPagerAdapter(this.FragmentManager, fragments);

			for (var i = 0; i < fragments.Count; i++)
            {
                var child = new RelativeLayout(this);
                // Each dot is 8 times Density pixels square, and every dot but the first gets a
                // left margin of 10 times Density, so at a density of 2 the dots are 16 px wide
                // with 20 px gaps.
                child.LayoutParameters = new LinearLayout.LayoutParams((int)(Density * 8), (int)(Density * 8));

                if (i != 0)
                {
                    (child.LayoutParameters as LinearLayout.MarginLayoutParams).LeftMargin = (int)(10 * Density);
                }

                child.Background = Resources.GetDrawable(Resource.Drawable.indicator_unselected);
                llIndicatorContainer.AddView(child);
            }

            // On every scroll, all dots get the indicator_selected drawable, then one dot is
            // switched to indicator_unselected. That dot is e.Position, or the next one once the
            // offset reaches half the pager width: with a width of 1080 and e.Position 1, an
            // offset of 600 px is at least 540, so dot 2 changes.
            vpOnboarding.PageScrolled += (sender, e) => {
                for (int i = 0; i < fragments.Count; i++)
                {
                    llIndicatorContainer.GetChildAt(i).Background = Resources.GetDrawable(Resource.Drawable.indicator_selected);
                }

                var selectedPosition = e.Position;

                if (e.PositionOffsetPixels >= vpOnboarding.Width / 2)
                    selectedPosition++;

                llIndicatorContainer.GetChildAt(selectedPosition).Background = Resources.GetDrawable(Resource.Drawable.indicator_unselected);
            };
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            if(!ShouldFinish)
                StartActivity(typeof(MainActivity));
        }

    }

    /// <summary>
    /// View Adapter for the Onboarding Fragments.
    /// </summary>
    public class OnboardingViewPagerAdapter : FragmentStatePagerAdapter
    {
        public List<OnboardingFragment> items = new List<OnboardingFragment>();
        /// <summary>
        /// The list passed in replaces the initial empty one, and GetItem returns the same fragment
        /// instances from it rather than creating new ones.
        /// </summary>
        public OnboardingViewPagerAdapter(FragmentManager fm, List<OnboardingFragment> fragments) : base(fm) { items = fragments; }

        public override int Count
        {
            get
            {
                return items.Count;
            }
        }

        public override Fragment GetItem(int position)
        {
            return items[position];
        }
    }
}
