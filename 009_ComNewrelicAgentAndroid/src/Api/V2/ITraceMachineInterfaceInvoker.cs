/*
 * Wraps a Java object implementing the trace-machine interface so .NET code can read three values:
 * the current thread ID, the current thread name and a UI-thread flag. Each is a property backed
 * by a Java getter call. The constructor validates the handle's Java type and keeps a global
 * reference to the concrete class. ThresholdClass returns that class, and each getter uses it to
 * look up and cache its method ID on the first read. The static n_ methods serve the reverse
 * direction, turning Java calls on a managed implementation into reads of the same properties;
 * their delegates are cached in static fields.
 */
using System;
using System.Text;
using Android.Runtime;

namespace Com.Newrelic.Agent.Android.Api.V2 {
	[global::Android.Runtime.RegisterAttribute ("com/newrelic/agent/android/api/v2/TraceMachineInterface", DoNotGenerateAcw=true)]
	internal class ITraceMachineInterfaceInvoker : global::Java.Lang.Object, global::Com.Newrelic.Agent.Android.Api.V2.ITraceMachineInterface {
		/// <summary>
		/// Binds to the Java interface. In this class, java_class_ref from here is used only by
		/// Validate's type check.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/newrelic/agent/android/api/v2/TraceMachineInterface", typeof (ITraceMachineInterfaceInvoker));

		static IntPtr java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Global reference owned by this wrapper; the constructor sets it, and Dispose deletes and
		/// zeroes it.
		/// </summary>
		IntPtr class_ref;

		public static new global::Com.Newrelic.Agent.Android.Api.V2.ITraceMachineInterface GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Newrelic.Agent.Android.Api.V2.ITraceMachineInterface> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Evaluated as the base constructor argument, so a mismatched handle throws
			// InvalidCastException before any field of this wrapper is set.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.newrelic.agent.android.api.v2.TraceMachineInterface"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Deleting only when nonzero, then zeroing, keeps a second Dispose from releasing the
			// reference again.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public ITraceMachineInterfaceInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// Promotes the object's class to a global ref for use in later calls, then frees the
			// short-lived local ref.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_getCurrentThreadId;
#pragma warning disable 0169
		static Delegate GetGetCurrentThreadIdHandler ()
		{
			if (cb_getCurrentThreadId == null)
				cb_getCurrentThreadId = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_J) n_GetCurrentThreadId);
			return cb_getCurrentThreadId;
		}

		static long n_GetCurrentThreadId (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Newrelic.Agent.Android.Api.V2.ITraceMachineInterface __this = global::Java.Lang.Object.GetObject<global::Com.Newrelic.Agent.Android.Api.V2.ITraceMachineInterface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The Java caller's receiver is borrowed, not owned. The long result goes straight
			// back to Java as a long.
			return __this.CurrentThreadId;
		}
#pragma warning restore 0169

		IntPtr id_getCurrentThreadId;
		public unsafe long CurrentThreadId {
			get {
				// Lazily resolves getCurrentThreadId, whose descriptor ()J declares a Java long
				// return, and caches the ID per instance.
				if (id_getCurrentThreadId == IntPtr.Zero)
					id_getCurrentThreadId = JNIEnv.GetMethodID (class_ref, "getCurrentThreadId", "()J");
				return JNIEnv.CallLongMethod (Handle, id_getCurrentThreadId);
			}
		}

		static Delegate cb_getCurrentThreadName;
#pragma warning disable 0169
		static Delegate GetGetCurrentThreadNameHandler ()
		{
			if (cb_getCurrentThreadName == null)
				cb_getCurrentThreadName = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetCurrentThreadName);
			return cb_getCurrentThreadName;
		}

		static IntPtr n_GetCurrentThreadName (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Newrelic.Agent.Android.Api.V2.ITraceMachineInterface __this = global::Java.Lang.Object.GetObject<global::Com.Newrelic.Agent.Android.Api.V2.ITraceMachineInterface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The Java caller expects an object reference, so the managed name is converted to a
			// new Java string local ref and returned to that caller.
			return JNIEnv.NewString (__this.CurrentThreadName);
		}
#pragma warning restore 0169

		IntPtr id_getCurrentThreadName;
		public unsafe string CurrentThreadName {
			get {
				if (id_getCurrentThreadName == IntPtr.Zero)
					id_getCurrentThreadName = JNIEnv.GetMethodID (class_ref, "getCurrentThreadName", "()Ljava/lang/String;");
				// GetString copies the Java string into a .NET string. With TransferLocalRef, it
				// also releases the local ref that the call returned.
				return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_getCurrentThreadName), JniHandleOwnership.TransferLocalRef);
			}
		}

		static Delegate cb_isUIThread;
#pragma warning disable 0169
		static Delegate GetIsUIThreadHandler ()
		{
			if (cb_isUIThread == null)
				cb_isUIThread = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsUIThread);
			return cb_isUIThread;
		}

		static bool n_IsUIThread (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Newrelic.Agent.Android.Api.V2.ITraceMachineInterface __this = global::Java.Lang.Object.GetObject<global::Com.Newrelic.Agent.Android.Api.V2.ITraceMachineInterface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Hands the managed flag back to the Java caller as its boolean result.
			return __this.IsUIThread;
		}
#pragma warning restore 0169

		IntPtr id_isUIThread;
		public unsafe bool IsUIThread {
			get {
				if (id_isUIThread == IntPtr.Zero)
					id_isUIThread = JNIEnv.GetMethodID (class_ref, "isUIThread", "()Z");
				// Resolved and cached on the first read, like the other getters. Every read makes
				// a fresh Java call; only the method ID is kept.
				return JNIEnv.CallBooleanMethod (Handle, id_isUIThread);
			}
		}

	}
}
