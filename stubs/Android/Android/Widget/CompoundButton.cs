// Stand-in for Android.Widget.CompoundButton and Switch: a checked state that a click toggles, raising CheckedChange.
using System;
using Android.Content;
using Android.Util;

namespace Android.Widget
{
    public abstract class CompoundButton : Button
    {
        bool isChecked;

        protected CompoundButton(Context context) : base(context) { }

        protected CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public virtual bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value)
                    return;
                isChecked = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public override bool PerformClick()
        {
            Toggle();
            return base.PerformClick();
        }

        public virtual void Toggle() => Checked = !Checked;

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }

            public bool IsChecked { get; }
        }
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context) : base(context) { }

        public Switch(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}
