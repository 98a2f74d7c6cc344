// Stand-in for Android.Content.ContentResolver: content:// and file URIs are files on this machine; a query answers
// a file's path and name in the columns the caller asks for.
using System.IO;
using Android.Database;

namespace Android.Content
{
    public abstract class ContentResolver : Java.Lang.Object
    {
        internal sealed class Files : ContentResolver { }

        public ICursor Query(Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            var path = StandInPath(uri);
            return File.Exists(path) ? new FileCursor(path, projection) : null;
        }

        public Stream OpenInputStream(Net.Uri uri) => File.OpenRead(StandInPath(uri));

        static string StandInPath(Net.Uri uri) => uri.Path;
    }
}
