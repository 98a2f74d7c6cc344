/*
 * Binds the agent's Java Measurement interface so .NET code can read a measurement's name, scope,
 * type, thread and timing and can finish it. Each property reads through a Java getter and each
 * method calls the Java method named in its Register attribute; calls on a Java-side object go
 * through the named Invoker type.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Newrelic.Agent.Android.Measurement;

[global::Android.Runtime.Register ("com/newrelic/agent/android/measurement/Measurement", "", "Com.Newrelic.Agent.Android.Measurement.IMeasurementInvoker")]
public partial interface IMeasurement : IJavaObject, IJavaPeerable {
	/// <summary>
	/// Backed by Java getEndTime, whose ()J signature returns a long; a separate Java getter,
	/// getEndTimeInSeconds, supplies the double form.
	/// </summary>
	long EndTime {
		[global::Android.Runtime.Register ("getEndTime", "()J", "GetGetEndTimeHandler:Com.Newrelic.Agent.Android.Measurement.IMeasurementInvoker, NewRelic.MAUI.Android.Binding")] get;
	}

	double EndTimeInSeconds {
		[global::Android.Runtime.Register ("getEndTimeInSeconds", "()D", "GetGetEndTimeInSecondsHandler:Com.Newrelic.Agent.Android.Measurement.IMeasurementInvoker, NewRelic.MAUI.Android.Binding")] get;
	}

	/// <summary>
	/// ExclusiveTime and its InSeconds form come from their own Java getters; nothing here derives
	/// one from the other.
	/// </summary>
	long ExclusiveTime {
		[global::Android.Runtime.Register ("getExclusiveTime", "()J", "GetGetExclusiveTimeHandler:Com.Newrelic.Agent.Android.Measurement.IMeasurementInvoker, NewRelic.MAUI.Android.Binding")] get;
	}

	double ExclusiveTimeInSeconds {
		[global::Android.Runtime.Register ("getExclusiveTimeInSeconds", "()D", "GetGetExclusiveTimeInSecondsHandler:Com.Newrelic.Agent.Android.Measurement.IMeasurementInvoker, NewRelic.MAUI.Android.Binding")] get;
	}

	/// <summary>
	/// Read through Java isFinished, a boolean getter per its ()Z signature.
	/// </summary>
	bool IsFinished {
		[global::Android.Runtime.Register ("isFinished", "()Z", "GetIsFinishedHandler:Com.Newrelic.Agent.Android.Measurement.IMeasurementInvoker, NewRelic.MAUI.Android.Binding")] get;
	}

	bool IsInstantaneous {
		[global::Android.Runtime.Register ("isInstantaneous", "()Z", "GetIsInstantaneousHandler:Com.Newrelic.Agent.Android.Measurement.IMeasurementInvoker, NewRelic.MAUI.Android.Binding")] get;
	}

	string Name {
		[global::Android.Runtime.Register ("getName", "()Ljava/lang/String;", "GetGetNameHandler:Com.Newrelic.Agent.Android.Measurement.IMeasurementInvoker, NewRelic.MAUI.Android.Binding")] get;
	}

	string Scope {
		[global::Android.Runtime.Register ("getScope", "()Ljava/lang/String;", "GetGetScopeHandler:Com.Newrelic.Agent.Android.Measurement.IMeasurementInvoker, NewRelic.MAUI.Android.Binding")] get;
	}

	long StartTime {
		[global::Android.Runtime.Register ("getStartTime", "()J", "GetGetStartTimeHandler:Com.Newrelic.Agent.Android.Measurement.IMeasurementInvoker, NewRelic.MAUI.Android.Binding")] get;
	}

	double StartTimeInSeconds {
		[global::Android.Runtime.Register ("getStartTimeInSeconds", "()D", "GetGetStartTimeInSecondsHandler:Com.Newrelic.Agent.Android.Measurement.IMeasurementInvoker, NewRelic.MAUI.Android.Binding")] get;
	}

	/// <summary>
	/// Returns the Java ThreadInfo object wrapped in its .NET peer type.
	/// </summary>
	global::Com.Newrelic.Agent.Android.Measurement.ThreadInfo ThreadInfo {
		[global::Android.Runtime.Register ("getThreadInfo", "()Lcom/newrelic/agent/android/measurement/ThreadInfo;", "GetGetThreadInfoHandler:Com.Newrelic.Agent.Android.Measurement.IMeasurementInvoker, NewRelic.MAUI.Android.Binding")] get;
	}

	/// <summary>
	/// The measurement's kind, as the MeasurementType Java enum wrapper.
	/// </summary>
	global::Com.Newrelic.Agent.Android.Measurement.MeasurementType Type {
		[global::Android.Runtime.Register ("getType", "()Lcom/newrelic/agent/android/measurement/MeasurementType;", "GetGetTypeHandler:Com.Newrelic.Agent.Android.Measurement.IMeasurementInvoker, NewRelic.MAUI.Android.Binding")] get;
	}

	/// <summary>
	/// Java asDouble, returning a double per its ()D signature.
	/// </summary>
	[global::Android.Runtime.Register ("asDouble", "()D", "GetAsDoubleHandler:Com.Newrelic.Agent.Android.Measurement.IMeasurementInvoker, NewRelic.MAUI.Android.Binding")]
	double AsDouble ();

	/// <summary>
	/// Calls Java finish, which returns void.
	/// </summary>
	[global::Android.Runtime.Register ("finish", "()V", "GetFinishHandler:Com.Newrelic.Agent.Android.Measurement.IMeasurementInvoker, NewRelic.MAUI.Android.Binding")]
	void Finish ();
}
