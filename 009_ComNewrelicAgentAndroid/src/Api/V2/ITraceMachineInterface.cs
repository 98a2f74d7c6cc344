/*
 * Binds the agent's Java TraceMachineInterface as three read-only properties, each backed by the
 * Java getter named in its Register attribute.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Newrelic.Agent.Android.Api.V2 {
	[global::Android.Runtime.Register ("com/newrelic/agent/android/api/v2/TraceMachineInterface", "", "Com.Newrelic.Agent.Android.Api.V2.ITraceMachineInterfaceInvoker")]
	public partial interface ITraceMachineInterface : IJavaObject, IJavaPeerable {
		/// <summary>
		/// The JNI signature ()J means the Java getter returns a long, seen here as a C# long.
		/// </summary>
		long CurrentThreadId {
			[global::Android.Runtime.Register ("getCurrentThreadId", "()J", "GetGetCurrentThreadIdHandler:Com.Newrelic.Agent.Android.Api.V2.ITraceMachineInterfaceInvoker, NewRelic.MAUI.Android.Binding")] get;
		}

		string CurrentThreadName {
			[global::Android.Runtime.Register ("getCurrentThreadName", "()Ljava/lang/String;", "GetGetCurrentThreadNameHandler:Com.Newrelic.Agent.Android.Api.V2.ITraceMachineInterfaceInvoker, NewRelic.MAUI.Android.Binding")] get;
		}

		/// <summary>
		/// Backed by Java isUIThread, whose ()Z signature returns a boolean.
		/// </summary>
		bool IsUIThread {
			[global::Android.Runtime.Register ("isUIThread", "()Z", "GetIsUIThreadHandler:Com.Newrelic.Agent.Android.Api.V2.ITraceMachineInterfaceInvoker, NewRelic.MAUI.Android.Binding")] get;
		}
	}
}
