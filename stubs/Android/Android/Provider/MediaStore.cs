// Stand-in for Android.Provider.MediaStore: the intent actions and column names; InsertImage saves the bitmap as a
// file in the host's Pictures folder and answers its URI.
using System.IO;
using Android.Content;
using Android.Graphics;

namespace Android.Provider
{
    public sealed class MediaStore : Java.Lang.Object
    {
        public static readonly string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
        public static readonly string ActionVideoCapture = "android.media.action.VIDEO_CAPTURE";
        public static readonly string ExtraOutput = "output";

        public abstract class MediaColumns : Java.Lang.Object
        {
            public static readonly string Data = "_data";
        }

        public sealed class Images : Java.Lang.Object
        {
            public sealed class Media : Java.Lang.Object
            {
                public static Net.Uri ExternalContentUri => Net.Uri.Parse("content://media/external/images/media");

                /// <summary>
                /// The resolver and description are ignored, and the answer is a file URI of the
                /// JPEG saved under Pictures, where Android inserts into the media store and
                /// answers a content URI.
                /// </summary>
                public static string InsertImage(ContentResolver cr, Bitmap source, string title, string description)
                {
                    var folder = Directory.CreateDirectory(System.IO.Path.Combine(App.StandIn.StorageDirectory, "Pictures")).FullName;
                    var path = System.IO.Path.Combine(folder, title + ".jpg");
                    using (var file = File.Create(path))
                        source.Compress(Bitmap.CompressFormat.Jpeg, 100, file);
                    return Net.Uri.FromFile(new Java.IO.File(path)).ToString();
                }

                public static class InterfaceConsts
                {
                    public static readonly string Data = "_data";
                    public static readonly string Id = "_id";
                    public static readonly string DisplayName = "_display_name";
                }
            }
        }
    }
}
