/*
 * Wraps a Java object that implements the measurement interface so managed code can call it
 * through JNI, and lets Java call into a managed implementation. The constructor checks the
 * handle's Java class, then keeps that object's class alive as a global reference in class_ref.
 * Each property and method looks up its JNI method ID against class_ref on first use and caches it
 * in a per-instance id_ field. Each member also has a static n_ callback that finds the managed
 * object behind a Java pointer and reads that member, plus a Get...Handler that builds its
 * delegate once. Dispose releases class_ref, which every lookup needs.
 */
using System;
using Android.Runtime;

namespace Com.Newrelic.Agent.Android.Measurement;

/// <summary>
/// Binds this type to the Java interface name, and DoNotGenerateAcw=true stops an Android callable
/// wrapper from being generated for it.
/// </summary>
[global::Android.Runtime.RegisterAttribute("com/newrelic/agent/android/measurement/Measurement", DoNotGenerateAcw=true)]
internal class IMeasurementInvoker : global::Java.Lang.Object, global::Com.Newrelic.Agent.Android.Measurement.IMeasurement {
	/// <summary>
	/// Peer member table keyed by the Java interface name. It supplies the interface class handle
	/// to java_class_ref and the managed type to ThresholdType.
	/// </summary>
	static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/newrelic/agent/android/measurement/Measurement", typeof (IMeasurementInvoker));
	
	/// <summary>
	/// Global reference to the runtime class of the wrapped object, which may be a concrete
	/// implementing class rather than the interface. It is set in the constructor, used for every
	/// method ID lookup, and is zero after Dispose.
	/// </summary>
	IntPtr class_ref;
	
	/// <summary>
	/// Handle to the interface's own Java class, taken from the peer table. Only Validate uses it,
	/// for the instance check.
	/// </summary>
	static IntPtr java_class_ref {
		get {
			return _members.JniPeerType.PeerReference.Handle;
		}
	}

	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
	public override global::Java.Interop.JniPeerMembers JniPeerMembers {
		// Exposes the shared static member table, so all instances of this wrapper resolve members
		// against the same Java interface.
		get { return _members; }
	}
	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
	protected override IntPtr ThresholdClass {
		get {
			// Returns the concrete runtime class rather than the interface class, so the base
			// type's JNI dispatch works against the class the object really has.
			return class_ref;
		}
	}

	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
	protected override global::System.Type ThresholdType {
		get {
			// Reports the managed peer type registered in _members.
			return _members.ManagedPeerType;
		}
	}

	/// <summary>
	/// Validate runs as the base constructor argument, so a handle of the wrong Java type throws
	/// before the base constructor runs.
	/// </summary>
	public IMeasurementInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
	{
		// GetObjectClass returns a local reference that is only valid in the current JNI frame. It
		// is promoted to a global reference so later calls can use it, and the local reference is
		// deleted at once so it does not occupy a slot in the local reference table.
		IntPtr local_ref  = JNIEnv.GetObjectClass (Handle);
		class_ref = JNIEnv.NewGlobalRef (local_ref);
		JNIEnv.DeleteLocalRef (local_ref);
	}
	
	/// <summary>
	/// Hides the base GetObject so callers get the result typed as the interface. The transfer
	/// value decides whether the returned wrapper takes over the caller's reference.
	/// </summary>
	public static new Com.Newrelic.Agent.Android.Measurement.IMeasurement GetObject (IntPtr handle, JniHandleOwnership transfer)
	{
		return global::Java.Lang.Object.GetObject<Com.Newrelic.Agent.Android.Measurement.IMeasurement> (handle, transfer);
	}

