/*
 * Wraps a Java object that implements the Java logger interface so managed code can treat it as an
 * ILogger. Construction checks the handle against that interface, then keeps a global reference to
 * the object's concrete Java class. ThresholdClass returns that class, and Dispose releases it
 * before the base release of the object handle. The static member table supplies the interface
 * class used in the check.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Newrelic.Agent.Android.Logging;

[global::Android.Runtime.Register("com/newrelic/agent/android/logging/Logger", DoNotGenerateAcw=true)]
internal class ILoggerInvoker : global::Java.Lang.Object, global::Com.Newrelic.Agent.Android.Logging.ILogger {
    /// <summary>
    /// Member lookups are bound to the Java interface name and this managed type; java_class_ref is
    /// read from the same table.
    /// </summary>
    static readonly global::Java.Interop.JniPeerMembers _members = new XAPeerMembers ("com/newrelic/agent/android/logging/Logger", typeof (ILoggerInvoker));
    /// <summary>
    /// Global reference to the wrapped object's runtime class, set in the constructor and cleared
    /// in Dispose.
    /// </summary>
    IntPtr class_ref;

	static IntPtr java_class_ref {
		get {
			return _members.JniPeerType.PeerReference.Handle;
		}
	}

	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
	public override global::Java.Interop.JniPeerMembers JniPeerMembers {
		get { return _members; }
	}

	[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2091:UnrecognizedReflectionPattern",
		Justification = "We know this type will not be trimmed away by the ILLink.")]
	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
	protected override IntPtr ThresholdClass {
		get { return class_ref; }
	}

	[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2111:ReflectionToDynamicallyAccessedMembers",
		Justification = "It is safe to construct any Type.")]
	[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
	protected override global::System.Type ThresholdType {
		get { return _members.ManagedPeerType; }
	}

	[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:RequiresUnreferencedCode",
		Justification = "None of the overridden members have RequiresUnreferencedCodeAttribute.")]
	public static global::Com.Newrelic.Agent.Android.Logging.ILogger GetObject (IntPtr handle, JniHandleOwnership transfer)
	{
		// Returns the managed wrapper for the handle; transfer says whether ownership of the JNI
		// reference passes to it.
		return global::Java.Lang.Object.GetObject<global::Com.Newrelic.Agent.Android.Logging.ILogger> (handle, transfer)!;
	}
	static IntPtr Validate (IntPtr handle)
	{
		// Runs before the base constructor, so a handle that is not an instance of the interface
		// throws InvalidCastException before any wrapper exists.
		if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
			throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
				JNIEnv.GetClassNameFromInstance (handle), "com.newrelic.agent.android.logging.Logger"));
		return handle;
	}
	protected override void Dispose (bool disposing)
	{
		if (class_ref != IntPtr.Zero)
			JNIEnv.DeleteGlobalRef (class_ref);
		// Zeroing after deletion means a second Dispose skips DeleteGlobalRef.
		class_ref = IntPtr.Zero;
		base.Dispose (disposing);
	}

	public ILoggerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
	{
		// The class is promoted to a global reference because a local reference lasts only for the
		// current JNI frame; the local one is then freed.
		IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
		class_ref = JNIEnv.NewGlobalRef (local_ref);
		JNIEnv.DeleteLocalRef (local_ref);
	}
}
