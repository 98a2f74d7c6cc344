// Stand-in for Android.Content.Context and ContextWrapper: what an app component asks of Android
// (resources, package, preferences, starting activities), answered by the host.
using System;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public virtual Resources Resources => StandIn.Resources;
        public virtual AssetManager Assets { get; } = new AssetManager();
        public virtual string PackageName => StandIn.PackageName;
        public virtual PackageManager PackageManager => StandIn.PackageManager;
        public virtual Context ApplicationContext => Application.Context;

        public void StartActivity(Type type) => StartActivity(new Intent(this, type));

        public virtual void StartActivity(Intent intent) => StandIn.StartActivity(this, intent, -1, null);

        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => SharedPreferences.Named(name);
    }

    public class ContextWrapper : Context { }

    public enum FileCreationMode { Private = 0 }
}
