/*
 * Builds a ViewPager page-change listener from C# delegates, and each of the three interface
 * callbacks passes its arguments unchanged to the matching action. Deriving from Java.Lang.Object
 * gives the instance the Java peer that Android needs to call it.
 */
using System;
using AndroidX.ViewPager.Widget;

namespace Me.Dordavan
{
    internal sealed class MyOnPageChangeListener: Java.Lang.Object, ViewPager.IOnPageChangeListener
    {
        readonly Action<int> _onPageScrollStateChangedAction;
        readonly Action<int, float, int> _onPageScrolledAction;
        readonly Action<int> _onPageSelectedAction;

        /// <summary>
        /// Any action may be null, and that callback then does nothing.
        /// </summary>
        public MyOnPageChangeListener(Action<int> onPageScrollStateChangedAction, Action<int, float, int> onPageScrolledAction, Action<int> onPageSelectedAction)
        {
            _onPageScrollStateChangedAction = onPageScrollStateChangedAction;
            _onPageScrolledAction = onPageScrolledAction;
            _onPageSelectedAction = onPageSelectedAction;
        }

        public void OnPageScrollStateChanged(int state)
        {
            _onPageScrollStateChangedAction?.Invoke(state);
        }

        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {
            // The positionOffset argument is the fraction scrolled past the page at position, and
            // positionOffsetPixels is that same offset in pixels.
            _onPageScrolledAction?.Invoke(position, positionOffset, positionOffsetPixels);
        }

        public void OnPageSelected(int position)
        {
            _onPageSelectedAction?.Invoke(position);
        }
    }
}
