// Stand-in for Android.Views.InputMethods: the soft keyboard, shown for a view or hidden (stand-in state: whether it is up).
namespace Android.Views.InputMethods
{
    public sealed class InputMethodManager : Java.Lang.Object
    {
        internal static InputMethodManager Instance { get; } = new InputMethodManager();

        public bool IsKeyboardShown { get; private set; }

        public bool HideSoftInputFromWindow(OS.IBinder windowToken, HideSoftInputFlags flags)
        {
            bool wasShown = IsKeyboardShown;
            IsKeyboardShown = false;
            return wasShown;
        }

        public bool ShowSoftInput(View view, ShowFlags flags) => IsKeyboardShown = true;
    }

    public enum HideSoftInputFlags { None = 0 }

    public enum ImeAction { None = 1, Go = 2, Search = 3, Send = 4, Next = 5, Done = 6 }

    public enum ShowFlags { Implicit = 1, Forced = 2 }
}
