// Stand-in for Android.App.FragmentManager and FragmentTransaction: a committed transaction runs on the UI loop, or
// before the activity's OnStart as on Android (CommitNow at once); an added fragment is created, its view put into the
// container and it is resumed with its activity.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Views;

namespace Android.App
{
    public class FragmentManager : Java.Lang.Object
    {
        readonly Activity activity;
        readonly List<(Fragment fragment, int container)> added = new List<(Fragment, int)>();
        internal readonly List<FragmentTransaction> pending = new List<FragmentTransaction>();

        internal FragmentManager(Activity activity) { this.activity = activity; }

        public IList<Fragment> Fragments => added.Select(a => a.fragment).ToList();

        public virtual FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        public virtual bool ExecutePendingTransactions()
        {
            var transactions = pending.ToList();
            pending.Clear();
            transactions.ForEach(transaction => transaction.CommitNow());
            return transactions.Count > 0;
        }

        internal void Add(int containerViewId, Fragment fragment)
        {
            // When the lookup gives null, the fragment's view is never attached; Android throws an
            // IllegalArgumentException for a missing container view.
            var container = containerViewId == 0 ? null : activity.FindViewById<ViewGroup>(containerViewId);
            fragment.Activity = activity;
            added.Add((fragment, containerViewId));
            fragment.OnCreate(null);
            fragment.View = fragment.OnCreateView(activity.LayoutInflater, container, null);
            if (fragment.View != null)
            {
                container?.AddView(fragment.View);
                fragment.OnViewCreated(fragment.View, null);
            }
            if (activity.IsResumed)
                fragment.OnResume();
        }

        internal void Remove(Fragment fragment)
        {
            if (added.RemoveAll(a => a.fragment == fragment) == 0)
                return;
            (fragment.View?.Parent as ViewGroup)?.RemoveView(fragment.View);
            if (activity.IsResumed)
                fragment.OnPause();
            fragment.OnDestroy();
            fragment.Activity = null;
        }

        internal void Replace(int containerViewId, Fragment fragment)
        {
            foreach (var old in added.Where(a => a.container == containerViewId).ToList())
                Remove(old.fragment);
            Add(containerViewId, fragment);
        }

        internal void Resume()
        {
            foreach (var fragment in Fragments)
                fragment.OnResume();
        }

        internal void Pause()
        {
            foreach (var fragment in Fragments)
                fragment.OnPause();
        }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        readonly FragmentManager manager;
        readonly List<Action> operations = new List<Action>();

        internal FragmentTransaction(FragmentManager manager) { this.manager = manager; }

        public virtual FragmentTransaction Add(int containerViewId, Fragment fragment) => Add(containerViewId, fragment, null);

        /// <summary>
        /// The tag is dropped here; Android records it for FindFragmentByTag.
        /// </summary>
        public virtual FragmentTransaction Add(int containerViewId, Fragment fragment, string tag)
        {
            operations.Add(() => manager.Add(containerViewId, fragment));
            return this;
        }

        public virtual FragmentTransaction Replace(int containerViewId, Fragment fragment)
        {
            operations.Add(() => manager.Replace(containerViewId, fragment));
            return this;
        }

        public virtual FragmentTransaction Remove(Fragment fragment)
        {
            operations.Add(() => manager.Remove(fragment));
            return this;
        }

        public virtual int Commit()
        {
            manager.pending.Add(this);
            StandIn.Post(() => { if (manager.pending.Remove(this)) CommitNow(); });
            // Always returns 0; Android returns a negative number for a transaction not added to
            // the back stack.
            return 0;
        }

        /// <summary>
        /// Can run again and repeats every operation; Android throws once a transaction has already
        /// been committed.
        /// </summary>
        public virtual void CommitNow() => operations.ForEach(operation => operation());
    }
}