	/// <summary>
	/// Checks that the handle is an instance of the measurement interface. For example, a handle to
	/// a java.lang.String fails with a message that names java.lang.String and the expected
	/// interface name.
	/// </summary>
	static IntPtr Validate (IntPtr handle)
	{
		if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
			throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
					JNIEnv.GetClassNameFromInstance (handle), "com.newrelic.agent.android.measurement.Measurement"));
		// On success the handle passes through unchanged to the base constructor.
		return handle;
	}
	
	/// <summary>
	/// The zero check keeps a repeated Dispose from deleting the same global reference twice.
	/// Zeroing class_ref afterward marks it released before the base type releases the object
	/// handle.
	/// </summary>
	protected override void Dispose (bool disposing)
	{
		if (this.class_ref != IntPtr.Zero)
			JNIEnv.DeleteGlobalRef (this.class_ref);
		this.class_ref = IntPtr.Zero;
		base.Dispose (disposing);
	}

	/// <summary>
	/// Cached delegate for the Java callback; it stays null until GetGetEndTimeHandler first runs.
	/// </summary>
	static Delegate? cb_getEndTime;
#pragma warning disable 0169
	/// <summary>
	/// Builds the native-callable delegate on first request and returns that same instance
	/// afterward. The cast picks the delegate type that matches n_GetEndTime's parameters and long
	/// result.
	/// </summary>
	static Delegate GetGetEndTimeHandler ()
	{
		if (cb_getEndTime == null)
			cb_getEndTime = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_J) n_GetEndTime);
		return cb_getEndTime;
	}

	/// <summary>
	/// Entry point used when Java calls getEndTime. DoNotTransfer is used because the caller still
	/// owns native__this, so the wrapper found or created here must not release it.
	/// </summary>
	static long n_GetEndTime (IntPtr jnienv, IntPtr native__this)
	{
		global::Com.Newrelic.Agent.Android.Measurement.IMeasurement __this = global::Java.Lang.Object.GetObject<global::Com.Newrelic.Agent.Android.Measurement.IMeasurement> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.EndTime;
	}
#pragma warning restore 0169

	IntPtr id_getEndTime;
	/// <summary>
	/// The "()J" signature means no arguments and a long result. The ID is looked up only when the
	/// cached field is still zero, then CallLongMethod invokes it virtually on the wrapped object.
	/// </summary>
	public unsafe long EndTime {
		get {
			if (id_getEndTime == IntPtr.Zero)
				id_getEndTime = JNIEnv.GetMethodID (class_ref, "getEndTime", "()J");
			return JNIEnv.CallLongMethod (((global::Java.Lang.Object) this).Handle, id_getEndTime);
		}
	}

	static Delegate? cb_getEndTimeInSeconds;
#pragma warning disable 0169
	static Delegate GetGetEndTimeInSecondsHandler ()
	{
		if (cb_getEndTimeInSeconds == null)
			cb_getEndTimeInSeconds = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_D) n_GetEndTimeInSeconds);
		return cb_getEndTimeInSeconds;
	}

	/// <summary>
	/// Same pattern as n_GetEndTime, but the result is a double.
	/// </summary>
	static double n_GetEndTimeInSeconds (IntPtr jnienv, IntPtr native__this)
	{
		global::Com.Newrelic.Agent.Android.Measurement.IMeasurement __this = global::Java.Lang.Object.GetObject<global::Com.Newrelic.Agent.Android.Measurement.IMeasurement> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.EndTimeInSeconds;
	}
#pragma warning restore 0169

	IntPtr id_getEndTimeInSeconds;
	/// <summary>
	/// "()D" selects a no-argument method that returns a double. The call runs through the Java
	/// object's virtual dispatch.
	/// </summary>
	public unsafe double EndTimeInSeconds {
		get {
			if (id_getEndTimeInSeconds == IntPtr.Zero)
				id_getEndTimeInSeconds = JNIEnv.GetMethodID (class_ref, "getEndTimeInSeconds", "()D");
			return JNIEnv.CallDoubleMethod (((global::Java.Lang.Object) this).Handle, id_getEndTimeInSeconds);
		}
	}

	static Delegate? cb_getExclusiveTime;
