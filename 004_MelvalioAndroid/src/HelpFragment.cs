/*
 * Shows a searchable help list and draws each entry as one block of text, with the title in a
 * heavy typeface and the body in a lighter one. OnViewCreated wires the menu button and the search
 * box, and binds a CustomListAdapter fed from HelpHelper.HelpItems, with GetView as its cell
 * builder. Typing in the search box swaps the adapter's visible items for a filtered subset of its
 * full list and refreshes the list. MelvalioTypefaceSpan supplies the per-range typefaces that
 * GetView applies.
 */
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Melvalio.Android.Fragments;
using Melvalio.Shared;
using Android.Text.Style;
using Android.Content;
using Android.Net;

namespace Melvalio.Android
{
    public class HelpFragment : BaseFragment
    {
        /// <summary>
        /// Holds two lists: allItems, which is never replaced, and items, which is the visible
        /// subset that the search handler reassigns.
        /// </summary>
        private CustomListAdapter<HelpItem> adapter;
        private InputMethodManager inputManager;


        // Elements
        public ImageButton btnMenu { get; set; }
        public ListView lvHelp { get; set; }
        public EditText txtSearch { get; set; }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.fragment_help, null);
            this.PopulateViewProperties(view);
            return view;
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            // Fetched here so the menu button can hide the keyboard before the drawer covers the
            // search box.
            inputManager = (InputMethodManager) Activity.GetSystemService(Context.InputMethodService);
            btnMenu.Click += (sender, args) =>
            {
                MainActivity.Instance.dlDrawer.OpenDrawer(MainActivity.Instance.flMenuContainer);
                inputManager.HideSoftInputFromWindow(txtSearch.WindowToken, HideSoftInputFlags.None);
            };
            txtSearch.TextChanged += txtSearch_TextChanged;
            // GetView is passed as the cell factory, so each row is built or recycled by the
            // method below.
            adapter = new CustomListAdapter<HelpItem>(HelpHelper.HelpItems, GetView);
            // Bind the data to the view
            lvHelp.Adapter = adapter;
        }

        /// <summary>
        /// Recycles convertView when one is given, so the click handler is attached only once, when
        /// a cell is first inflated; everything after that block is rebound on every call.
        /// </summary>
        private View GetView(HelpItem item, int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            if (view == null)
            {
                view = Activity.LayoutInflater.Inflate(Resource.Layout.cell_help, null);

                // This handler reads view.Tag when the button is clicked, not when the cell is
                // created, so a recycled cell acts for whatever item it currently shows.
                view.FindViewById<Button>(Resource.Id.btn_action).Click += (sender, e) =>
                {
                    int tag = (int)view.Tag;
                    switch (tag)
                    {
                        // Only the entry at index 1 of the full list opens a URL in an external
                        // viewer; every other index does nothing.
                        case 1:
                            Intent i = new Intent(Intent.ActionView);
                            i.SetData(Uri.Parse("https://vimeo.com/237738443"));
                            StartActivity(i);
                            break;
                        default:
                            break;
                    }
                };
            }

            // The tag is the index in allItems, not the row position, so an entry keeps the same
            // tag when search filtering moves it up or down.
            view.Tag = adapter.allItems.IndexOf(item);
            view.FindViewById<Button>(Resource.Id.btn_action).Text = item.ButtonTitle;
            if (string.IsNullOrEmpty(item.ButtonTitle))
            {
                view.FindViewById<Button>(Resource.Id.btn_action).Visibility = ViewStates.Gone;
                // Without the button, a bottom padding of 15 density-independent units keeps the
                // spacing; at a density of 3.0 this is 45 pixels.
                var densityPaddingBottom = (int)(15f * ParentActivity.Density);
                view.SetPadding(0, 0, 0, densityPaddingBottom);
            }
            else
            {
                view.FindViewById<Button>(Resource.Id.btn_action).Visibility = ViewStates.Visible;
                view.SetPadding(0, 0, 0, 0);
            }
            // The title and body are joined by one space, so the title occupies [0, Title.Length)
            // and the body, together with that space, fills the rest of the text.
            SpannableString ss = new SpannableString(item.Title + " " + item.Body);
            ss.SetSpan(new MelvalioTypefaceSpan("Normal").SetTypeface(ActivityExtensions.AvenirBlack), 0, item.Title.Length, SpanTypes.ExclusiveExclusive);
            ss.SetSpan(new MelvalioTypefaceSpan("Normal").SetTypeface(ActivityExtensions.AvenirBook), item.Title.Length, ss.Length(), SpanTypes.ExclusiveExclusive);
            view.FindViewById<TextView>(Resource.Id.lbl_info).TextFormatted = ss;

            return view;
        }

        void txtSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            // An empty box restores the full list, and any other text filters case-insensitively
            // on either title or body.
            if (!string.IsNullOrEmpty(txtSearch.Text))
            {
                string text = txtSearch.Text.ToLower();
                // Entries whose title matches sort before body-only matches, and because OrderBy
                // is stable each group keeps its original order.
                adapter.items = adapter.allItems.Where(m => m.Title.ToLower().Contains(text) || m.Body.ToLower().Contains(text)).OrderBy(m => m.Title.ToLower().Contains(text) ? 0 : 1).ToList();
            }
            else
            {
                adapter.items = adapter.allItems;
            }
            // Needed after either branch, because reassigning items alone does not redraw the
            // ListView.
            adapter.NotifyDataSetChanged();
        }
    }

    /// <summary>
    /// A TypefaceSpan that replaces the paint's typeface with a supplied Typeface instead of
    /// relying only on the family name.
    /// </summary>
    public class MelvalioTypefaceSpan : TypefaceSpan
    {
        private Typeface _typeface;

        public MelvalioTypefaceSpan(string family) : base(family)
        {
        }

        /// <summary>
        /// Returns the span itself so that it can be built and configured in one expression, as
        /// GetView does.
        /// </summary>
        public MelvalioTypefaceSpan SetTypeface(Typeface typeface)
        {
            _typeface = typeface;
            return this;
        }

        public override void UpdateDrawState(TextPaint ds)
        {
            base.UpdateDrawState(ds);
            ds.SetTypeface(_typeface);
        }

        /// <summary>
        /// Applies the same typeface when measuring as when drawing, so the layout widths match the
        /// rendered glyphs.
        /// </summary>
        public override void UpdateMeasureState(TextPaint paint)
        {
            base.UpdateMeasureState(paint);
            paint.SetTypeface(_typeface);
        }
    }
}
