// Stand-in for Plugin.Dialog (CrossDialog): a message box, shown as an AlertDialog on the current screen.
using System.Threading.Tasks;
using Android.App;

namespace Plugin.Dialog
{
    public interface IDialog
    {
        Task Show(string title, string message);
    }

    public static class CrossDialog
    {
        public static IDialog Current { get; } = new DialogImplementation();

        sealed class DialogImplementation : IDialog
        {
            public Task Show(string title, string message)
            {
                var shown = new TaskCompletionSource<bool>();
                new AlertDialog.Builder(StandIn.CurrentActivity).SetTitle(title).SetMessage(message)
                    .SetPositiveButton("OK", (s, e) => shown.TrySetResult(true)).Show();
                return shown.Task;
            }
        }
    }
}