#pragma warning disable 0169
	static Delegate GetGetExclusiveTimeHandler ()
	{
		if (cb_getExclusiveTime == null)
			cb_getExclusiveTime = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_J) n_GetExclusiveTime);
		return cb_getExclusiveTime;
	}

	/// <summary>
	/// Java-side entry for getExclusiveTime; it reads ExclusiveTime from the resolved managed
	/// object.
	/// </summary>
	static long n_GetExclusiveTime (IntPtr jnienv, IntPtr native__this)
	{
		global::Com.Newrelic.Agent.Android.Measurement.IMeasurement __this = global::Java.Lang.Object.GetObject<global::Com.Newrelic.Agent.Android.Measurement.IMeasurement> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.ExclusiveTime;
	}
#pragma warning restore 0169

	IntPtr id_getExclusiveTime;
	/// <summary>
	/// Same lookup-once-then-call pattern as EndTime, using the "()J" signature.
	/// </summary>
	public unsafe long ExclusiveTime {
		get {
			if (id_getExclusiveTime == IntPtr.Zero)
				id_getExclusiveTime = JNIEnv.GetMethodID (class_ref, "getExclusiveTime", "()J");
			return JNIEnv.CallLongMethod (((global::Java.Lang.Object) this).Handle, id_getExclusiveTime);
		}
	}

	static Delegate? cb_getExclusiveTimeInSeconds;
#pragma warning disable 0169
	static Delegate GetGetExclusiveTimeInSecondsHandler ()
	{
		if (cb_getExclusiveTimeInSeconds == null)
			cb_getExclusiveTimeInSeconds = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_D) n_GetExclusiveTimeInSeconds);
		return cb_getExclusiveTimeInSeconds;
	}

	static double n_GetExclusiveTimeInSeconds (IntPtr jnienv, IntPtr native__this)
	{
		global::Com.Newrelic.Agent.Android.Measurement.IMeasurement __this = global::Java.Lang.Object.GetObject<global::Com.Newrelic.Agent.Android.Measurement.IMeasurement> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.ExclusiveTimeInSeconds;
	}
#pragma warning restore 0169

	IntPtr id_getExclusiveTimeInSeconds;
	/// <summary>
	/// Same lookup-once-then-call pattern as EndTimeInSeconds, using the "()D" signature.
	/// </summary>
	public unsafe double ExclusiveTimeInSeconds {
		get {
			if (id_getExclusiveTimeInSeconds == IntPtr.Zero)
				id_getExclusiveTimeInSeconds = JNIEnv.GetMethodID (class_ref, "getExclusiveTimeInSeconds", "()D");
			return JNIEnv.CallDoubleMethod (((global::Java.Lang.Object) this).Handle, id_getExclusiveTimeInSeconds);
		}
	}

	static Delegate? cb_isFinished;
#pragma warning disable 0169
	static Delegate GetIsFinishedHandler ()
	{
		if (cb_isFinished == null)
			cb_isFinished = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsFinished);
		return cb_isFinished;
	}

	/// <summary>
	/// The bool returned here goes back to Java as its boolean result.
	/// </summary>
	static bool n_IsFinished (IntPtr jnienv, IntPtr native__this)
	{
		global::Com.Newrelic.Agent.Android.Measurement.IMeasurement __this = global::Java.Lang.Object.GetObject<global::Com.Newrelic.Agent.Android.Measurement.IMeasurement> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.IsFinished;
	}
#pragma warning restore 0169

	IntPtr id_isFinished;
	/// <summary>
	/// "()Z" is the JNI signature for a no-argument method that returns a boolean.
	/// </summary>
	public unsafe bool IsFinished {
		get {
			if (id_isFinished == IntPtr.Zero)
				id_isFinished = JNIEnv.GetMethodID (class_ref, "isFinished", "()Z");
			return JNIEnv.CallBooleanMethod (((global::Java.Lang.Object) this).Handle, id_isFinished);
		}
	}

	static Delegate? cb_isInstantaneous;
