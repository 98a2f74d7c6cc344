// Stand-in for Android.OS.Handler and Looper: the main looper is the host's UI loop.
using System;
using Android.App;

namespace Android.OS
{
    public class Looper : Java.Lang.Object
    {
        Looper() { }

        public static Looper MainLooper { get; } = new Looper();
    }

    public class Handler : Java.Lang.Object
    {
        public Handler(Looper looper) { }

        public bool Post(Action action)
        {
            StandIn.Post(action);
            return true;
        }
    }
}
