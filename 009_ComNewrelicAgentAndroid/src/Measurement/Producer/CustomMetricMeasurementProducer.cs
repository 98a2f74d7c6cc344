/*
 * Exposes three Java measurement-producer types to C# over JNI: two concrete producers deriving
 * from BaseMeasurementProducer, and an internal invoker that lets C# call any Java object
 * implementing MeasurementProducer. Each outbound call turns managed arguments into JNI values,
 * invokes the Java method by its name and signature string, and frees the local references it
 * created in a finally block. Inbound calls run the other way: Java reaches a static n_ method
 * through a delegate built once on demand, which wraps the raw handles as managed objects and
 * calls the virtual C# method, so a managed subclass override receives the Java call. Constructors
 * create a Java peer only when no handle is attached yet.
 */
using Android.Runtime;
using Java.Interop;
using Com.Newrelic.Agent.Android.Metric;
using System;
using System.Collections.Generic;
using Com.Newrelic.Agent.Android.Measurement;
using Com.Newrelic.Agent.Android.Tracing;

namespace Com.Newrelic.Agent.Android.Measurement.Producer {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.newrelic.agent.android.measurement.producer']/class[@name='CustomMetricMeasurementProducer']"
	[Register ("com/newrelic/agent/android/measurement/producer/CustomMetricMeasurementProducer", DoNotGenerateAcw=true)]
	public partial class CustomMetricMeasurementProducer : global::Com.Newrelic.Agent.Android.Measurement.Producer.BaseMeasurementProducer {
		/// <summary>
		/// Per-type cache of the Java class reference and of method lookups keyed by
		/// "name.signature"; every member of CustomMetricMeasurementProducer reaches Java through
		/// it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/newrelic/agent/android/measurement/producer/CustomMetricMeasurementProducer", typeof (CustomMetricMeasurementProducer));

