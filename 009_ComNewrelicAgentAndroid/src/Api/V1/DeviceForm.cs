/*
 * Presents a Java enum of device size classes to .NET as a sealed wrapper type. Each constant
 * property reads the matching static field of the Java enum over JNI on every access and wraps the
 * returned reference. ValueOf and Values call the enum's static valueOf and values methods. The
 * only constructor wraps a handle that already exists, and all JNI lookups go through the shared
 * static _members table.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Newrelic.Agent.Android.Api.V1 {
    // Metadata.xml XPath class reference: path="/api/package[@name='com.newrelic.agent.android.api.v1']/class[@name='DeviceForm']"
    [global::Android.Runtime.Register ("com/newrelic/agent/android/api/v1/DeviceForm", DoNotGenerateAcw = true)]
    public sealed class DeviceForm : global::Java.Lang.Enum {
        /// <summary>
        /// Binds the wrapper to the Java enum class. Field reads, static calls and the handle
        /// properties all resolve through this table.
        /// </summary>
        static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/newrelic/agent/android/api/v1/DeviceForm", typeof (DeviceForm));

        // Metadata.xml XPath field reference: path="/api/package[@name='com.newrelic.agent.android.api.v1']/class[@name='DeviceForm']/field[@name='LARGE']"
        [global::Android.Runtime.Register ("LARGE")]
        public static global::Com.Newrelic.Agent.Android.Api.V1.DeviceForm Large {
            get {
                // The lookup key is the field name, a dot, then the JNI type descriptor; if it
                // does not match the Java field, the read fails at run time. The returned local
                // ref is handed to the wrapper through TransferLocalRef, and the wrapper releases
                // it. No constant is cached, so every read makes a fresh JNI field access.
                return global::Java.Lang.Object.GetObject<global::Com.Newrelic.Agent.Android.Api.V1.DeviceForm> (_members.StaticFields.GetObjectValue ("LARGE.Lcom/newrelic/agent/android/api/v1/DeviceForm;").Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        // Metadata.xml XPath field reference: path="/api/package[@name='com.newrelic.agent.android.api.v1']/class[@name='DeviceForm']/field[@name='NORMAL']"
        [global::Android.Runtime.Register ("NORMAL")]
        public static global::Com.Newrelic.Agent.Android.Api.V1.DeviceForm Normal {
            get {
                // Same pattern as Large, reading the NORMAL field.
                return global::Java.Lang.Object.GetObject<global::Com.Newrelic.Agent.Android.Api.V1.DeviceForm> (_members.StaticFields.GetObjectValue ("NORMAL.Lcom/newrelic/agent/android/api/v1/DeviceForm;").Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        // Metadata.xml XPath field reference: path="/api/package[@name='com.newrelic.agent.android.api.v1']/class[@name='DeviceForm']/field[@name='SMALL']"
        [global::Android.Runtime.Register ("SMALL")]
        public static global::Com.Newrelic.Agent.Android.Api.V1.DeviceForm Small {
            get {
                return global::Java.Lang.Object.GetObject<global::Com.Newrelic.Agent.Android.Api.V1.DeviceForm> (_members.StaticFields.GetObjectValue ("SMALL.Lcom/newrelic/agent/android/api/v1/DeviceForm;").Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        // Metadata.xml XPath field reference: path="/api/package[@name='com.newrelic.agent.android.api.v1']/class[@name='DeviceForm']/field[@name='UNKNOWN']"
        [global::Android.Runtime.Register ("UNKNOWN")]
        public static global::Com.Newrelic.Agent.Android.Api.V1.DeviceForm Unknown {
            get {
                return global::Java.Lang.Object.GetObject<global::Com.Newrelic.Agent.Android.Api.V1.DeviceForm> (_members.StaticFields.GetObjectValue ("UNKNOWN.Lcom/newrelic/agent/android/api/v1/DeviceForm;").Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        // Metadata.xml XPath field reference: path="/api/package[@name='com.newrelic.agent.android.api.v1']/class[@name='DeviceForm']/field[@name='XLARGE']"
        [global::Android.Runtime.Register ("XLARGE")]
        public static global::Com.Newrelic.Agent.Android.Api.V1.DeviceForm Xlarge {
            get {
                return global::Java.Lang.Object.GetObject<global::Com.Newrelic.Agent.Android.Api.V1.DeviceForm> (_members.StaticFields.GetObjectValue ("XLARGE.Lcom/newrelic/agent/android/api/v1/DeviceForm;").Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// Raw JNI handle of the enum class, read from _members each time rather than held in a
        /// field.
        /// </summary>
        internal static IntPtr class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override IntPtr ThresholdClass {
            // Returns the same class handle as class_ref, so member lookups made through the base
            // type start at the enum class itself.
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Used when a Java reference to an enum constant is wrapped. transfer decides whether the
        /// wrapper takes ownership of that reference.
        /// </summary>
        internal DeviceForm (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
        {
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.newrelic.agent.android.api.v1']/class[@name='DeviceForm']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
        [global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lcom/newrelic/agent/android/api/v1/DeviceForm;", "")]
        public static unsafe global::Com.Newrelic.Agent.Android.Api.V1.DeviceForm ValueOf (string name)
        {
            // Converts the .NET string to a new Java string local ref. That ref belongs to this
            // method and is deleted in finally, whether valueOf returns or throws.
            IntPtr native_name = JNIEnv.NewString (name);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (native_name);
                // Calls the static Java valueOf with one argument. Its result is a new local ref,
                // which the returned wrapper takes over through TransferLocalRef.
                var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/newrelic/agent/android/api/v1/DeviceForm;", __args);
                return global::Java.Lang.Object.GetObject<global::Com.Newrelic.Agent.Android.Api.V1.DeviceForm> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                // Deleting here keeps the argument string from lingering in the thread's local
                // reference table. The result is not affected, because its wrapper already owns
                // its own reference.
                JNIEnv.DeleteLocalRef (native_name);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.newrelic.agent.android.api.v1']/class[@name='DeviceForm']/method[@name='values' and count(parameter)=0]"
        [global::Android.Runtime.Register ("values", "()[Lcom/newrelic/agent/android/api/v1/DeviceForm;", "")]
        public static unsafe global::Com.Newrelic.Agent.Android.Api.V1.DeviceForm[] Values ()
        {
            // Calls the static Java values method, which returns the constants as a Java array in
            // declaration order, and converts that array into a managed DeviceForm array.
            // TransferLocalRef lets the conversion release the Java array reference afterwards.
            return (global::Com.Newrelic.Agent.Android.Api.V1.DeviceForm[]) JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/newrelic/agent/android/api/v1/DeviceForm;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Newrelic.Agent.Android.Api.V1.DeviceForm));
        }

    }
}
