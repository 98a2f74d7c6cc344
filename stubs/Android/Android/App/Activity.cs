// Stand-in for Android.App.Activity: a screen. The host (StandIn) creates it and calls its lifecycle;
// SetContentView builds its views from the app's layout XML into its window; results go back to its caller.
using System;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public class Activity : ContextThemeWrapper
    {
        Activity resultTo;
        Fragment resultFragment;
        int requestCode;
        Result resultCode = Result.Canceled;
        Intent resultData;
        bool started, resumed;
        LayoutInflater inflater;
        Window window;
        FragmentManager fragmentManager;

        public virtual Intent Intent { get; set; }
        public Application Application { get; private set; }
        public virtual bool IsFinishing { get; private set; }
        public virtual bool IsDestroyed { get; private set; }
        public virtual Window Window => window ??= new Window(this);
        public virtual IWindowManager WindowManager { get; } = new DisplayWindowManager();
        public virtual LayoutInflater LayoutInflater => inflater ??= new LayoutInflater(this);
        public virtual FragmentManager FragmentManager => fragmentManager ??= new FragmentManager(this);
        public virtual ComponentName ComponentName => new ComponentName(PackageName, GetType());
        internal bool IsResumed => resumed;

        internal void Attach(Application application, Intent intent, Activity caller, int code, Fragment fragment)
        {
            Application = application;
            Intent = intent;
            resultTo = caller;
            requestCode = code;
            resultFragment = fragment;
        }

        internal void PerformCreate()
        {
            // Always passes null as the saved state, so Application callbacks get null too;
            // Android passes the saved Bundle when it recreates an activity.
            OnCreate(null);
            started = true;
            FragmentManager.ExecutePendingTransactions();
            OnStart();
            PerformResume();
        }

        internal void PerformResume()
        {
            resumed = true;
            OnResume();
            FragmentManager.Resume();
        }

        /// <summary>
        /// Goes straight to OnStart; Android calls OnRestart before OnStart when a stopped activity
        /// comes back, and this class has no OnRestart.
        /// </summary>
        internal void PerformRestart()
        {
            if (!started)
            {
                started = true;
                OnStart();
            }
            PerformResume();
        }

        internal void PerformPause()
        {
            if (!resumed)
                return;
            resumed = false;
            FragmentManager.Pause();
            OnPause();
        }

        internal void PerformStop()
        {
            if (!started)
                return;
            started = false;
            OnStop();
        }

        internal void PerformDestroy()
        {
            IsDestroyed = true;
            OnDestroy();
        }

        internal void DeliverResult()
        {
            if (resultFragment != null)
                resultFragment.OnActivityResult(requestCode, resultCode, resultData);
            else if (resultTo != null && !resultTo.IsDestroyed)
                resultTo.OnActivityResult(requestCode, resultCode, resultData);
        }

        protected virtual void OnCreate(Bundle savedInstanceState) => Application?.Dispatch(c => c.OnActivityCreated(this, savedInstanceState));

        protected virtual void OnStart() => Application?.Dispatch(c => c.OnActivityStarted(this));

        protected virtual void OnResume() => Application?.Dispatch(c => c.OnActivityResumed(this));

        protected virtual void OnPause() => Application?.Dispatch(c => c.OnActivityPaused(this));

        protected virtual void OnStop() => Application?.Dispatch(c => c.OnActivityStopped(this));

        protected virtual void OnDestroy() => Application?.Dispatch(c => c.OnActivityDestroyed(this));

        protected virtual void OnActivityResult(int requestCode, [Runtime.GeneratedEnum] Result resultCode, Intent data) { }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [Runtime.GeneratedEnum] Permission[] grantResults) { }

        public virtual void OnBackPressed() => Finish();

        /// <summary>
        /// Ignores the feature and always returns true; Android returns whether the feature is
        /// supported and throws once content has been set.
        /// </summary>
        public bool RequestWindowFeature(WindowFeatures featureId) => true;

        public virtual void SetContentView(int layoutResID)
        {
            var decor = (ViewGroup)Window.DecorView;
            decor.RemoveAllViews();
            LayoutInflater.Inflate(layoutResID, decor);
        }

        public View FindViewById(int id) => Window.DecorView.FindViewById(id);

        public T FindViewById<T>(int id) where T : View => Window.DecorView.FindViewById<T>(id);

        public virtual void StartActivityForResult(Intent intent, int requestCode) => StandIn.StartActivity(this, intent, requestCode, null);

        public void SetResult([Runtime.GeneratedEnum] Result resultCode) => SetResult(resultCode, null);

        public void SetResult([Runtime.GeneratedEnum] Result resultCode, Intent data)
        {
            this.resultCode = resultCode;
            resultData = data;
        }

        public virtual void Finish()
        {
            if (IsFinishing)
                return;
            IsFinishing = true;
            StandIn.Post(() => StandIn.Remove(this));
        }

        public void RunOnUiThread(Action action)
        {
            if (StandIn.IsUiThread)
                action();
            else
                StandIn.Post(action);
        }
    }
}