#pragma warning disable 0169
	static Delegate GetIsInstantaneousHandler ()
	{
		if (cb_isInstantaneous == null)
			cb_isInstantaneous = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsInstantaneous);
		return cb_isInstantaneous;
	}

	static bool n_IsInstantaneous (IntPtr jnienv, IntPtr native__this)
	{
		global::Com.Newrelic.Agent.Android.Measurement.IMeasurement __this = global::Java.Lang.Object.GetObject<global::Com.Newrelic.Agent.Android.Measurement.IMeasurement> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.IsInstantaneous;
	}
#pragma warning restore 0169

	IntPtr id_isInstantaneous;
	/// <summary>
	/// Same boolean pattern as IsFinished, resolved once against class_ref.
	/// </summary>
	public unsafe bool IsInstantaneous {
		get {
			if (id_isInstantaneous == IntPtr.Zero)
				id_isInstantaneous = JNIEnv.GetMethodID (class_ref, "isInstantaneous", "()Z");
			return JNIEnv.CallBooleanMethod (((global::Java.Lang.Object) this).Handle, id_isInstantaneous);
		}
	}

	static Delegate? cb_getName;
#pragma warning disable 0169
	static Delegate GetGetNameHandler ()
	{
		if (cb_getName == null)
			cb_getName = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetName);
		return cb_getName;
	}

	/// <summary>
	/// The managed string has to become a Java object before it can be returned. NewString creates
	/// a new Java string reference, which is handed back to the Java caller.
	/// </summary>
	static IntPtr n_GetName (IntPtr jnienv, IntPtr native__this)
	{
		global::Com.Newrelic.Agent.Android.Measurement.IMeasurement __this = global::Java.Lang.Object.GetObject<global::Com.Newrelic.Agent.Android.Measurement.IMeasurement> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return JNIEnv.NewString (__this.Name);
	}
#pragma warning restore 0169

	IntPtr id_getName;
	/// <summary>
	/// The signature names java.lang.String as the return type.
	/// </summary>
	public unsafe string Name {
		get {
			if (id_getName == IntPtr.Zero)
				id_getName = JNIEnv.GetMethodID (class_ref, "getName", "()Ljava/lang/String;");
			// TransferLocalRef lets GetString take over the local reference returned by
			// CallObjectMethod, so it is released after the text is copied into a managed string.
			return JNIEnv.GetString (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getName), JniHandleOwnership.TransferLocalRef)!;
		}
	}

	static Delegate? cb_getScope;
#pragma warning disable 0169
	static Delegate GetGetScopeHandler ()
	{
		if (cb_getScope == null)
			cb_getScope = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetScope);
		return cb_getScope;
	}

	/// <summary>
	/// Same conversion as n_GetName, applied to Scope.
	/// </summary>
	static IntPtr n_GetScope (IntPtr jnienv, IntPtr native__this)
	{
		global::Com.Newrelic.Agent.Android.Measurement.IMeasurement __this = global::Java.Lang.Object.GetObject<global::Com.Newrelic.Agent.Android.Measurement.IMeasurement> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return JNIEnv.NewString (__this.Scope);
	}
#pragma warning restore 0169

	IntPtr id_getScope;
	public unsafe string Scope {
		get {
			if (id_getScope == IntPtr.Zero)
				id_getScope = JNIEnv.GetMethodID (class_ref, "getScope", "()Ljava/lang/String;");
			// Same ownership handling as Name: the local reference from the call is handed to
			// GetString.
			return JNIEnv.GetString (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getScope), JniHandleOwnership.TransferLocalRef)!;
		}
	}

	static Delegate? cb_getStartTime;