		/// <summary>
		/// Declared with new to hide the base class's class_ref, so code in this type resolves to
		/// this Java class rather than the base's.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType report this type's own Java class and managed type,
		/// which the base uses as the boundary between this binding and a managed subclass of it.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java object that already exists; transfer says whether the wrapper takes
		/// ownership of the passed reference or must leave it to the caller.
		/// </summary>
		protected CustomMetricMeasurementProducer (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.newrelic.agent.android.measurement.producer']/class[@name='CustomMetricMeasurementProducer']/constructor[@name='CustomMetricMeasurementProducer' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe CustomMetricMeasurementProducer () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A nonzero Handle means a peer is already attached, as when Java created the object
			// and the runtime is building its managed wrapper; returning here avoids creating a
			// second Java object.
			if (Handle != IntPtr.Zero)
				return;

			// Passing GetType lets a managed subclass get a matching Java peer class instead of a
			// plain instance of this one.
			JniObjectReference result = _members.InstanceMethods.StartCreateInstance ("()V", this.GetType (), null);
			// The handle is attached before FinishCreateInstance runs the Java no-argument
			// constructor, so the Java object is already tied to this wrapper during construction;
			// TransferLocalRef makes the wrapper own and convert the local reference.
			SetHandle (result.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.newrelic.agent.android.measurement.producer']/class[@name='CustomMetricMeasurementProducer']/method[@name='createMetricName' and count(parameter)=4 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='com.newrelic.agent.android.metric.MetricUnit'] and parameter[4][@type='com.newrelic.agent.android.metric.MetricUnit']]"
		[Register ("createMetricName", "(Ljava/lang/String;Ljava/lang/String;Lcom/newrelic/agent/android/metric/MetricUnit;Lcom/newrelic/agent/android/metric/MetricUnit;)Ljava/lang/String;", "")]
		public static unsafe string? CreateMetricName (string? name, string? category, global::Com.Newrelic.Agent.Android.Metric.MetricUnit? countUnit, global::Com.Newrelic.Agent.Android.Metric.MetricUnit? valueUnit)
		{
			// Both strings become JNI local references that must be deleted afterwards; the
			// finally block below does that whether or not the call throws.
			IntPtr native_name = JNIEnv.NewString (name);
			IntPtr native_category = JNIEnv.NewString (category);
			try {
				// Four slots on the stack, filled in the exact order of the Java signature; a
				// mismatch in count or order would pass wrong values to the Java method.
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (native_name);
				__args [1] = new JniArgumentValue (native_category);
				// A null unit is sent as a zero handle, which Java receives as null; otherwise the
				// wrapper's existing handle is passed without creating a new reference.
				__args [2] = new JniArgumentValue (countUnit == null ? IntPtr.Zero : ((global::Java.Lang.Object) countUnit).Handle);
				__args [3] = new JniArgumentValue (valueUnit == null ? IntPtr.Zero : ((global::Java.Lang.Object) valueUnit).Handle);
				// A static call, so no instance is involved; the lookup string must match the Java
				// name and signature exactly or the method ID lookup fails.
				JniObjectReference __result = _members.StaticMethods.InvokeObjectMethod ("createMetricName.(Ljava/lang/String;Ljava/lang/String;Lcom/newrelic/agent/android/metric/MetricUnit;Lcom/newrelic/agent/android/metric/MetricUnit;)Ljava/lang/String;", __args);
				// GetString copies the Java string into a managed string and, with
				// TransferLocalRef, releases the local reference the call returned; a null Java
				// result comes back as null.
				return JNIEnv.GetString (__result.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Runs even when the Java method throws, so the two string references never leak;
				// JNI local references are a limited per-frame resource.
				JNIEnv.DeleteLocalRef (native_name);
				JNIEnv.DeleteLocalRef (native_category);
				// Keeps the unit wrappers reachable until the Java call has returned, so they
				// cannot be finalized and their handles released while Java still reads them.
				global::System.GC.KeepAlive (countUnit);
				global::System.GC.KeepAlive (valueUnit);
			}
		}

		/// <summary>
		/// Cached marshalling delegate for the five-argument produceMeasurement, created at most
		/// once by the handler method below.
		/// </summary>
		static Delegate? cb_produceMeasurement_Ljava_lang_String_Ljava_lang_String_IDD;
#pragma warning disable 0169
		/// <summary>
		/// The runtime calls this by the name given in the Register attribute on ProduceMeasurement
		/// when it registers natives for a managed subclass; the cast fixes the native shape as two
		/// pointers, two references, an int, two doubles and a void return.
		/// </summary>
		static Delegate GetProduceMeasurement_Ljava_lang_String_Ljava_lang_String_IDDHandler ()
		{
			if (cb_produceMeasurement_Ljava_lang_String_Ljava_lang_String_IDD == null)
				cb_produceMeasurement_Ljava_lang_String_Ljava_lang_String_IDD = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLIDD_V) n_ProduceMeasurement_Ljava_lang_String_Ljava_lang_String_IDD);
			return cb_produceMeasurement_Ljava_lang_String_Ljava_lang_String_IDD;
		}

		/// <summary>
		/// Entry point for Java calling into managed code. DoNotTransfer is used throughout because
		/// Java still owns these references for the duration of the call; the null-forgiving
		/// operators assume Java passes non-null arguments.
		/// </summary>
		static void n_ProduceMeasurement_Ljava_lang_String_Ljava_lang_String_IDD (IntPtr jnienv, IntPtr native__this, IntPtr native_name, IntPtr native_category, int count, double totalValue, double exclusiveValue)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Newrelic.Agent.Android.Measurement.Producer.CustomMetricMeasurementProducer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var name = JNIEnv.GetString (native_name, JniHandleOwnership.DoNotTransfer)!;
			var category = JNIEnv.GetString (native_category, JniHandleOwnership.DoNotTransfer)!;
			// A virtual call, so a managed override of ProduceMeasurement runs for Java callers as
			// well as for C# callers.
			__this.ProduceMeasurement (name, category, count, totalValue, exclusiveValue);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.newrelic.agent.android.measurement.producer']/class[@name='CustomMetricMeasurementProducer']/method[@name='produceMeasurement' and count(parameter)=5 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='int'] and parameter[4][@type='double'] and parameter[5][@type='double']]"
		[Register ("produceMeasurement", "(Ljava/lang/String;Ljava/lang/String;IDD)V", "GetProduceMeasurement_Ljava_lang_String_Ljava_lang_String_IDDHandler")]
		public virtual unsafe void ProduceMeasurement (string name, string category, int count, double totalValue, double exclusiveValue)
		{
			// Only the two strings need JNI references; the numeric arguments are passed by value.
			IntPtr native_name = JNIEnv.NewString (name);
			IntPtr native_category = JNIEnv.NewString (category);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue (native_name);
				__args [1] = new JniArgumentValue (native_category);
				// count, totalValue and exclusiveValue go straight into JNI int and double slots,
				// matching the I, D, D in the signature.
				__args [2] = new JniArgumentValue (count);
				__args [3] = new JniArgumentValue (totalValue);
				__args [4] = new JniArgumentValue (exclusiveValue);
				// InvokeVirtualVoidMethod makes a virtual call when this object is exactly this
				// binding type, and a non-virtual call on the declared Java class when it is a
				// managed subclass; that lets an override call base without looping back into
				// itself.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("produceMeasurement.(Ljava/lang/String;Ljava/lang/String;IDD)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_name);
				JNIEnv.DeleteLocalRef (native_category);
			}
		}

