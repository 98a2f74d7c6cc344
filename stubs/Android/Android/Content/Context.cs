// Stand-in for Android.Content.Context and ContextWrapper: what an app component asks of Android
// (resources, package, preferences, system services, files, starting activities), answered by the host.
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

        public static readonly string InputMethodService = "input_method";
        public static readonly string NotificationService = "notification";
        static readonly App.NotificationManager notifications = new App.NotificationManager();

        public virtual ContentResolver ContentResolver { get; } = new ContentResolver.Files();
        public virtual Java.Util.Concurrent.IExecutor MainExecutor => Java.Util.Concurrent.MainExecutor.Instance;

        /// <summary>
        /// Only the input method and notification services exist in this stub, and any other name
        /// gives null, where Android answers many more services.
        /// </summary>
        public virtual Java.Lang.Object GetSystemService(string name) =>
            name == InputMethodService ? Views.InputMethods.InputMethodManager.Instance : name == NotificationService ? notifications : null;

        /// <summary>The app's folder of type (Pictures...) on external storage; it is made if missing.</summary>
        public virtual Java.IO.File GetExternalFilesDir(string type) =>
            new Java.IO.File(System.IO.Directory.CreateDirectory(System.IO.Path.Combine(StandIn.StorageDirectory, "Android", "data", PackageName, "files", type ?? "")).FullName);

        public void StartActivity(Type type) => StartActivity(new Intent(this, type));

        public virtual void StartActivity(Intent intent) => StandIn.StartActivity(this, intent, -1, null);

        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => SharedPreferences.Named(name);
    }

    public class ContextWrapper : Context { }

    public enum FileCreationMode { Private = 0 }
}
