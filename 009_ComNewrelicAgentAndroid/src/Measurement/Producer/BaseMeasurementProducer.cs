/*
 * Wraps the agent's Java BaseMeasurementProducer class so .NET code can hold and pass instances
 * created in Java.
 */
using System;
using Android.Runtime;

namespace Com.Newrelic.Agent.Android.Measurement.Producer {
	[global::Android.Runtime.Register ("com/newrelic/agent/android/measurement/producer/BaseMeasurementProducer", DoNotGenerateAcw=true)]
	public partial class BaseMeasurementProducer : global::Java.Lang.Object {
		protected BaseMeasurementProducer (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
