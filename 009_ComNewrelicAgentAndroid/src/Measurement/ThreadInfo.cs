/*
 * Wraps the agent's Java ThreadInfo class, the type IMeasurement.ThreadInfo returns.
 */
using System;
using Android.Runtime;

namespace Com.Newrelic.Agent.Android.Measurement {
	[global::Android.Runtime.Register ("com/newrelic/agent/android/measurement/ThreadInfo", DoNotGenerateAcw=true)]
	public partial class ThreadInfo : global::Java.Lang.Object {
		protected ThreadInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