		/// <summary>
		/// Cached delegate for the seven-argument overload, separate from the five-argument one
		/// because each Java signature needs its own native entry point.
		/// </summary>
		static Delegate? cb_produceMeasurement_Ljava_lang_String_Ljava_lang_String_IDDLcom_newrelic_agent_android_metric_MetricUnit_Lcom_newrelic_agent_android_metric_MetricUnit_;
#pragma warning disable 0169
		/// <summary>
		/// Named in the Register attribute of the seven-argument ProduceMeasurement; the cast adds
		/// two reference slots after the doubles for the two units.
		/// </summary>
		static Delegate GetProduceMeasurement_Ljava_lang_String_Ljava_lang_String_IDDLcom_newrelic_agent_android_metric_MetricUnit_Lcom_newrelic_agent_android_metric_MetricUnit_Handler ()
		{
			if (cb_produceMeasurement_Ljava_lang_String_Ljava_lang_String_IDDLcom_newrelic_agent_android_metric_MetricUnit_Lcom_newrelic_agent_android_metric_MetricUnit_ == null)
				cb_produceMeasurement_Ljava_lang_String_Ljava_lang_String_IDDLcom_newrelic_agent_android_metric_MetricUnit_Lcom_newrelic_agent_android_metric_MetricUnit_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLIDDLL_V) n_ProduceMeasurement_Ljava_lang_String_Ljava_lang_String_IDDLcom_newrelic_agent_android_metric_MetricUnit_Lcom_newrelic_agent_android_metric_MetricUnit_);
			return cb_produceMeasurement_Ljava_lang_String_Ljava_lang_String_IDDLcom_newrelic_agent_android_metric_MetricUnit_Lcom_newrelic_agent_android_metric_MetricUnit_;
		}

		/// <summary>
		/// Like the five-argument callback, but also wraps both unit handles as managed MetricUnit
		/// objects without taking ownership of them.
		/// </summary>
		static void n_ProduceMeasurement_Ljava_lang_String_Ljava_lang_String_IDDLcom_newrelic_agent_android_metric_MetricUnit_Lcom_newrelic_agent_android_metric_MetricUnit_ (IntPtr jnienv, IntPtr native__this, IntPtr native_name, IntPtr native_category, int count, double totalValue, double exclusiveValue, IntPtr native_countUnit, IntPtr native_valueUnit)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Newrelic.Agent.Android.Measurement.Producer.CustomMetricMeasurementProducer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var name = JNIEnv.GetString (native_name, JniHandleOwnership.DoNotTransfer)!;
			var category = JNIEnv.GetString (native_category, JniHandleOwnership.DoNotTransfer)!;
			var countUnit = global::Java.Lang.Object.GetObject<global::Com.Newrelic.Agent.Android.Metric.MetricUnit> (native_countUnit, JniHandleOwnership.DoNotTransfer)!;
			var valueUnit = global::Java.Lang.Object.GetObject<global::Com.Newrelic.Agent.Android.Metric.MetricUnit> (native_valueUnit, JniHandleOwnership.DoNotTransfer)!;
			// Dispatches to the seven-argument virtual overload so that a subclass override
			// receives the units.
			__this.ProduceMeasurement (name, category, count, totalValue, exclusiveValue, countUnit, valueUnit);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.newrelic.agent.android.measurement.producer']/class[@name='CustomMetricMeasurementProducer']/method[@name='produceMeasurement' and count(parameter)=7 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='int'] and parameter[4][@type='double'] and parameter[5][@type='double'] and parameter[6][@type='com.newrelic.agent.android.metric.MetricUnit'] and parameter[7][@type='com.newrelic.agent.android.metric.MetricUnit']]"
		[Register ("produceMeasurement", "(Ljava/lang/String;Ljava/lang/String;IDDLcom/newrelic/agent/android/metric/MetricUnit;Lcom/newrelic/agent/android/metric/MetricUnit;)V", "GetProduceMeasurement_Ljava_lang_String_Ljava_lang_String_IDDLcom_newrelic_agent_android_metric_MetricUnit_Lcom_newrelic_agent_android_metric_MetricUnit_Handler")]
		public virtual unsafe void ProduceMeasurement (string name, string category, int count, double totalValue, double exclusiveValue, global::Com.Newrelic.Agent.Android.Metric.MetricUnit countUnit, global::Com.Newrelic.Agent.Android.Metric.MetricUnit valueUnit)
		{
			// Same marshalling as the five-argument overload, plus the two unit wrappers passed by
			// handle.
			IntPtr native_name = JNIEnv.NewString (name);
			IntPtr native_category = JNIEnv.NewString (category);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [7];
				__args [0] = new JniArgumentValue (native_name);
				__args [1] = new JniArgumentValue (native_category);
				__args [2] = new JniArgumentValue (count);
				__args [3] = new JniArgumentValue (totalValue);
				__args [4] = new JniArgumentValue (exclusiveValue);
				// Null units become zero handles, Java null, although the parameters are declared
				// non-nullable.
				__args [5] = new JniArgumentValue (countUnit == null ? IntPtr.Zero : ((global::Java.Lang.Object) countUnit).Handle);
				__args [6] = new JniArgumentValue (valueUnit == null ? IntPtr.Zero : ((global::Java.Lang.Object) valueUnit).Handle);
				// Uses the same virtual or non-virtual choice as the five-argument overload, keyed
				// on whether this is a managed subclass.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("produceMeasurement.(Ljava/lang/String;Ljava/lang/String;IDDLcom/newrelic/agent/android/metric/MetricUnit;Lcom/newrelic/agent/android/metric/MetricUnit;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_name);
				JNIEnv.DeleteLocalRef (native_category);
				// Holds both unit wrappers alive until Java has finished using their handles.
				global::System.GC.KeepAlive (countUnit);
				global::System.GC.KeepAlive (valueUnit);
			}
		}

	}

	[global::Android.Runtime.Register ("com/newrelic/agent/android/measurement/producer/MeasurementProducer", DoNotGenerateAcw=true)]
	internal partial class IMeasurementProducerInvoker : global::Java.Lang.Object, global::Com.Newrelic.Agent.Android.Measurement.Producer.IMeasurementProducer {
		/// <summary>
		/// Shared lookup cache for the MeasurementProducer interface; the method IDs the invoker
		/// calls are looked up on class_ref instead.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/newrelic/agent/android/measurement/producer/MeasurementProducer", typeof (IMeasurementProducerInvoker));

		/// <summary>
		/// Global reference to the runtime class of the wrapped Java object, taken in the
		/// constructor and released in Dispose; method IDs below are resolved against it.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// The interface's own class handle, used only by Validate to check that a handle
		/// implements MeasurementProducer.
		/// </summary>
		static IntPtr java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Returns the managed wrapper for a Java handle; transfer decides whether the wrapper
		/// takes ownership of that reference.
		/// </summary>
		public static new global::Com.Newrelic.Agent.Android.Measurement.Producer.IMeasurementProducer? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Newrelic.Agent.Android.Measurement.Producer.IMeasurementProducer> (handle, transfer);
		}

		/// <summary>
		/// Runs before the base constructor stores the handle, so a Java object that does not
		/// implement MeasurementProducer is rejected with an InvalidCastException naming its actual
		/// Java class.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.newrelic.agent.android.measurement.producer.MeasurementProducer"));
			return handle;
		}

		/// <summary>
		/// Deletes the global class reference and zeroes the field, so a second Dispose does not
		/// delete the same reference twice; the base then releases the object's own handle.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// GetObjectClass returns a local reference that is only valid in the current native frame,
		/// so it is promoted to a global reference for the invoker's lifetime and the local one is
		/// deleted at once.
		/// </summary>
		public IMeasurementProducerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Cached delegate for Java calling getMeasurementType on a managed implementation of the
		/// interface.
		/// </summary>
		static Delegate? cb_getMeasurementType;
