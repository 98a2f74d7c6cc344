// Stand-in for AndroidX.AppCompat (AppCompatActivity, AlertDialog) and AndroidX.Fragment's FragmentActivity:
// the support versions behave as the framework classes they stand beside.
using Android.Content;

namespace AndroidX.Fragment.App
{
    public class FragmentActivity : Android.App.Activity { }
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
