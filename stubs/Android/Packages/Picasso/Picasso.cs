// Stand-in for the Picasso image loader (Square.Picasso binding) and the Picasso namespaces the app imports without using:
// a request names the image URL; no image is fetched or drawn.
using Android.Content;
using Android.Widget;

namespace Square.Picasso
{
    public class Picasso : Java.Lang.Object
    {
        public static Picasso With(Context context) => new Picasso();

        public RequestCreator Load(string path) => new RequestCreator(path);
    }

    public class RequestCreator : Java.Lang.Object
    {
        internal RequestCreator(string path) { Path = path; }

        public string Path { get; }

        public void Into(ImageView target) { }
    }
}

namespace Squareup.Picasso
{
    internal static class NamespaceOnly { }
}

namespace Com.Squareup.Picasso
{
    internal static class NamespaceOnly { }
}
