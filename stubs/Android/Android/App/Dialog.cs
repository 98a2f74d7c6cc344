// Stand-in for Android.App.Dialog: shown dialogs are listed by the host (StandIn.Dialogs) until dismissed.
using System;
using Android.Content;
using Android.Views;

namespace Android.App
{
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        public Dialog(Context context) { Context = context; }

        public Context Context { get; }
        Window window;
        public virtual Window Window => window ??= new Window(Context);
        public bool IsShowing { get; private set; }
        public bool Cancelable { get; private set; } = true;
        protected View ContentView { get; set; }

        public event EventHandler ShowEvent;
        public event EventHandler DismissEvent;

        /// <summary>
        /// This stub only stores the flag. In Android, a cancelable dialog is also cancelled by the
        /// back key.
        /// </summary>
        public virtual void SetCancelable(bool flag) => Cancelable = flag;

        public T FindViewById<T>(int id) where T : View => ContentView?.FindViewById<T>(id);

        public virtual void Show()
        {
            if (IsShowing)
                return;
            IsShowing = true;
            lock (StandIn.Dialogs)
                StandIn.Dialogs.Add(this);
            ShowEvent?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Dismiss()
        {
            if (!IsShowing)
                return;
            IsShowing = false;
            lock (StandIn.Dialogs)
                StandIn.Dialogs.Remove(this);
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }
    }
}
