/*
 * Binds the agent's Java TraceFieldInterface, whose single method hands a Trace object to the
 * implementing object.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Newrelic.Agent.Android.Api.V2 {
	[global::Android.Runtime.Register ("com/newrelic/agent/android/api/v2/TraceFieldInterface", "", "Com.Newrelic.Agent.Android.Api.V2.ITraceFieldInterfaceInvoker")]
	public partial interface ITraceFieldInterface : IJavaObject, IJavaPeerable {
		/// <summary>
		/// Maps to Java _nr_setTrace, which takes a Trace and returns void.
		/// </summary>
		[global::Android.Runtime.Register ("_nr_setTrace", "(Lcom/newrelic/agent/android/tracing/Trace;)V", "Get_nr_setTrace_Lcom_newrelic_agent_android_tracing_Trace_Handler:Com.Newrelic.Agent.Android.Api.V2.ITraceFieldInterfaceInvoker, NewRelic.MAUI.Android.Binding")]
		void _nr_setTrace (global::Com.Newrelic.Agent.Android.Tracing.Trace p0);
	}
}
