/*
 * Wraps the agent's Java Trace class, the object ITraceFieldInterface._nr_setTrace receives.
 */
using System;
using Android.Runtime;

namespace Com.Newrelic.Agent.Android.Tracing {
	[global::Android.Runtime.Register ("com/newrelic/agent/android/tracing/Trace", DoNotGenerateAcw=true)]
	public partial class Trace : global::Java.Lang.Object {
		protected Trace (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
