// Stand-in for Android.Content.PM: the package manager answers with what the app's [Activity] attributes declare.
using System.Reflection;
using Android.App;

namespace Android.Content.PM
{
    public class PackageManager : Java.Lang.Object
    {
        /// <summary>
        /// Flags are ignored and no component is looked up, so an undeclared one still gets an
        /// ActivityInfo, where Android throws NameNotFoundException.
        /// </summary>
        public virtual ActivityInfo GetActivityInfo(ComponentName component, PackageInfoFlags flags) => new ActivityInfo(component);

        /// <summary>The app's package: its version is the app assembly's.</summary>
        public virtual PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags) =>
            new PackageInfo { VersionName = StandIn.Application?.GetType().Assembly.GetName().Version?.ToString(3) };
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string VersionName { get; internal set; }
    }

    public class ActivityInfo : Java.Lang.Object
    {
        readonly ComponentName component;

        internal ActivityInfo(ComponentName component) { this.component = component; }

        public string LoadLabel(PackageManager pm) => component.Type.GetCustomAttribute<ActivityAttribute>()?.Label ?? component.Type.Name;
    }

    public enum PackageInfoFlags { Activities = 1 }

    public enum Permission { Denied = -1, Granted = 0 }

    [System.Flags]
    public enum ConfigChanges { Orientation = 0x80 }

    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }
}
