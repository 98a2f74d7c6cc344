// Stand-in for Android.Graphics drawing (Canvas, Paint, Path, path effects, colour filters, Rect, PointF, SurfaceTexture):
// paints and shapes keep their settings; a canvas draws nothing.
namespace Android.Graphics
{
    public class Canvas : Java.Lang.Object
    {
        public Canvas(Bitmap bitmap) { }

        /// <summary>
        /// Draws nothing in this stub, so the bitmap given to the canvas keeps its pixels, while
        /// Android paints the line into that bitmap.
        /// </summary>
        public virtual void DrawLine(float startX, float startY, float stopX, float stopY, Paint paint) { }
    }

    public class Paint : Java.Lang.Object
    {
        public virtual Color Color { get; set; }
        public virtual float StrokeWidth { get; set; }
        public virtual Typeface Typeface { get; private set; }
        public virtual PathEffect PathEffect { get; private set; }

        public virtual Typeface SetTypeface(Typeface typeface) => Typeface = typeface;

        public virtual PathEffect SetPathEffect(PathEffect effect) => PathEffect = effect;
    }

    [System.Flags]
    public enum PaintFlags { UnderlineText = 8 }

    public enum TypefaceStyle { Normal = 0, Bold = 1 }

    public class Path : Java.Lang.Object { }

    public class PathEffect : Java.Lang.Object { }

    public class DashPathEffect : PathEffect
    {
        public DashPathEffect(float[] intervals, float phase) { }
    }

    public class ColorFilter : Java.Lang.Object { }

    public class PorterDuff : Java.Lang.Object
    {
        public sealed class Mode : Java.Lang.Object
        {
            public static Mode SrcIn { get; } = new Mode();
        }
    }

    public class PorterDuffColorFilter : ColorFilter
    {
        public PorterDuffColorFilter(Color color, PorterDuff.Mode mode) { }
    }

    public sealed class Rect : Java.Lang.Object { }

    public class PointF : Java.Lang.Object
    {
        public PointF() { }

        public PointF(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float X { get; set; }
        public float Y { get; set; }
    }

    public class SurfaceTexture : Java.Lang.Object { }
}