#pragma warning disable 0169
		static Delegate GetGetMeasurementTypeHandler ()
		{
			if (cb_getMeasurementType == null)
				cb_getMeasurementType = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetMeasurementType);
			return cb_getMeasurementType;
		}

		/// <summary>
		/// Finds the managed implementation behind the Java handle and returns its MeasurementType
		/// as a new local reference for Java to receive.
		/// </summary>
		static IntPtr n_GetMeasurementType (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Newrelic.Agent.Android.Measurement.Producer.IMeasurementProducer __this = global::Java.Lang.Object.GetObject<global::Com.Newrelic.Agent.Android.Measurement.Producer.IMeasurementProducer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.MeasurementType);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID resolved on first use against this instance's class_ref and reused after that;
		/// zero means not yet looked up.
		/// </summary>
		IntPtr id_getMeasurementType;
		public global::Com.Newrelic.Agent.Android.Measurement.MeasurementType MeasurementType {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.newrelic.agent.android.measurement.producer']/interface[@name='MeasurementProducer']/method[@name='getMeasurementType' and count(parameter)=0]"
			get {
				if (id_getMeasurementType == IntPtr.Zero)
					id_getMeasurementType = JNIEnv.GetMethodID (class_ref, "getMeasurementType", "()Lcom/newrelic/agent/android/measurement/MeasurementType;");
				// TransferLocalRef lets the returned wrapper take over the local reference from
				// CallObjectMethod, so nothing is left to delete here.
				return global::Java.Lang.Object.GetObject<global::Com.Newrelic.Agent.Android.Measurement.MeasurementType> (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle,  id_getMeasurementType), JniHandleOwnership.TransferLocalRef)!;
			}
		}

		/// <summary>
		/// Cached delegate for Java calling drainMeasurements on a managed implementation.
		/// </summary>
		static Delegate? cb_drainMeasurements;
