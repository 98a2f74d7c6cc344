// Stand-in for Android.Media: a camera frame (Image, holding the bitmap the camera saw) and ExifInterface, which reads
// no EXIF here: every photo answers the default orientation asked for.
namespace Android.Media
{
    public abstract class Image : Java.Lang.Object
    {
        internal sealed class Frame : Image
        {
            public Frame(Graphics.Bitmap bitmap) { Bitmap = bitmap; }

            public Graphics.Bitmap Bitmap { get; }
        }
    }

    public class ExifInterface : Java.Lang.Object
    {
        public static readonly string TagOrientation = "Orientation";

        public ExifInterface(string filename) { }

        public virtual int GetAttributeInt(string tag, int defaultValue) => defaultValue;
    }

    public enum Orientation { Undefined = 0, Normal = 1, Rotate180 = 3, Rotate90 = 6, Rotate270 = 8 }
}
