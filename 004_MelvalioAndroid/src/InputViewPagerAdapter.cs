/*
 * Pager adapter that serves a fixed list of input pages; Count and GetItem read straight from the
 * list given to the constructor.
 */
using System.Collections.Generic;
using AndroidX.Legacy.App;

namespace Melvalio.Android
{
    public class InputViewPagerAdapter : FragmentStatePagerAdapter
    {
        /// <summary>
        /// The constructor replaces this empty initial list with the caller's list, without copying
        /// it.
        /// </summary>
        public List<ViewPagerInputFragment> items = new System.Collections.Generic.List<ViewPagerInputFragment>();

        public InputViewPagerAdapter(global::Android.App.FragmentManager fm, List<ViewPagerInputFragment> fragments) : base(fm)
        {
            this.items = fragments;
        }

        public override int Count => this.items.Count;

        /// <summary>
        /// The List indexer throws ArgumentOutOfRangeException for any position outside 0..Count-1.
        /// </summary>
        public override global::Android.App.Fragment GetItem(int position)
        {
            return this.items[position];
        }
    }
}
