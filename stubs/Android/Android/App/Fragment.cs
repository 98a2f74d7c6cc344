// Stand-in for Android.App.Fragment: a part of a screen. Its FragmentManager creates its view into a container
// of the activity and passes on the activity's resume and pause.
using System;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public class Fragment : Java.Lang.Object
    {
        public Bundle Arguments { get; set; }
        public Activity Activity { get; internal set; }
        public View View { get; internal set; }
        public bool IsAdded => Activity != null;
        public Resources Resources => Activity?.Resources;
        public LayoutInflater LayoutInflater => Activity?.LayoutInflater;

        public virtual void OnCreate(Bundle savedInstanceState) { }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;

        public virtual void OnViewCreated(View view, Bundle savedInstanceState) { }

        public virtual void OnResume() { }

        public virtual void OnPause() { }

        public virtual void OnDestroy() { }

        public virtual void OnActivityResult(int requestCode, [Runtime.GeneratedEnum] Result resultCode, Intent data) { }

        public virtual void StartActivity(Intent intent) => Activity.StartActivity(intent);

        public virtual void StartActivityForResult(Intent intent, int requestCode) => StandIn.StartActivity(Activity, intent, requestCode, this);
    }
}
