/*
 * Adapts RecyclerView scroll callbacks to plain delegates, so a caller can react to scrolling
 * without subclassing the listener.
 */
using System;
using AndroidX.RecyclerView.Widget;

namespace Melvalio.Android
{
    public class RecyclerViewScrollListener : RecyclerView.OnScrollListener
    {
        private Action OnScroll;
        private Action<int> OnScrollStateChange;

        /// <summary>
        /// onScroll is invoked without a null check, so it must be supplied; onScrollStateChange is
        /// optional.
        /// </summary>
        public RecyclerViewScrollListener(Action onScroll, Action<int> onScrollStateChange = null)
        {
            OnScroll = onScroll;
            OnScrollStateChange = onScrollStateChange;
        }

        public override void OnScrolled(RecyclerView recyclerView, int dx, int dy)
        {
            base.OnScrolled(recyclerView, dx, dy);
            OnScroll();
        }

        public override void OnScrollStateChanged(RecyclerView recyclerView, int newState)
        {
            base.OnScrollStateChanged(recyclerView, newState);
            // newState is RecyclerView's scroll-state integer, passed through unchanged.
            OnScrollStateChange?.Invoke(newState);
        }
    }
}
