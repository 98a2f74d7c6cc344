using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Newrelic.Agent.Android.Logging;

[global::Android.Runtime.Register ("com/newrelic/agent/android/logging/Logger", "", "Com.Newrelic.Agent.Android.Logging.ILoggerInvoker")]
public partial interface ILogger : IJavaObject, IJavaPeerable {
}