#pragma warning disable 0169
	static Delegate GetGetStartTimeHandler ()
	{
		if (cb_getStartTime == null)
			cb_getStartTime = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_J) n_GetStartTime);
		return cb_getStartTime;
	}

	/// <summary>
	/// Java-side entry for getStartTime; it returns the managed StartTime value.
	/// </summary>
	static long n_GetStartTime (IntPtr jnienv, IntPtr native__this)
	{
		global::Com.Newrelic.Agent.Android.Measurement.IMeasurement __this = global::Java.Lang.Object.GetObject<global::Com.Newrelic.Agent.Android.Measurement.IMeasurement> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.StartTime;
	}
#pragma warning restore 0169

	IntPtr id_getStartTime;
	/// <summary>
	/// Same lookup-once-then-call pattern as EndTime.
	/// </summary>
	public unsafe long StartTime {
		get {
			if (id_getStartTime == IntPtr.Zero)
				id_getStartTime = JNIEnv.GetMethodID (class_ref, "getStartTime", "()J");
			return JNIEnv.CallLongMethod (((global::Java.Lang.Object) this).Handle, id_getStartTime);
		}
	}

	static Delegate? cb_getStartTimeInSeconds;
#pragma warning disable 0169
	static Delegate GetGetStartTimeInSecondsHandler ()
	{
		if (cb_getStartTimeInSeconds == null)
			cb_getStartTimeInSeconds = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_D) n_GetStartTimeInSeconds);
		return cb_getStartTimeInSeconds;
	}

	static double n_GetStartTimeInSeconds (IntPtr jnienv, IntPtr native__this)
	{
		global::Com.Newrelic.Agent.Android.Measurement.IMeasurement __this = global::Java.Lang.Object.GetObject<global::Com.Newrelic.Agent.Android.Measurement.IMeasurement> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.StartTimeInSeconds;
	}
#pragma warning restore 0169

	IntPtr id_getStartTimeInSeconds;
	/// <summary>
	/// Same lookup-once-then-call pattern as EndTimeInSeconds.
	/// </summary>
	public unsafe double StartTimeInSeconds {
		get {
			if (id_getStartTimeInSeconds == IntPtr.Zero)
				id_getStartTimeInSeconds = JNIEnv.GetMethodID (class_ref, "getStartTimeInSeconds", "()D");
			return JNIEnv.CallDoubleMethod (((global::Java.Lang.Object) this).Handle, id_getStartTimeInSeconds);
		}
	}

	static Delegate? cb_getThreadInfo;
#pragma warning disable 0169
	static Delegate GetGetThreadInfoHandler ()
	{
		if (cb_getThreadInfo == null)
			cb_getThreadInfo = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetThreadInfo);
		return cb_getThreadInfo;
	}

	/// <summary>
	/// ToLocalJniHandle turns the managed ThreadInfo wrapper into a local JNI reference so Java
	/// receives an object reference.
	/// </summary>
	static IntPtr n_GetThreadInfo (IntPtr jnienv, IntPtr native__this)
	{
		global::Com.Newrelic.Agent.Android.Measurement.IMeasurement __this = global::Java.Lang.Object.GetObject<global::Com.Newrelic.Agent.Android.Measurement.IMeasurement> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return JNIEnv.ToLocalJniHandle (__this.ThreadInfo);
	}
#pragma warning restore 0169

	IntPtr id_getThreadInfo;
	/// <summary>
	/// The return type in the signature must name the exact Java class, or GetMethodID will not
	/// find the method.
	/// </summary>
	public unsafe global::Com.Newrelic.Agent.Android.Measurement.ThreadInfo ThreadInfo {
		get {
			if (id_getThreadInfo == IntPtr.Zero)
				id_getThreadInfo = JNIEnv.GetMethodID (class_ref, "getThreadInfo", "()Lcom/newrelic/agent/android/measurement/ThreadInfo;");
			// GetObject takes ownership of the returned local reference through TransferLocalRef
			// and gives back a managed ThreadInfo wrapper for it.
			return global::Java.Lang.Object.GetObject<global::Com.Newrelic.Agent.Android.Measurement.ThreadInfo> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getThreadInfo), JniHandleOwnership.TransferLocalRef)!;
		}
	}

	static Delegate? cb_getType;
