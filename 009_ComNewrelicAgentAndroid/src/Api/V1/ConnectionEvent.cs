/*
 * Exposes a Java connection event object to .NET and turns listener callbacks into .NET event
 * handler calls. ConnectionEvent wraps a Java EventObject subclass: its constructors create the
 * Java instance over JNI, and its ConnectionState property calls the Java getter each time it is
 * read. When Connected or Disconnected is called on an IConnectionListenerImplementor, the event
 * is placed in ConnectedEventArgs or DisconnectedEventArgs. It is then passed, with the stored
 * sender, to whichever handler delegate is set. All JNI access for ConnectionEvent goes through
 * the static _members table bound to the Java class name.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Newrelic.Agent.Android.Api.V1 {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.newrelic.agent.android.api.v1']/class[@name='ConnectionEvent']"
	[global::Android.Runtime.Register ("com/newrelic/agent/android/api/v1/ConnectionEvent", DoNotGenerateAcw = true)]
	public sealed class ConnectionEvent : global::Java.Util.EventObject {
		/// <summary>
		/// Binds this type to the Java class by its JNI name. The constructors, the getter and the
		/// handle properties below all resolve through this one shared static table.
		/// </summary>
		static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/newrelic/agent/android/api/v1/ConnectionEvent", typeof (ConnectionEvent));

		/// <summary>
		/// Raw JNI handle of the bound Java class, read from _members on each access rather than
		/// stored in a field.
		/// </summary>
		internal static IntPtr class_ref {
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
			// ThresholdClass and ThresholdType tell the base Java.Lang.Object which class and
			// managed type its member lookups start from. Both come from _members, so they match
			// the bound class.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object handle instead of creating a new one. transfer decides
		/// whether this wrapper takes over the reference; for example, TransferLocalRef makes it
		/// own the local ref and release it later.
		/// </summary>
		internal ConnectionEvent (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.newrelic.agent.android.api.v1']/class[@name='ConnectionEvent']/constructor[@name='ConnectionEvent' and count(parameter)=1 and parameter[1][@type='java.lang.Object']]"
		[global::Android.Runtime.Register (".ctor", "(Ljava/lang/Object;)V", "")]
		public unsafe ConnectionEvent (global::Java.Lang.Object source) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The base constructor is given a zero handle. If Handle is already nonzero here, a
			// Java peer exists for this object, so no second Java instance is created.
			if (Handle != IntPtr.Zero)
				return;

			try {
				// One JNI argument slot on the stack. A null source becomes a zero handle, which
				// Java receives as null.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((source == null) ? IntPtr.Zero : ((global::Java.Lang.Object) source).Handle);
				// Creation happens in two steps. StartCreateInstance allocates the Java instance
				// for this object's runtime type, and SetHandle makes the wrapper own the returned
				// local ref. FinishCreateInstance then runs the Java constructor with the same
				// signature and arguments. The signature string must match the Java constructor
				// exactly, or the lookup fails.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/Object;)V", this.GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/Object;)V", this, __args);
			} finally {
				// Keeps the managed source wrapper reachable until the JNI calls above have used
				// its raw handle. This stops it from being collected, and its Java reference
				// released, partway through construction.
				GC.KeepAlive (source);
			}
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.newrelic.agent.android.api.v1']/class[@name='ConnectionEvent']/constructor[@name='ConnectionEvent' and count(parameter)=2 and parameter[1][@type='java.lang.Object'] and parameter[2][@type='com.newrelic.agent.android.api.common.ConnectionState']]"
		[global::Android.Runtime.Register (".ctor", "(Ljava/lang/Object;Lcom/newrelic/agent/android/api/common/ConnectionState;)V", "")]
		public unsafe ConnectionEvent (global::Java.Lang.Object source, global::Com.Newrelic.Agent.Android.Api.Common.ConnectionState connectionState) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			try {
				// Two slots: source, then connectionState, in the order of the Java signature.
				// Either may be null and is then passed as a zero handle.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((source == null) ? IntPtr.Zero : ((global::Java.Lang.Object) source).Handle);
				__args [1] = new JniArgumentValue ((connectionState == null) ? IntPtr.Zero : ((global::Java.Lang.Object) connectionState).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/lang/Object;Lcom/newrelic/agent/android/api/common/ConnectionState;)V", this.GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/lang/Object;Lcom/newrelic/agent/android/api/common/ConnectionState;)V", this, __args);
			} finally {
				// Both wrappers stay alive through the end of creation, for the same reason as in
				// the one-argument constructor.
				GC.KeepAlive (source);
				GC.KeepAlive (connectionState);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.newrelic.agent.android.api.v1']/class[@name='ConnectionEvent']/method[@name='getConnectionState' and count(parameter)=0]"
		public unsafe global::Com.Newrelic.Agent.Android.Api.Common.ConnectionState ConnectionState {
			[global::Android.Runtime.Register ("getConnectionState", "()Lcom/newrelic/agent/android/api/common/ConnectionState;", "")]
			get {
				// Each read calls the Java getConnectionState method through JNI; nothing is
				// cached on the managed side. The returned local ref is wrapped, and the wrapper
				// then owns it and releases it.
				return global::Java.Lang.Object.GetObject<global::Com.Newrelic.Agent.Android.Api.Common.ConnectionState> (_members.InstanceMethods.InvokeAbstractObjectMethod ("getConnectionState.()Lcom/newrelic/agent/android/api/common/ConnectionState;", this, null).Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

	}

	/// <summary>
	/// Carries the ConnectionEvent passed to a connected callback. The event is stored exactly as
	/// given, null included, and P0 returns it unchanged.
	/// </summary>
	public class ConnectedEventArgs : global::System.EventArgs {

		global::Com.Newrelic.Agent.Android.Api.V1.ConnectionEvent p0;

		public ConnectedEventArgs (global::Com.Newrelic.Agent.Android.Api.V1.ConnectionEvent p0)
		{
			this.p0 = p0;
		}

		public global::Com.Newrelic.Agent.Android.Api.V1.ConnectionEvent P0 {
			get { return p0; }
		}
	}

	/// <summary>
	/// Same shape as ConnectedEventArgs, used for disconnected callbacks.
	/// </summary>
	public class DisconnectedEventArgs : global::System.EventArgs {

		global::Com.Newrelic.Agent.Android.Api.V1.ConnectionEvent p0;

		public DisconnectedEventArgs (global::Com.Newrelic.Agent.Android.Api.V1.ConnectionEvent p0)
		{
			this.p0 = p0;
		}

		public global::Com.Newrelic.Agent.Android.Api.V1.ConnectionEvent P0 {
			get { return p0; }
		}
	}

	/// <summary>
	/// An <see cref="global::Com.Newrelic.Agent.Android.Api.V1.IConnectionListener" /> implementation which exposes a handler
	/// for each interface method it implements.
	/// </summary>
	[global::Android.Runtime.Register ("mono/com/newrelic/agent/android/api/v1/ConnectionListenerImplementor")]
	internal sealed class IConnectionListenerImplementor : global::Java.Lang.Object, global::Com.Newrelic.Agent.Android.Api.V1.IConnectionListener {
		/// <summary>
		/// The object reported as sender to every handler. It is set once in the constructor, after
		/// the Java instance exists.
		/// </summary>
		object sender;

		/// <summary>
		/// Creates the Java instance with its no-argument constructor, using the same two-step
		/// StartCreateInstance and FinishCreateInstance sequence as ConnectionEvent, then records
		/// the sender.
		/// </summary>
		public unsafe IConnectionListenerImplementor (object sender) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			var __r = JniPeerMembers.InstanceMethods.StartCreateInstance ("()V", this.GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			JniPeerMembers.InstanceMethods.FinishCreateInstance ("()V", this, null);
			this.sender = sender;
		}

#pragma warning disable 0649
		public EventHandler<global::Com.Newrelic.Agent.Android.Api.V1.ConnectedEventArgs> ConnectedHandler;
#pragma warning restore 0649

		public void Connected (global::Com.Newrelic.Agent.Android.Api.V1.ConnectionEvent p0)
		{
			// Copies the field to a local first. That way, a handler removed on another thread
			// between the null check and the call cannot cause a null invocation. With no handler
			// set, the call does nothing.
			var __h = ConnectedHandler;
			if (__h != null)
				__h (sender, new Com.Newrelic.Agent.Android.Api.V1.ConnectedEventArgs (p0));
		}
#pragma warning disable 0649
		public EventHandler<global::Com.Newrelic.Agent.Android.Api.V1.DisconnectedEventArgs> DisconnectedHandler;
#pragma warning restore 0649

		public void Disconnected (global::Com.Newrelic.Agent.Android.Api.V1.ConnectionEvent p0)
		{
			// Same copy-then-check pattern as Connected. If DisconnectedHandler is unset, the call
			// does nothing.
			var __h = DisconnectedHandler;
			if (__h != null)
				__h (sender, new Com.Newrelic.Agent.Android.Api.V1.DisconnectedEventArgs (p0));
		}

		/// <summary>
		/// True only when neither handler is set, meaning any callback on this listener would do
		/// nothing.
		/// </summary>
		internal static bool __IsEmpty (IConnectionListenerImplementor value)
		{
			return value.ConnectedHandler == null && value.DisconnectedHandler == null;
		}
	}
}
