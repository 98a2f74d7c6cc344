// Stand-in for AndroidX.Fragment's support fragments (Fragment, FragmentManager, FragmentTransaction): they run on the
// framework fragment manager of the same activity (an AndroidX fragment is a framework fragment here).
namespace AndroidX.Fragment.App
{
    public class Fragment : Android.App.Fragment { }

    public class FragmentManager : Java.Lang.Object
    {
        readonly Android.App.Activity activity;

        internal FragmentManager(Android.App.Activity activity) { this.activity = activity; }

        public virtual FragmentTransaction BeginTransaction() => new FragmentTransaction(activity.FragmentManager.BeginTransaction());
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        readonly Android.App.FragmentTransaction transaction;

        internal FragmentTransaction(Android.App.FragmentTransaction transaction) { this.transaction = transaction; }

        public virtual FragmentTransaction Add(int containerViewId, Fragment fragment, string tag)
        {
            transaction.Add(containerViewId, fragment, tag);
            return this;
        }

        public virtual FragmentTransaction Remove(Fragment fragment)
        {
            transaction.Remove(fragment);
            return this;
        }

        public virtual int Commit() => transaction.Commit();
    }
}
