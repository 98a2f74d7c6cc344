// Stand-in for Plugin.Media's Android MediaPickerActivity: where a new photo file goes (the app's Pictures folder).
using System.IO;
using Android.Content;

namespace Plugin.Media
{
    public class MediaPickerActivity : Android.App.Activity
    {
        public static Android.Net.Uri GetOutputMediaFile(Context context, string subdir, string name, bool isPhoto, bool saveToAlbum)
        {
            var folder = Directory.CreateDirectory(Path.Combine(context.GetExternalFilesDir(Android.OS.Environment.DirectoryPictures).AbsolutePath, subdir ?? "")).FullName;
            return Android.Net.Uri.FromFile(new Java.IO.File(Path.Combine(folder, name)));
        }
    }
}
