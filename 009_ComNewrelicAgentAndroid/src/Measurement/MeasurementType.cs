/*
 * Wraps the agent's Java MeasurementType enum; values arrive from Java and the internal
 * constructor wraps each reference.
 */
using System;
using Android.Runtime;

namespace Com.Newrelic.Agent.Android.Measurement {
	[global::Android.Runtime.Register ("com/newrelic/agent/android/measurement/MeasurementType", DoNotGenerateAcw=true)]
	public sealed partial class MeasurementType : global::Java.Lang.Enum {
		internal MeasurementType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
