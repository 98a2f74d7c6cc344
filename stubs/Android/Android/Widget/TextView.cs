// Stand-in for Android.Widget.TextView, EditText and Button: text that raises TextChanged and AfterTextChanged whenever
// it is set; the keyboard action key raises EditorAction.
using System;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Widget
{
    /// <summary>
    /// Setting Text turns null into an empty string and raises TextChanged, reporting the whole
    /// text as replaced from index 0. It then raises AfterTextChanged. Styled text keeps only its
    /// characters.
    /// </summary>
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
                AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs());
            }
        }

        /// <summary>Styled text: its characters become the text (styles are not kept).</summary>
        public Java.Lang.ICharSequence TextFormatted
        {
            get => new SpannableString(Text);
            set => Text = value?.ToString();
        }

        public string Hint { get; set; }
        public virtual InputTypes InputType { get; set; }
        public virtual PaintFlags PaintFlags { get; set; }
        public bool SelectAllOnFocus { get; private set; }

        public virtual Typeface Typeface { get; set; }
        public virtual float TextSize { get; set; }
        public virtual GravityFlags Gravity { get; set; }
        public int CurrentTextColor { get; private set; }

        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;
        public event EventHandler<EditorActionEventArgs> EditorAction;

        public void SetText(string text, BufferType type) => Text = text;

        public virtual void SetText(Java.Lang.ICharSequence text, BufferType type) => TextFormatted = text;

        /// <summary>
        /// The style argument is dropped, and only the typeface is kept.
        /// </summary>
        public virtual void SetTypeface(Typeface tf, TypefaceStyle style) => Typeface = tf;

        public virtual void SetSelectAllOnFocus(bool selectAllOnFocus) => SelectAllOnFocus = selectAllOnFocus;

        /// <summary>The user presses the keyboard's action key (Done, Next...) in this field.</summary>
        public bool OnEditorAction(ImeAction actionCode)
        {
            var args = new EditorActionEventArgs(false, actionCode, null);
            EditorAction?.Invoke(this, args);
            return args.Handled;
        }

        public sealed class BufferType : Java.Lang.Object
        {
            public static BufferType Normal { get; } = new BufferType();
        }

        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, ImeAction actionId, KeyEvent e)
            {
                Handled = handled;
                ActionId = actionId;
                Event = e;
            }

            public bool Handled { get; set; }
            public ImeAction ActionId { get; }
            public KeyEvent Event { get; }
        }

        public virtual void SetTextColor(Color color) => CurrentTextColor = color.ToArgb();
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }

        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public int SelectionStart { get; private set; }

        /// <summary>
        /// An out-of-range index is clamped into 0..Text.Length here, unlike Android, which throws.
        /// </summary>
        public virtual void SetSelection(int index) => SelectionStart = Math.Clamp(index, 0, Text.Length);
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }

        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}
