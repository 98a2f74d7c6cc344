// Stand-in for Plugin.CurrentActivity: holds the activity the app last reported as current.
using Android.App;

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Activity Activity { get; set; }
    }

    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivityHolder();

        sealed class CurrentActivityHolder : ICurrentActivity
        {
            public Activity Activity { get; set; }
        }
    }
}
