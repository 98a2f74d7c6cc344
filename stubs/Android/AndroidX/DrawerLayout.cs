// Stand-in for AndroidX.DrawerLayout.Widget.DrawerLayout: a layout whose drawer children are open or closed.
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;

namespace AndroidX.DrawerLayout.Widget
{
    /// <summary>
    /// Opening or closing a drawer only records that fact; nothing moves.
    /// </summary>
    public class DrawerLayout : ViewGroup
    {
        readonly HashSet<View> open = new HashSet<View>();

        public DrawerLayout(Context context) : base(context) { }

        public DrawerLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public virtual void OpenDrawer(View drawerView) => open.Add(drawerView);

        public virtual void CloseDrawer(View drawerView) => open.Remove(drawerView);

        public virtual bool IsDrawerOpen(View drawer) => open.Contains(drawer);
    }
}
