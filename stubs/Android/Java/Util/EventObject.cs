// Stand-in for Mono.Android's Java.Util.EventObject: the base of bound Java event classes.
using System;
using Android.Runtime;

namespace Java.Util
{
    public class EventObject : Java.Lang.Object
    {
        protected EventObject(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}
