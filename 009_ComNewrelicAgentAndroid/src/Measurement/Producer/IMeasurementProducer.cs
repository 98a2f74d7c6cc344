/*
 * Binds the agent's Java MeasurementProducer interface: measurements are handed in one at a time
 * or as a collection and taken back out with DrainMeasurements, while MeasurementType reports the
 * kind produced. Java's Collection appears here as an ICollection of IMeasurement.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Newrelic.Agent.Android.Measurement.Producer {
	[global::Android.Runtime.Register ("com/newrelic/agent/android/measurement/producer/MeasurementProducer", "", "Com.Newrelic.Agent.Android.Measurement.Producer.IMeasurementProducerInvoker")]
	public partial interface IMeasurementProducer : IJavaObject, IJavaPeerable {
		global::Com.Newrelic.Agent.Android.Measurement.MeasurementType MeasurementType {
			[global::Android.Runtime.Register ("getMeasurementType", "()Lcom/newrelic/agent/android/measurement/MeasurementType;", "GetGetMeasurementTypeHandler:Com.Newrelic.Agent.Android.Measurement.Producer.IMeasurementProducerInvoker, NewRelic.MAUI.Android.Binding")] get;
		}

		/// <summary>
		/// Maps to Java drainMeasurements, whose signature returns a java.util.Collection, seen on
		/// the .NET side as an ICollection.
		/// </summary>
		[global::Android.Runtime.Register ("drainMeasurements", "()Ljava/util/Collection;", "GetDrainMeasurementsHandler:Com.Newrelic.Agent.Android.Measurement.Producer.IMeasurementProducerInvoker, NewRelic.MAUI.Android.Binding")]
		global::System.Collections.Generic.ICollection<global::Com.Newrelic.Agent.Android.Measurement.IMeasurement> DrainMeasurements ();

		/// <summary>
		/// Java produceMeasurement takes one Measurement and returns void.
		/// </summary>
		[global::Android.Runtime.Register ("produceMeasurement", "(Lcom/newrelic/agent/android/measurement/Measurement;)V", "GetProduceMeasurement_Lcom_newrelic_agent_android_measurement_Measurement_Handler:Com.Newrelic.Agent.Android.Measurement.Producer.IMeasurementProducerInvoker, NewRelic.MAUI.Android.Binding")]
		void ProduceMeasurement (global::Com.Newrelic.Agent.Android.Measurement.IMeasurement p0);

		/// <summary>
		/// The (Ljava/util/Collection;)V signature shows the Java side takes a Collection and
		/// returns void.
		/// </summary>
		[global::Android.Runtime.Register ("produceMeasurements", "(Ljava/util/Collection;)V", "GetProduceMeasurements_Ljava_util_Collection_Handler:Com.Newrelic.Agent.Android.Measurement.Producer.IMeasurementProducerInvoker, NewRelic.MAUI.Android.Binding")]
		void ProduceMeasurements (global::System.Collections.Generic.ICollection<global::Com.Newrelic.Agent.Android.Measurement.IMeasurement> p0);
	}
}