#pragma warning disable 0169
		static Delegate GetDrainMeasurementsHandler ()
		{
			if (cb_drainMeasurements == null)
				cb_drainMeasurements = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_DrainMeasurements);
			return cb_drainMeasurements;
		}

		static IntPtr n_DrainMeasurements (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Newrelic.Agent.Android.Measurement.Producer.IMeasurementProducer __this = global::Java.Lang.Object.GetObject<global::Com.Newrelic.Agent.Android.Measurement.Producer.IMeasurementProducer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Converts the managed collection returned by DrainMeasurements into a Java collection
			// handed back as a local reference.
			return global::Android.Runtime.JavaCollection<global::Com.Newrelic.Agent.Android.Measurement.IMeasurement>.ToLocalJniHandle (__this.DrainMeasurements ());
		}
#pragma warning restore 0169

		/// <summary>
		/// Lazily resolved method ID for drainMeasurements, zero until the first call.
		/// </summary>
		IntPtr id_drainMeasurements;
		public global::System.Collections.Generic.ICollection<global::Com.Newrelic.Agent.Android.Measurement.IMeasurement> DrainMeasurements ()
		{
			// Metadata.xml XPath method reference: path="/api/package[@name='com.newrelic.agent.android.measurement.producer']/interface[@name='MeasurementProducer']/method[@name='drainMeasurements' and count(parameter)=0]"
			if (id_drainMeasurements == IntPtr.Zero)
				id_drainMeasurements = JNIEnv.GetMethodID (class_ref, "drainMeasurements", "()Ljava/util/Collection;");
			// The Java collection is wrapped as an ICollection that takes ownership of the
			// returned local reference.
			return global::Android.Runtime.JavaCollection<global::Com.Newrelic.Agent.Android.Measurement.IMeasurement>.FromJniHandle (JNIEnv.CallObjectMethod (((global::Java.Lang.Object) this).Handle,  id_drainMeasurements), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Cached delegate for Java passing a single measurement to a managed implementation.
		/// </summary>
		static Delegate? cb_produceMeasurement_Lcom_newrelic_agent_android_measurement_Measurement_;
#pragma warning disable 0169
		static Delegate GetProduceMeasurement_Lcom_newrelic_agent_android_measurement_Measurement_Handler ()
		{
			if (cb_produceMeasurement_Lcom_newrelic_agent_android_measurement_Measurement_ == null)
				cb_produceMeasurement_Lcom_newrelic_agent_android_measurement_Measurement_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_ProduceMeasurement_Lcom_newrelic_agent_android_measurement_Measurement_);
			return cb_produceMeasurement_Lcom_newrelic_agent_android_measurement_Measurement_;
		}

		/// <summary>
		/// Wraps both the implementing object and the measurement without taking ownership, then
		/// forwards to the managed ProduceMeasurement.
		/// </summary>
		static void n_ProduceMeasurement_Lcom_newrelic_agent_android_measurement_Measurement_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Newrelic.Agent.Android.Measurement.Producer.IMeasurementProducer __this = global::Java.Lang.Object.GetObject<global::Com.Newrelic.Agent.Android.Measurement.Producer.IMeasurementProducer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Com.Newrelic.Agent.Android.Measurement.IMeasurement p0 = global::Java.Lang.Object.GetObject<global::Com.Newrelic.Agent.Android.Measurement.IMeasurement> (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.ProduceMeasurement (p0);
		}
#pragma warning restore 0169

		IntPtr id_produceMeasurement_Lcom_newrelic_agent_android_measurement_Measurement_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.newrelic.agent.android.measurement.producer']/interface[@name='MeasurementProducer']/method[@name='produceMeasurement' and count(parameter)=1 and parameter[1][@type='com.newrelic.agent.android.measurement.Measurement']]"
		public unsafe void ProduceMeasurement (global::Com.Newrelic.Agent.Android.Measurement.IMeasurement p0)
		{
			// The method ID is looked up on the concrete class held in class_ref, not on the
			// interface.
			if (id_produceMeasurement_Lcom_newrelic_agent_android_measurement_Measurement_ == IntPtr.Zero)
				id_produceMeasurement_Lcom_newrelic_agent_android_measurement_Measurement_ = JNIEnv.GetMethodID (class_ref, "produceMeasurement", "(Lcom/newrelic/agent/android/measurement/Measurement;)V");
			// One JValue built directly from the managed measurement; CallVoidMethod then makes a
			// plain virtual call, since the invoker always wraps a Java-side implementation.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle,  id_produceMeasurement_Lcom_newrelic_agent_android_measurement_Measurement_, __args);
		}

		/// <summary>
		/// Cached delegate for Java passing a collection of measurements to a managed
		/// implementation.
		/// </summary>
		static Delegate? cb_produceMeasurements_Ljava_util_Collection_;
#pragma warning disable 0169
		static Delegate GetProduceMeasurements_Ljava_util_Collection_Handler ()
		{
			if (cb_produceMeasurements_Ljava_util_Collection_ == null)
				cb_produceMeasurements_Ljava_util_Collection_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_ProduceMeasurements_Ljava_util_Collection_);
			return cb_produceMeasurements_Ljava_util_Collection_;
		}

		/// <summary>
		/// The Java collection is wrapped without ownership, since Java still holds it for the
		/// call's duration.
		/// </summary>
		static void n_ProduceMeasurements_Ljava_util_Collection_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Newrelic.Agent.Android.Measurement.Producer.IMeasurementProducer __this = global::Java.Lang.Object.GetObject<global::Com.Newrelic.Agent.Android.Measurement.Producer.IMeasurementProducer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::System.Collections.Generic.ICollection<global::Com.Newrelic.Agent.Android.Measurement.IMeasurement> p0 = global::Android.Runtime.JavaCollection<global::Com.Newrelic.Agent.Android.Measurement.IMeasurement>.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer)!;
			__this.ProduceMeasurements (p0);
		}
