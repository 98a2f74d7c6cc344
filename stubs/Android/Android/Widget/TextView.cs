// Stand-in for Android.Widget.TextView, EditText and Button: text that raises TextChanged whenever it is set.
using System;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class TextView : View
    {
        string text = "";

        public TextView(Context context) : base(context) { }

        public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public string Text
        {
            get => text;
            set
            {
                var before = text;
                text = value ?? "";
                TextChanged?.Invoke(this, new TextChangedEventArgs(text, 0, before.Length, text.Length));
            }
        }

        public virtual Typeface Typeface { get; set; }
        public virtual float TextSize { get; set; }
        public virtual GravityFlags Gravity { get; set; }
        public int CurrentTextColor { get; private set; }

        public event EventHandler<TextChangedEventArgs> TextChanged;

        public virtual void SetTextColor(Color color) => CurrentTextColor = color.ToArgb();
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }

        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }

        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}
