// Stand-in for Android.App.Service and its manifest attribute: a background component (no system starts it here).
using System;
using Android.Content;

namespace Android.App
{
    public abstract class Service : ContextWrapper { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public bool Exported { get; set; }
    }
}
