// Stand-in for Android.Widget.RadioButton and RadioGroup: checking one button of a group unchecks the others.
using Android.Content;
using Android.Util;

namespace Android.Widget
{
    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context) { }

        public RadioButton(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public override bool Checked
        {
            get => base.Checked;
            set
            {
                base.Checked = value;
                if (value && Parent is RadioGroup group)
                    group.Check(Id);
            }
        }

        /// <summary>A click checks a radio button; it never unchecks it.</summary>
        public override void Toggle()
        {
            if (!Checked)
                Checked = true;
        }
    }

    public class RadioGroup : LinearLayout
    {
        public RadioGroup(Context context) : base(context) { }

        public RadioGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public int CheckedRadioButtonId { get; private set; } = -1;

        public virtual void Check(int id)
        {
            CheckedRadioButtonId = id;
            for (int i = 0; i < ChildCount; i++)
                if (GetChildAt(i) is RadioButton button && button.Checked != (button.Id == id))
                    button.Checked = button.Id == id;
        }
    }
}
