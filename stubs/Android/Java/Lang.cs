// Stand-in for Mono.Android's Java.Lang: the base of every bound Java object, char sequences, runnables and the VM's GC calls.
using System;
using Android.Runtime;

namespace Java.Lang
{
    public class Object : IDisposable, IJavaObject, Java.Interop.IJavaPeerable
    {
        public Object() { }

        public Object(IntPtr handle, JniHandleOwnership transfer) { }

        public IntPtr Handle => IntPtr.Zero;

        public void Dispose() => Dispose(true);

        protected virtual void Dispose(bool disposing) { }

        // Generated bindings' peer members; there is no Java VM, so no handle is ever set and no Java object is found.
        static readonly Java.Interop.JniPeerMembers members = new XAPeerMembers("java/lang/Object", typeof(Object));

        public virtual Java.Interop.JniPeerMembers JniPeerMembers => members;

        protected virtual IntPtr ThresholdClass => IntPtr.Zero;

        protected virtual Type ThresholdType => typeof(Object);

        protected void SetHandle(IntPtr value, JniHandleOwnership transfer) { }

        // A boxed value, as Java's Integer: what an int becomes when the app stores it as a Java object (a view's Tag).
        object boxed;

        public static implicit operator Object(int value) => new Object { boxed = value };

        public static explicit operator int(Object value) => (int)value.boxed;

        public override string ToString() => boxed?.ToString() ?? base.ToString();

        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject => null;

        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject => null;
    }

    public interface ICharSequence { }

    public class Runtime : Object
    {
        static readonly Runtime runtime = new Runtime();

        public static Runtime GetRuntime() => runtime;

        public virtual void Gc() => GC.Collect();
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
