/*
 * Gives .NET code a handle type for the agent's Java ConnectionState class, wrapping instances
 * that exist in Java.
 */
using System;
using Android.Runtime;

namespace Com.Newrelic.Agent.Android.Api.Common {
	[global::Android.Runtime.Register ("com/newrelic/agent/android/api/common/ConnectionState", DoNotGenerateAcw=true)]
	public partial class ConnectionState : global::Java.Lang.Object {
		protected ConnectionState (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
