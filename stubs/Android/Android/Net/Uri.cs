// Stand-in for Android.Net.Uri: a parsed URI string.
namespace Android.Net
{
    public abstract class Uri : Java.Lang.Object
    {
        public static Uri Parse(string uriString) => new StringUri(uriString);

        sealed class StringUri : Uri
        {
            readonly string value;

            public StringUri(string value) { this.value = value; }

            public override string ToString() => value;
        }
    }
}
