// Stand-in for Java.Util (ArrayList) and Java.Util.Concurrent (executors, futures).
using System.Collections.Generic;

namespace Java.Util
{
    public abstract class AbstractCollection : Lang.Object
    {
        /// <summary>
        /// This gives an empty array, unlike Java's AbstractCollection, which copies each element
        /// its iterator yields.
        /// </summary>
        public virtual Lang.Object[] ToArray() => new Lang.Object[0];
    }

    public abstract class AbstractList : AbstractCollection { }

    public class ArrayList : AbstractList
    {
        readonly List<Lang.Object> items = new List<Lang.Object>();

        public virtual bool Add(Lang.Object item)
        {
            items.Add(item);
            return true;
        }

        public override Lang.Object[] ToArray() => items.ToArray();
    }
}

namespace Java.Util.Concurrent
{
    public interface IExecutor
    {
        void Execute(Lang.IRunnable command);
    }

    public interface IFuture
    {
        Lang.Object Get();
    }

    /// <summary>Context.MainExecutor: runs commands on the UI loop.</summary>
    sealed class MainExecutor : Lang.Object, IExecutor
    {
        public static MainExecutor Instance { get; } = new MainExecutor();

        public void Execute(Lang.IRunnable command) => Android.App.StandIn.Post(command.Run);
    }
}
