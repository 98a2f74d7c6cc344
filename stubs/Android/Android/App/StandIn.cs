// Host side of the Android stand-in (no counterpart in Mono.Android): what Android's system does for the app.
// It creates the Application, starts activities and takes them through their lifecycle, keeps the back stack,
// brings results back, and runs the one UI loop (RunOnUiThread, Handler.Post, View.Post) when a caller drains it.
// Tests and the example drive the app through it the way a user would: tap, type, press back.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public static class StandIn
    {
        static readonly UiLoop loop = new UiLoop();
        static readonly List<Activity> stack = new List<Activity>();

        public static Application Application { get; private set; }

        /// <summary>Folder holding the app's resources (layout/*.xml); by default Resources/ beside the running program.</summary>
        public static string ResourceDirectory { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>The device's external storage: photos and pictures the app saves go under it.</summary>
        public static string StorageDirectory { get; set; } = Path.Combine(Path.GetTempPath(), "melvalio-standin-storage");

        /// <summary>The image file the camera sees (a caller provides it): camera previews and scanners get this frame.</summary>
        public static string CameraImage { get; set; }

        /// <summary>Activities on the back stack, bottom to top.</summary>
        public static IReadOnlyList<Activity> Activities => stack.ToList();

        /// <summary>The activity on top of the stack: the screen the user sees.</summary>
        public static Activity CurrentActivity => stack.LastOrDefault();

        /// <summary>Dialogs shown and not dismissed, oldest first.</summary>
        public static List<Dialog> Dialogs { get; } = new List<Dialog>();

        public static List<string> Toasts { get; } = new List<string>();

        /// <summary>Intents no activity of the app answers (web pages, the store): Android hands them to other apps.</summary>
        public static List<Intent> ExternalIntents { get; } = new List<Intent>();

        internal static Resources Resources { get; private set; }
        internal static PackageManager PackageManager { get; } = new PackageManager();
        internal static string PackageName { get; private set; }
        internal static Type ResourceClass { get; private set; }
        internal static bool IsUiThread => loop.IsUiThread;

        /// <summary>Creates the app's Application (as Android does when the process starts) and runs its OnCreate.</summary>
        public static T CreateApplication<T>() where T : Application
        {
            // The screens of an earlier start close first, so none of them hears events meant for the new one.
            foreach (var activity in Enumerable.Reverse(stack.ToList()))
                Run(() => { activity.PerformPause(); activity.PerformStop(); activity.PerformDestroy(); });
            stack.Clear();
            Dialogs.Clear();
            Toasts.Clear();
            ExternalIntents.Clear();
            loop.Clear();
            var assembly = typeof(T).Assembly;
            ResourceClass = assembly.GetTypes().First(t => t.Name == "Resource" && t.GetNestedType("Layout") != null);
            var manifest = Path.Combine(ResourceDirectory, "..", "AndroidManifest.xml");
            PackageName = File.Exists(manifest) ? (string)XElement.Load(manifest).Attribute("package") : assembly.GetName().Name;
            Resources = new Resources();
            var app = (T)Activator.CreateInstance(typeof(T), IntPtr.Zero, Runtime.JniHandleOwnership.DoNotTransfer);
            Application = app;
            Application.Context = app;
            Run(app.OnCreate);
            return app;
        }

        /// <summary>Starts the activity marked MainLauncher, as the launcher does when the user opens the app.</summary>
        public static void StartLauncher()
        {
            var launcher = Application.GetType().Assembly.GetTypes()
                .First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Run(() => Application.StartActivity(launcher));
        }

        /// <summary>Runs the work queued on the UI loop (and the work that work queues) until none is left.</summary>
        public static int Drain() => loop.Drain();

        /// <summary>Drains the UI loop, waiting for background work to post to it, until condition holds or time runs out.</summary>
        public static bool RunUntil(Func<bool> condition, int timeoutMs = 10000)
        {
            var watch = Stopwatch.StartNew();
            while (true)
            {
                Drain();
                if (condition())
                    return true;
                if (watch.ElapsedMilliseconds > timeoutMs)
                    return false;
                loop.WaitForWork(20);
            }
        }

        /// <summary>Runs action on the UI thread, then drains the UI loop.</summary>
        public static void Run(Action action)
        {
            loop.Run(action);
            Drain();
        }

        /// <summary>A user's tap: only a view that is shown and enabled takes it.</summary>
        public static bool Tap(View view)
        {
            if (view == null || !view.IsShown || !view.Enabled)
                return false;
            Run(() => view.PerformClick());
            return true;
        }

        /// <summary>A user typing into a text field: the field's text becomes text.</summary>
        public static void Type(TextView view, string text) => Run(() => view.Text = text);

        /// <summary>The back button.</summary>
        public static void PressBack() => Run(() => CurrentActivity?.OnBackPressed());

        internal static void Post(Action action) => loop.Post(action);

        internal static void StartActivity(Context from, Intent intent, int requestCode, Fragment fragment)
        {
            if (intent.ComponentType == null)
            {
                lock (ExternalIntents)
                    ExternalIntents.Add(intent);
                return;
            }
            Post(() => Launch(from as Activity, intent, requestCode, fragment));
        }

        static void Launch(Activity caller, Intent intent, int requestCode, Fragment fragment)
        {
            var previous = CurrentActivity;
            var activity = (Activity)Activator.CreateInstance(intent.ComponentType);
            activity.Attach(Application, intent, requestCode >= 0 ? caller : null, requestCode, fragment);
            previous?.PerformPause();
            stack.Add(activity);
            activity.PerformCreate();
            if (previous == null)
                return;
            previous.PerformStop();
            if (previous.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
                previous.Finish();
        }

        internal static void Remove(Activity activity)
        {
            bool wasTop = CurrentActivity == activity;
            stack.Remove(activity);
            activity.PerformPause();
            activity.PerformStop();
            activity.PerformDestroy();
            activity.DeliverResult();
            if (wasTop)
                CurrentActivity?.PerformRestart();
        }

        /// <summary>The constant of the generated Resource class (kind: Id, Layout, Drawable...) named name, 0 if none.</summary>
        internal static int ResourceId(string kind, string name)
        {
            var field = ResourceClass.GetNestedType(kind)?.GetField(name.Replace('.', '_'));
            return field == null ? 0 : (int)field.GetValue(null);
        }

        internal static string ResourceName(string kind, int id)
        {
            var field = ResourceClass.GetNestedType(kind)?.GetFields().FirstOrDefault(f => (int)f.GetValue(null) == id);
            return field?.Name ?? throw new Resources.NotFoundException($"Resource ID #0x{id:x} is no {kind.ToLowerInvariant()}");
        }
    }
}
