// Stand-in for AndroidX.AppCompat (AppCompatActivity, AlertDialog) and AndroidX.Fragment's FragmentActivity (a lifecycle owner with its support fragment manager):
// the support versions behave as the framework classes they stand beside.
using Android.Content;

namespace AndroidX.Fragment.App
{
    public class FragmentActivity : Android.App.Activity, Lifecycle.ILifecycleOwner
    {
        FragmentManager supportFragmentManager;

        public virtual FragmentManager SupportFragmentManager => supportFragmentManager ??= new FragmentManager(this);
    }
}

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : Fragment.App.FragmentActivity { }

    public class AlertDialog : Android.App.AlertDialog
    {
        AlertDialog(Context context) : base(context) { }

        public new class Builder : Android.App.AlertDialog.Builder
        {
            public Builder(Context context) : base(context) { }
        }
    }
}
