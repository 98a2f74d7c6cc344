// Stand-in for Android.Util: the display's metrics (a fixed 1080x1920 phone at density 3) and the attribute set
// a view is inflated with (the element of the layout XML).
using System.Xml.Linq;

namespace Android.Util
{
    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; } = 3f;
        public int WidthPixels { get; set; } = 1080;
        public int HeightPixels { get; set; } = 1920;
    }

    public interface IAttributeSet { }

    sealed class XmlAttributeSet : IAttributeSet
    {
        public XmlAttributeSet(XElement element) { Element = element; }

        public XElement Element { get; }
    }
}
