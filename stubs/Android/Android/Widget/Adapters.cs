// Stand-in for Android.Widget's adapters (IListAdapter, BaseAdapter, BaseAdapter<T>): items for a list,
// with data-set observers told when the items change.
using System.Collections.Generic;
using System.Linq;
using Android.Database;
using Android.Views;

namespace Android.Widget
{
    /// <summary>
    /// BaseAdapter keeps its data-set observers in a list, and NotifyDataSetChanged calls OnChanged
    /// on a copy of that list, so an observer can unregister while it is being told.
    /// </summary>
    public interface IListAdapter
    {
        int Count { get; }
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
        bool IsEnabled(int position);
        void RegisterDataSetObserver(DataSetObserver observer);
        void UnregisterDataSetObserver(DataSetObserver observer);
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter
    {
        readonly List<DataSetObserver> observers = new List<DataSetObserver>();

        public abstract int Count { get; }

        public abstract long GetItemId(int position);

        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public virtual View GetDropDownView(int position, View convertView, ViewGroup parent) => GetView(position, convertView, parent);

        public virtual int ViewTypeCount => 1;

        public virtual int GetItemViewType(int position) => 0;

        public virtual bool IsEnabled(int position) => true;

        public virtual void RegisterDataSetObserver(DataSetObserver observer) => observers.Add(observer);

        public virtual void UnregisterDataSetObserver(DataSetObserver observer) => observers.Remove(observer);

        public virtual void NotifyDataSetChanged() => observers.ToList().ForEach(o => o.OnChanged());
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
    }
}
