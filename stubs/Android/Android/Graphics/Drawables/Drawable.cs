// Stand-in for Android.Graphics.Drawables: what a view shows as background or image (nothing is drawn):
// a drawable resource, a colour, or a shape.
namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        public Drawable() { }

        internal Drawable(int resourceId) { ResourceId = resourceId; }

        /// <summary>The drawable resource it was loaded from (stand-in state), 0 if none.</summary>
        public int ResourceId { get; }
        public ColorFilter ColorFilter { get; private set; }

        public virtual void SetColorFilter(Color color, PorterDuff.Mode mode) => ColorFilter = new PorterDuffColorFilter(color, mode);
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color) { Color = color; }

        public Color Color { get; }
    }

    public class GradientDrawable : Drawable
    {
        public ShapeType Shape { get; private set; }
        public Color Color { get; private set; }

        public void SetShape(ShapeType shape) => Shape = shape;

        public void SetColor(Color color) => Color = color;
    }

    public enum ShapeType { Rectangle = 0, Oval = 1 }
}