#pragma warning disable 0169
	static Delegate GetGetTypeHandler ()
	{
		if (cb_getType == null)
			cb_getType = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetType);
		return cb_getType;
	}

	static IntPtr n_GetType (IntPtr jnienv, IntPtr native__this)
	{
		global::Com.Newrelic.Agent.Android.Measurement.IMeasurement __this = global::Java.Lang.Object.GetObject<global::Com.Newrelic.Agent.Android.Measurement.IMeasurement> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// Same conversion as n_GetThreadInfo, applied to the MeasurementType value.
		return JNIEnv.ToLocalJniHandle (__this.Type);
	}
#pragma warning restore 0169

	IntPtr id_getType;
	public unsafe global::Com.Newrelic.Agent.Android.Measurement.MeasurementType Type {
		get {
			if (id_getType == IntPtr.Zero)
				id_getType = JNIEnv.GetMethodID (class_ref, "getType", "()Lcom/newrelic/agent/android/measurement/MeasurementType;");
			// Same ownership handling as ThreadInfo, but the result is wrapped as MeasurementType.
			return global::Java.Lang.Object.GetObject<global::Com.Newrelic.Agent.Android.Measurement.MeasurementType> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle, id_getType), JniHandleOwnership.TransferLocalRef)!;
		}
	}

	static Delegate? cb_asDouble;
#pragma warning disable 0169
	static Delegate GetAsDoubleHandler ()
	{
		if (cb_asDouble == null)
			cb_asDouble = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_D) n_AsDouble);
		return cb_asDouble;
	}

	/// <summary>
	/// Java-side entry for asDouble; it forwards to the managed AsDouble method.
	/// </summary>
	static double n_AsDouble (IntPtr jnienv, IntPtr native__this)
	{
		global::Com.Newrelic.Agent.Android.Measurement.IMeasurement __this = global::Java.Lang.Object.GetObject<global::Com.Newrelic.Agent.Android.Measurement.IMeasurement> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		return __this.AsDouble ();
	}
#pragma warning restore 0169

	IntPtr id_asDouble;
	/// <summary>
	/// A method rather than a property, but it uses the same per-instance cached ID and a "()D"
	/// call.
	/// </summary>
	public unsafe double AsDouble ()
	{
		if (id_asDouble == IntPtr.Zero)
			id_asDouble = JNIEnv.GetMethodID (class_ref, "asDouble", "()D");
		return JNIEnv.CallDoubleMethod (((global::Java.Lang.Object) this).Handle, id_asDouble);
	}

	static Delegate? cb_finish;
#pragma warning disable 0169
	static Delegate GetFinishHandler ()
	{
		if (cb_finish == null)
			cb_finish = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Finish);
		return cb_finish;
	}

	/// <summary>
	/// Java-side entry for finish; it calls Finish on the resolved managed object and returns
	/// nothing.
	/// </summary>
	static void n_Finish (IntPtr jnienv, IntPtr native__this)
	{
		global::Com.Newrelic.Agent.Android.Measurement.IMeasurement __this = global::Java.Lang.Object.GetObject<global::Com.Newrelic.Agent.Android.Measurement.IMeasurement> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		__this.Finish ();
	}
#pragma warning restore 0169

	IntPtr id_finish;
	/// <summary>
	/// "()V" selects a no-argument void method, and CallVoidMethod runs it on the wrapped Java
	/// object.
	/// </summary>
	public unsafe void Finish ()
	{
		if (id_finish == IntPtr.Zero)
			id_finish = JNIEnv.GetMethodID (class_ref, "finish", "()V");
		JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle, id_finish);
	}

}
