/*
 * Declares the .NET side of the agent's Java ConnectionListener interface: the runtime routes its
 * two Java callbacks to these methods, and a Java-side implementation is reached through the named
 * Invoker type.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Newrelic.Agent.Android.Api.V1 {
	[global::Android.Runtime.Register ("com/newrelic/agent/android/api/v1/ConnectionListener", "", "Com.Newrelic.Agent.Android.Api.V1.IConnectionListenerInvoker")]
	public partial interface IConnectionListener : IJavaObject, IJavaPeerable {
		/// <summary>
		/// The Java signature takes a ConnectionEvent and returns void; the handler name is looked
		/// up in the binding assembly.
		/// </summary>
		[global::Android.Runtime.Register ("connected", "(Lcom/newrelic/agent/android/api/v1/ConnectionEvent;)V", "GetConnected_Lcom_newrelic_agent_android_api_v1_ConnectionEvent_Handler:Com.Newrelic.Agent.Android.Api.V1.IConnectionListenerInvoker, NewRelic.MAUI.Android.Binding")]
		void Connected (global::Com.Newrelic.Agent.Android.Api.V1.ConnectionEvent p0);

		[global::Android.Runtime.Register ("disconnected", "(Lcom/newrelic/agent/android/api/v1/ConnectionEvent;)V", "GetDisconnected_Lcom_newrelic_agent_android_api_v1_ConnectionEvent_Handler:Com.Newrelic.Agent.Android.Api.V1.IConnectionListenerInvoker, NewRelic.MAUI.Android.Binding")]
		void Disconnected (global::Com.Newrelic.Agent.Android.Api.V1.ConnectionEvent p0);
	}
}
