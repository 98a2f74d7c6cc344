// Stand-in for Android.Net.Uri: a parsed URI string.
namespace Android.Net
{
    public abstract class Uri : Java.Lang.Object, OS.IParcelable
    {
        public static Uri Parse(string uriString) => new StringUri(uriString);

        public static Uri FromFile(Java.IO.File file) => new StringUri(new System.Uri(file.AbsolutePath).AbsoluteUri);

        /// <summary>The path part (for file: URIs, the file's local path).</summary>
        public virtual string Scheme => ToString().Contains(':') ? ToString().Substring(0, ToString().IndexOf(':')) : null;

        /// <summary>
        /// For a non-file URI the path stays percent-encoded here, while Android's getPath decodes
        /// it.
        /// </summary>
        public virtual string Path => System.Uri.TryCreate(ToString(), System.UriKind.Absolute, out var uri) ? (uri.IsFile ? uri.LocalPath : uri.AbsolutePath) : ToString();

        sealed class StringUri : Uri
        {
            readonly string value;

            public StringUri(string value) { this.value = value; }

            public override string ToString() => value;
        }
    }
}
