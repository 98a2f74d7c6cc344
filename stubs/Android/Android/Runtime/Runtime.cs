// Stand-in for Mono.Android's Android.Runtime: JNI handle ownership, the [GeneratedEnum] marker and the
// resource-id fix-up the generated Resource class calls (ids here are the constants themselves).
using System;

namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public class GeneratedEnumAttribute : Attribute { }

    public static class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }
}
