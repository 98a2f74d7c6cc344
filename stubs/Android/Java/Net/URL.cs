// Stand-in for Java.Net.URL and URLConnection: a connection's input stream is the resource fetched with HttpClient
// (http/https) or read from disk (file:).
using System.IO;
using System.Net.Http;

namespace Java.Net
{
    public sealed class URL : Lang.Object
    {
        static readonly HttpClient http = new HttpClient();
        readonly System.Uri uri;

        public URL(string spec) { uri = new System.Uri(spec); }

        public URLConnection OpenConnection() => new Connection(uri);

        sealed class Connection : URLConnection
        {
            readonly System.Uri uri;

            public Connection(System.Uri uri) { this.uri = uri; }

            public override Stream InputStream => uri.IsFile ? File.OpenRead(uri.LocalPath) : http.GetStreamAsync(uri).GetAwaiter().GetResult();
        }
    }

    public abstract class URLConnection : Lang.Object
    {
        public virtual Stream InputStream => null;
    }
}
