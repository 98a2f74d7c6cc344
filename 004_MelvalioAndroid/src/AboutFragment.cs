/*
 * Inflates the fragment_about layout and makes its menu button open the flMenuContainer drawer of
 * the shared MainActivity.Instance.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Melvalio.Android
{
    public class AboutFragment : Melvalio.Android.Fragments.BaseFragment
    {
        public ImageButton btnMenu { get; set; }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.fragment_about, null);

            this.PopulateViewProperties(view);

            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            // btnMenu is never assigned in this class, so it must already be set when
            // OnViewCreated runs or this subscription throws.
            this.btnMenu.Click += (sender, args) =>
            {
                MainActivity.Instance.dlDrawer.OpenDrawer(MainActivity.Instance.flMenuContainer);
            };
        }
    }
}
