/*
 * Keeps a second ListView aligned with the one being scrolled: on each scroll event it moves the
 * other list to the same first item and pixel offset.
 */
using System;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using static Android.Widget.AbsListView;

namespace Melvalio.Android
{
    public class ListScrollerListener : Java.Lang.Object, IOnScrollListener
    {
        ListView otherList;

        public ListScrollerListener(ListView otherList)
        {
            this.otherList = otherList;
        }

        public void OnScroll(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount)
        {
            // Both lists must have a visible first child. Comparing their Top values skips the
            // move when the lists are already aligned; for example, a Top of -12 moves the other
            // list to firstVisibleItem at -12.
            if (view.GetChildAt(0) != null && otherList.GetChildAt(0) != null && view.GetChildAt(0).Top != otherList.GetChildAt(0).Top)
            {
                otherList.SetSelectionFromTop(firstVisibleItem, view.GetChildAt(0).Top);
            }
        }

        public void OnScrollStateChanged(AbsListView view, [GeneratedEnum] ScrollState scrollState)
        {
        }
    }
}
