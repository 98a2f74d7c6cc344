// Stand-in for Android.Views.Window (flags, soft input mode, insets), IWindowManager and Display: an activity's window holds its views under the decor view;
// the display is the fixed phone screen of DisplayMetrics.
using Android.App;
using Android.Graphics;
using Android.Widget;

namespace Android.Views
{
    /// <summary>
    /// Window keeps a full-size FrameLayout as its decor view and records the soft input mode and
    /// flags; InsetsController.Show does nothing in this stub, whereas Android shows the requested
    /// bars or keyboard.
    /// </summary>
    public class Window : Java.Lang.Object
    {
        internal Window(Android.Content.Context activity)
        {
            DecorView = new FrameLayout(activity) { LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent) };
        }

        public View DecorView { get; }
        public SoftInput SoftInputMode { get; private set; }
        public WindowManagerFlags Flags { get; private set; }
        public virtual IWindowInsetsController InsetsController { get; } = new InsetsControllerImpl();

        public virtual void SetSoftInputMode(SoftInput mode) => SoftInputMode = mode;

        public virtual void AddFlags(WindowManagerFlags flags) => Flags |= flags;

        sealed class InsetsControllerImpl : IWindowInsetsController
        {
            public void Show(int types) { }
        }
    }

    public interface IWindowInsetsController
    {
        void Show(int types);
    }

    public sealed class WindowInsets : Java.Lang.Object
    {
        public sealed class Type : Java.Lang.Object
        {
            public static int Ime() => 8;
        }
    }

    [System.Flags]
    public enum WindowManagerFlags { KeepScreenOn = 0x80 }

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
