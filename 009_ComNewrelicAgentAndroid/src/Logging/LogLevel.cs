/*
 * Wraps the agent's Java LogLevel enum; its values come from Java, and the internal constructor
 * wraps their references.
 */
using System;
using Android.Runtime;

namespace Com.Newrelic.Agent.Android.Logging {
	[global::Android.Runtime.Register ("com/newrelic/agent/android/logging/LogLevel", DoNotGenerateAcw=true)]
	public sealed partial class LogLevel : global::Java.Lang.Enum {
		internal LogLevel (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
