/*
 * Wraps a Java object implementing the trace-field interface so .NET code can call its single
 * _nr_setTrace method. It also provides the reverse entry point for Java calls into a managed
 * implementation. The constructor validates the handle's Java type, then keeps a global reference
 * to the object's concrete class for ThresholdClass and method lookups; Dispose releases that
 * reference. The method ID is resolved on the first call and cached per instance, while the
 * callback delegate is cached in a static field.
 */
using System;
using Android.Runtime;

namespace Com.Newrelic.Agent.Android.Api.V2 {
	[global::Android.Runtime.RegisterAttribute ("com/newrelic/agent/android/api/v2/TraceFieldInterface", DoNotGenerateAcw=true)]
	internal class ITraceFieldInterfaceInvoker : global::Java.Lang.Object, global::Com.Newrelic.Agent.Android.Api.V2.ITraceFieldInterface {
		/// <summary>
		/// Binds to the Java interface; Validate tests handles against this class.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/newrelic/agent/android/api/v2/TraceFieldInterface", typeof (ITraceFieldInterfaceInvoker));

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
		/// Global class reference owned by this instance, set by the constructor and deleted by
		/// Dispose. It is zero when unset or already released.
		/// </summary>
		IntPtr class_ref;

		public static new global::Com.Newrelic.Agent.Android.Api.V2.ITraceFieldInterface GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Newrelic.Agent.Android.Api.V2.ITraceFieldInterface> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Runs inside the base constructor call's argument list, so a wrong handle throws
			// before the wrapper is built. The message names the handle's actual Java class.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.newrelic.agent.android.api.v2.TraceFieldInterface"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Zeroing after the delete makes repeated Dispose calls skip the release for this
			// field.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public ITraceFieldInterfaceInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The class local ref is promoted to a global ref because local refs do not outlive
			// the current JNI frame. The local ref is then freed.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb__nr_setTrace_Lcom_newrelic_agent_android_tracing_Trace_;
#pragma warning disable 0169
		static Delegate Get_nr_setTrace_Lcom_newrelic_agent_android_tracing_Trace_Handler ()
		{
			// Built once, then reused. The delegate type has to match n__nr_setTrace's three
			// IntPtr parameters and void result.
			if (cb__nr_setTrace_Lcom_newrelic_agent_android_tracing_Trace_ == null)
				cb__nr_setTrace_Lcom_newrelic_agent_android_tracing_Trace_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n__nr_setTrace_Lcom_newrelic_agent_android_tracing_Trace_);
			return cb__nr_setTrace_Lcom_newrelic_agent_android_tracing_Trace_;
		}

		static void n__nr_setTrace_Lcom_newrelic_agent_android_tracing_Trace_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// Handles from Java are borrowed with DoNotTransfer, not owned. The call goes through
			// the interface, so any implementation receives it.
			global::Com.Newrelic.Agent.Android.Api.V2.ITraceFieldInterface __this = global::Java.Lang.Object.GetObject<global::Com.Newrelic.Agent.Android.Api.V2.ITraceFieldInterface> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Newrelic.Agent.Android.Tracing.Trace p0 = global::Java.Lang.Object.GetObject<global::Com.Newrelic.Agent.Android.Tracing.Trace> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this._nr_setTrace (p0);
		}
#pragma warning restore 0169

		IntPtr id__nr_setTrace_Lcom_newrelic_agent_android_tracing_Trace_;
		public unsafe void _nr_setTrace (global::Com.Newrelic.Agent.Android.Tracing.Trace p0)
		{
			// The first call resolves the Java method ID by name and signature on the concrete
			// class, and the field caches it for later calls.
			if (id__nr_setTrace_Lcom_newrelic_agent_android_tracing_Trace_ == IntPtr.Zero)
				id__nr_setTrace_Lcom_newrelic_agent_android_tracing_Trace_ = JNIEnv.GetMethodID (class_ref, "_nr_setTrace", "(Lcom/newrelic/agent/android/tracing/Trace;)V");
			JValue* __args = stackalloc JValue [1];
			// A null trace goes to Java as a zero handle, that is, as null.
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (Handle, id__nr_setTrace_Lcom_newrelic_agent_android_tracing_Trace_, __args);
		}

	}
}
