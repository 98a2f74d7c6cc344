// Stand-in for Android.Content's dialog interfaces: the dialog a button belongs to and which button was tapped.
using System;

namespace Android.Content
{
    public interface IDialogInterface
    {
        void Dismiss();
    }

    public interface IDialogInterfaceOnCancelListener
    {
        void OnCancel(IDialogInterface dialog);
    }

    public enum DialogButtonType { Positive = -1, Negative = -2, Neutral = -3 }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }

        public int Which { get; }
    }
}
