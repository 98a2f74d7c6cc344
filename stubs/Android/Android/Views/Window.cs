// Stand-in for Android.Views.Window, IWindowManager and Display: an activity's window holds its views under the decor view;
// the display is the fixed phone screen of DisplayMetrics.
using Android.App;
using Android.Graphics;
using Android.Widget;

namespace Android.Views
{
    public class Window : Java.Lang.Object
    {
        internal Window(Activity activity)
        {
            DecorView = new FrameLayout(activity) { LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent) };
        }

        public View DecorView { get; }
    }

    public interface IWindowManager
    {
        Display DefaultDisplay { get; }
    }

    sealed class DisplayWindowManager : IWindowManager
    {
        public Display DefaultDisplay { get; } = new Display();
    }

    public class Display : Java.Lang.Object
    {
        public void GetSize(Point outSize)
        {
            var metrics = StandIn.Application.Resources.DisplayMetrics;
            outSize.X = metrics.WidthPixels;
            outSize.Y = metrics.HeightPixels;
        }
    }
}
