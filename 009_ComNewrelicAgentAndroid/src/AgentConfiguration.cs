/*
 * Wraps the agent's Java AgentConfiguration class for .NET code.
 */
using System;
using Android.Runtime;

namespace Com.Newrelic.Agent.Android {
	[global::Android.Runtime.Register ("com/newrelic/agent/android/AgentConfiguration", DoNotGenerateAcw=true)]
	public partial class AgentConfiguration : global::Java.Lang.Object {
		/// <summary>
		/// Called by the runtime to wrap an existing Java reference.
		/// </summary>
		protected AgentConfiguration (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
