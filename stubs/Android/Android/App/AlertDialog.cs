// Stand-in for Android.App.AlertDialog and its Builder: a title, a message, an optional view and up to three
// buttons; tapping a button (GetButton(...).PerformClick or StandIn.Tap) calls its handler and dismisses the dialog.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public class AlertDialog : Dialog
    {
        readonly Dictionary<int, Button> buttons = new Dictionary<int, Button>();

        protected internal AlertDialog(Context context) : base(context) { }

        /// <summary>The title set by the builder (stand-in state: Android draws it).</summary>
        public string Title { get; private set; }

        /// <summary>The message set by the builder or SetMessage (stand-in state: Android draws it).</summary>
        public string Message { get; private set; }

        public void SetMessage(string message) => Message = message;

        public Button GetButton(int whichButton) => buttons.TryGetValue(whichButton, out var button) ? button : null;

        void SetButton(DialogButtonType which, string text, EventHandler<DialogClickEventArgs> handler)
        {
            var button = new Button(Context) { Text = text };
            button.Click += (sender, e) =>
            {
                handler?.Invoke(this, new DialogClickEventArgs((int)which));
                Dismiss();
            };
            buttons[(int)which] = button;
        }

        public class Builder : Java.Lang.Object
        {
            readonly AlertDialog dialog;

            public Builder(Context context) { dialog = new AlertDialog(context); }

            public virtual Builder SetTitle(string title)
            {
                dialog.Title = title;
                return this;
            }

            public virtual Builder SetMessage(string message)
            {
                dialog.Message = message;
                return this;
            }

            public virtual Builder SetView(View view)
            {
                dialog.ContentView = view;
                return this;
            }

            public virtual Builder SetCancelable(bool cancelable)
            {
                dialog.SetCancelable(cancelable);
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(DialogButtonType.Positive, text, handler);

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(DialogButtonType.Negative, text, handler);

            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(DialogButtonType.Neutral, text, handler);

            Builder Button(DialogButtonType which, string text, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.SetButton(which, text, handler);
                return this;
            }

            /// <summary>
            /// Returns the single dialog made in the builder's constructor, so repeated Create or
            /// Show calls share one dialog and its buttons; Android builds a new AlertDialog on
            /// each call.
            /// </summary>
            public virtual AlertDialog Create() => dialog;

            public virtual AlertDialog Show()
            {
                dialog.Show();
                return dialog;
            }
        }
    }

    public class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context) : base(context) { }
    }
}
