// Stand-in for Mono.Android's Java.Lang: the base of every bound Java object, runnables and the VM's GC call.
using System;
using Android.Runtime;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public Object() { }

        public Object(IntPtr handle, JniHandleOwnership transfer) { }

        public IntPtr Handle => IntPtr.Zero;

        public void Dispose() => Dispose(true);

        protected virtual void Dispose(bool disposing) { }
    }

    public interface IRunnable
    {
        void Run();
    }

    public sealed class Runnable : Object, IRunnable
    {
        readonly Action handler;

        public Runnable(Action handler) { this.handler = handler; }

        public void Run() => handler();
    }

    public sealed class JavaSystem : Object
    {
        public static void Gc() => GC.Collect();
    }
}
