// Stand-in for Android.Text's styled text (Html, SpannableString(Builder), ISpanned, TextPaint, TypefaceSpan) and input
// types: styled text keeps its plain characters (HTML tags dropped); spans are remembered, nothing is drawn.
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;

namespace Android.Text
{
    public interface ISpanned : Java.Lang.ICharSequence { }

    public class Html : Java.Lang.Object
    {
        /// <summary>
        /// Only &lt;br&gt; gives a line break here, and no spans are made; Android also breaks
        /// lines at &lt;p&gt; and other block tags, which simply vanish in this stub.
        /// </summary>
        public static ISpanned FromHtml(string source) => new SpannableString(WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(source ?? "", "<br\\s*/?>", "\n"), "<[^>]+>", "")));
    }

    public class SpannableString : Java.Lang.Object, ISpanned
    {
        readonly string text;

        public SpannableString(string source) { text = source ?? ""; }

        public List<Java.Lang.Object> Spans { get; } = new List<Java.Lang.Object>();

        /// <summary>
        /// Start, end and flags are ignored and never range-checked, so a span past the text is
        /// accepted, where Android throws IndexOutOfBoundsException.
        /// </summary>
        public virtual void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags) => Spans.Add(what);

        public int Length() => text.Length;

        public override string ToString() => text;
    }

    public class SpannableStringBuilder : SpannableString
    {
        public SpannableStringBuilder(string text) : base(text) { }
    }

    public enum SpanTypes { ExclusiveExclusive = 33 }

    [System.Flags]
    public enum InputTypes { ClassNumber = 2, NumberFlagSigned = 0x1000, NumberFlagDecimal = 0x2000 }

    public class TextPaint : Graphics.Paint { }
}

namespace Android.Text.Style
{
    public abstract class CharacterStyle : Java.Lang.Object
    {
        public abstract void UpdateDrawState(TextPaint tp);
    }

    public abstract class MetricAffectingSpan : CharacterStyle
    {
        public abstract void UpdateMeasureState(TextPaint textPaint);
    }

    public class TypefaceSpan : MetricAffectingSpan
    {
        public TypefaceSpan(string family) { Family = family; }

        public string Family { get; }

        public override void UpdateDrawState(TextPaint ds) { }

        public override void UpdateMeasureState(TextPaint paint) { }
    }
}

namespace Android.Text.Method
{
    internal static class NamespaceOnly { }
}