#pragma warning restore 0169

		IntPtr id_produceMeasurements_Ljava_util_Collection_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.newrelic.agent.android.measurement.producer']/interface[@name='MeasurementProducer']/method[@name='produceMeasurements' and count(parameter)=1 and parameter[1][@type='java.util.Collection&lt;com.newrelic.agent.android.measurement.Measurement&gt;']]"
		public unsafe void ProduceMeasurements (global::System.Collections.Generic.ICollection<global::Com.Newrelic.Agent.Android.Measurement.IMeasurement> p0)
		{
			// Lazily resolves and caches the produceMeasurements method ID against class_ref.
			if (id_produceMeasurements_Ljava_util_Collection_ == IntPtr.Zero)
				id_produceMeasurements_Ljava_util_Collection_ = JNIEnv.GetMethodID (class_ref, "produceMeasurements", "(Ljava/util/Collection;)V");
			// Builds a Java collection from the managed one; the resulting local reference is
			// deleted once CallVoidMethod returns.
			IntPtr native_p0 = global::Android.Runtime.JavaCollection<global::Com.Newrelic.Agent.Android.Measurement.IMeasurement>.ToLocalJniHandle (p0);
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (native_p0);
			JNIEnv.CallVoidMethod (((global::Java.Lang.Object) this).Handle,  id_produceMeasurements_Ljava_util_Collection_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
		}

	}

	[global::Android.Runtime.Register ("com/newrelic/agent/android/measurement/producer/MethodMeasurementProducer", DoNotGenerateAcw=true)]
	public partial class MethodMeasurementProducer : global::Com.Newrelic.Agent.Android.Measurement.Producer.BaseMeasurementProducer {
		/// <summary>
		/// Lookup cache for MethodMeasurementProducer, used the same way as in
		/// CustomMetricMeasurementProducer.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/newrelic/agent/android/measurement/producer/MethodMeasurementProducer", typeof (MethodMeasurementProducer));

		/// <summary>
		/// Hides the base class's class_ref so code in this type refers to this Java class.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType mark this binding type as the boundary between virtual
		/// and non-virtual dispatch for managed subclasses.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object; transfer controls whether this wrapper owns the
		/// reference.
		/// </summary>
		protected MethodMeasurementProducer (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.newrelic.agent.android.measurement.producer']/class[@name='MethodMeasurementProducer']/constructor[@name='MethodMeasurementProducer' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe MethodMeasurementProducer () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Skips creating a Java object when a peer is already attached, as when Java created
			// the object first.
			if (Handle != IntPtr.Zero)
				return;

			// Allocation, attaching the handle and running the "()V" constructor happen in this
			// order, so the wrapper owns the Java object before construction finishes.
			JniObjectReference result = _members.InstanceMethods.StartCreateInstance ("()V", this.GetType (), null);
			SetHandle (result.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// Cached delegate for Java calling produceMeasurement(Trace) on a managed subclass.
		/// </summary>
		static Delegate? cb_produceMeasurement_Lcom_newrelic_agent_android_tracing_Trace_;
#pragma warning disable 0169
		/// <summary>
		/// Named by the Register attribute on ProduceMeasurement(Trace); created on first request
		/// and reused.
		/// </summary>
		static Delegate GetProduceMeasurement_Lcom_newrelic_agent_android_tracing_Trace_Handler ()
		{
			if (cb_produceMeasurement_Lcom_newrelic_agent_android_tracing_Trace_ == null)
				cb_produceMeasurement_Lcom_newrelic_agent_android_tracing_Trace_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_ProduceMeasurement_Lcom_newrelic_agent_android_tracing_Trace_);
			return cb_produceMeasurement_Lcom_newrelic_agent_android_tracing_Trace_;
		}

		/// <summary>
		/// Wraps this object and the trace without taking ownership, then calls the virtual method
		/// so a managed override runs.
		/// </summary>
		static void n_ProduceMeasurement_Lcom_newrelic_agent_android_tracing_Trace_ (IntPtr jnienv, IntPtr native__this, IntPtr native_trace)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Newrelic.Agent.Android.Measurement.Producer.MethodMeasurementProducer> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var trace = global::Java.Lang.Object.GetObject<global::Com.Newrelic.Agent.Android.Tracing.Trace> (native_trace, JniHandleOwnership.DoNotTransfer)!;
			__this.ProduceMeasurement (trace);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.newrelic.agent.android.measurement.producer']/class[@name='MethodMeasurementProducer']/method[@name='produceMeasurement' and count(parameter)=1 and parameter[1][@type='com.newrelic.agent.android.tracing.Trace']]"
		[Register ("produceMeasurement", "(Lcom/newrelic/agent/android/tracing/Trace;)V", "GetProduceMeasurement_Lcom_newrelic_agent_android_tracing_Trace_Handler")]
		public virtual unsafe void ProduceMeasurement (global::Com.Newrelic.Agent.Android.Tracing.Trace trace)
		{
			// No JNI references are created here, so the finally block only has to keep the trace
			// wrapper alive.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null trace is sent as a zero handle, which Java receives as null.
				__args [0] = new JniArgumentValue (trace == null ? IntPtr.Zero : ((global::Java.Lang.Object) trace).Handle);
				// Chooses between a virtual and a non-virtual call depending on whether this is a
				// managed subclass, as the producer methods above do.
				_members.InstanceMethods.InvokeVirtualVoidMethod ("produceMeasurement.(Lcom/newrelic/agent/android/tracing/Trace;)V", this, __args);
			} finally {
				// Keeps the trace wrapper reachable until Java returns, so its handle stays valid
				// during the call.
				global::System.GC.KeepAlive (trace);
			}
		}

	}
}
