/*
 * Displays one walkthrough page. The creator sets Text and ImageResource on the instance,
 * OnCreateView inflates the cell and binds its image and label, and OnViewCreated copies the two
 * values into them.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using Melvalio.Android.Fragments;

namespace Melvalio.Android
{
    /// <summary>
    /// Fragment that houses an image and a description to be enclosed in Onboarding tray.
    /// </summary>
    public class OnboardingFragment : BaseFragment
    {
        public String Text { get; set; }
        public int ImageResource { get; set; }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        public ImageView imgImage { get; set; }
        public TextView lblBody { get; set; }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.OnboardingCell, null);
            this.PopulateViewProperties(view);
			return view;
        }
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
			// The values come from instance properties, not from Arguments, so they must be set
			// before the view is created.
			imgImage.SetImageResource(ImageResource);
			lblBody.Text = Text;
        }
    }
}
