/*
 * Lets .NET code call a Java object that implements the connection listener interface, and routes
 * Java calls on a .NET listener back into managed code. The invoker first checks the handle's Java
 * type. It then keeps a global reference to the object's concrete class, which serves both as
 * ThresholdClass and as the class for method ID lookups. Connected and Disconnected look up their
 * Java method ID on first use, cache it per instance, and make a void JNI call. The static n_
 * methods run the other way: they wrap the Java receiver and argument, call the managed interface
 * method, and cache their delegates in static fields.
 */
using System;
using Android.Runtime;

namespace Com.Newrelic.Agent.Android.Api.V1 {
	[global::Android.Runtime.Register ("com/newrelic/agent/android/api/v1/ConnectionListener", DoNotGenerateAcw = true)]
	internal class IConnectionListenerInvoker : global::Java.Lang.Object, global::Com.Newrelic.Agent.Android.Api.V1.IConnectionListener {
		/// <summary>
		/// Binds to the Java interface itself. java_class_ref from this table is the type Validate
		/// tests against, while class_ref below is the concrete class of the wrapped object.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/newrelic/agent/android/api/v1/ConnectionListener", typeof (IConnectionListenerInvoker));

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
			// Points at the instance's concrete Java class rather than the interface, so lookups
			// made through the base type find the methods on the class that implements them.
			get { return class_ref; }
		}

        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Global reference owned by this instance: created in the constructor and deleted in
		/// Dispose. Zero means it is not yet set or has already been released.
		/// </summary>
		IntPtr class_ref;

		public static new global::Com.Newrelic.Agent.Android.Api.V1.IConnectionListener GetObject (IntPtr handle, global::Android.Runtime.JniHandleOwnership transfer)
		{
			// Resolves the handle to a managed IConnectionListener wrapper. It hides the base
			// GetObject so the result is typed as the interface.
			return global::Java.Lang.Object.GetObject<global::Com.Newrelic.Agent.Android.Api.V1.IConnectionListener> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Runs before the base constructor, so a handle of the wrong Java type is rejected
			// with an InvalidCastException. The message names the handle's actual Java class, and
			// the rejection happens before any wrapper state exists.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.newrelic.agent.android.api.v1.ConnectionListener"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Releases the class global ref at most once. Zeroing it afterwards makes a second
			// Dispose skip the delete instead of freeing the same reference twice. The base
			// Dispose runs only after this wrapper's own reference is cleared.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IConnectionListenerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local ref that lives only for the current JNI frame. It is
			// therefore promoted to a global ref for use across later calls, and the local ref is
			// deleted at once.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_connected_Lcom_newrelic_agent_android_api_v1_ConnectionEvent_;
#pragma warning disable 0169
		static Delegate GetConnected_Lcom_newrelic_agent_android_api_v1_ConnectionEvent_Handler ()
		{
			// Creates the delegate on the first request and reuses it afterwards. The cast
			// requires n_Connected's shape: three IntPtr parameters and no result.
			if (cb_connected_Lcom_newrelic_agent_android_api_v1_ConnectionEvent_ == null)
				cb_connected_Lcom_newrelic_agent_android_api_v1_ConnectionEvent_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Connected_Lcom_newrelic_agent_android_api_v1_ConnectionEvent_);
			return cb_connected_Lcom_newrelic_agent_android_api_v1_ConnectionEvent_;
		}

		static void n_Connected_Lcom_newrelic_agent_android_api_v1_ConnectionEvent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			// Entry point for a Java call into a managed listener. Both handles are wrapped with
			// DoNotTransfer because the JNI caller still owns those references. The call is then
			// dispatched through the interface, so any managed implementation receives it.
			global::Com.Newrelic.Agent.Android.Api.V1.IConnectionListener __this = global::Java.Lang.Object.GetObject<global::Com.Newrelic.Agent.Android.Api.V1.IConnectionListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Newrelic.Agent.Android.Api.V1.ConnectionEvent p0 = global::Java.Lang.Object.GetObject<global::Com.Newrelic.Agent.Android.Api.V1.ConnectionEvent> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.Connected (p0);
		}
#pragma warning restore 0169

		IntPtr id_connected_Lcom_newrelic_agent_android_api_v1_ConnectionEvent_;
		public unsafe void Connected (global::Com.Newrelic.Agent.Android.Api.V1.ConnectionEvent p0)
		{
			// The method ID is looked up against this instance's class on the first call and
			// cached in the field, so later calls skip the lookup.
			if (id_connected_Lcom_newrelic_agent_android_api_v1_ConnectionEvent_ == IntPtr.Zero)
				id_connected_Lcom_newrelic_agent_android_api_v1_ConnectionEvent_ = JNIEnv.GetMethodID (class_ref, "connected", "(Lcom/newrelic/agent/android/api/v1/ConnectionEvent;)V");
			JValue* __args = stackalloc JValue [1];
			// A null event is passed to Java as a zero handle, which Java receives as null.
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_connected_Lcom_newrelic_agent_android_api_v1_ConnectionEvent_, __args);
		}
		static Delegate cb_disconnected_Lcom_newrelic_agent_android_api_v1_ConnectionEvent_;
#pragma warning disable 0169
		static Delegate GetDisconnected_Lcom_newrelic_agent_android_api_v1_ConnectionEvent_Handler ()
		{
			if (cb_disconnected_Lcom_newrelic_agent_android_api_v1_ConnectionEvent_ == null)
				cb_disconnected_Lcom_newrelic_agent_android_api_v1_ConnectionEvent_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_Disconnected_Lcom_newrelic_agent_android_api_v1_ConnectionEvent_);
			return cb_disconnected_Lcom_newrelic_agent_android_api_v1_ConnectionEvent_;
		}

		/// <summary>
		/// Mirror of n_Connected for disconnected calls, with the same borrowed-reference handling.
		/// </summary>
		static void n_Disconnected_Lcom_newrelic_agent_android_api_v1_ConnectionEvent_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Newrelic.Agent.Android.Api.V1.IConnectionListener __this = global::Java.Lang.Object.GetObject<global::Com.Newrelic.Agent.Android.Api.V1.IConnectionListener> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Com.Newrelic.Agent.Android.Api.V1.ConnectionEvent p0 = global::Java.Lang.Object.GetObject<global::Com.Newrelic.Agent.Android.Api.V1.ConnectionEvent> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.Disconnected (p0);
		}
#pragma warning restore 0169

		IntPtr id_disconnected_Lcom_newrelic_agent_android_api_v1_ConnectionEvent_;
		public unsafe void Disconnected (global::Com.Newrelic.Agent.Android.Api.V1.ConnectionEvent p0)
		{
			// Same lazy per-instance method ID lookup as Connected, here for the Java disconnected
			// method.
			if (id_disconnected_Lcom_newrelic_agent_android_api_v1_ConnectionEvent_ == IntPtr.Zero)
				id_disconnected_Lcom_newrelic_agent_android_api_v1_ConnectionEvent_ = JNIEnv.GetMethodID (class_ref, "disconnected", "(Lcom/newrelic/agent/android/api/v1/ConnectionEvent;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
			JNIEnv.CallVoidMethod  (Handle, id_disconnected_Lcom_newrelic_agent_android_api_v1_ConnectionEvent_, __args);
		}

	}
}
