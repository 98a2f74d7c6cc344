/*
 * Wraps the agent's Java MetricUnit enum; its values come from Java and the internal constructor
 * wraps each reference.
 */
using System;
using Android.Runtime;

namespace Com.Newrelic.Agent.Android.Metric {
	[global::Android.Runtime.Register ("com/newrelic/agent/android/metric/MetricUnit", DoNotGenerateAcw=true)]
	public sealed partial class MetricUnit : global::Java.Lang.Enum {
		internal MetricUnit (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
