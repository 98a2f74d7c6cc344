/*
 * Launches the camera or a gallery picker for photos and videos, and turns the later activity
 * result into a file path plus optional caller data. Each launcher uses a fixed request code: 200
 * take photo, 201 pick photo, 202 take video, 203 pick video. When extraData is given, it is
 * stored as JSON in private shared preferences under that code plus "extra". The hosting activity
 * must forward its result here, where a handler is chosen by code and the stored data is read back
 * and removed. Photos are written into an app folder, downsized, rotated by EXIF and rewritten as
 * JPEG.
 */
using Android.App;
using Android.Content;
using Android.Database;
using Android.Graphics;
using Android.Media;
using Android.Net;
using Android.OS;
using Android.Provider;
using Java.IO;
using Java.Lang;
using System;
using System.IO;

namespace Melvalio.Android.Helpers
{
    /// <summary>
    ///  Helper to take, pick and get the results of taking and picking of Photos and Videos.
    /// </summary>
    public class MediaHelper
    {
        /// <summary>
        /// Target length in pixels of a processed photo's longer edge; defaults to 300.
        /// </summary>
        int CompressedLongDimension;
        /// <summary>
        /// JPEG quality passed to Bitmap.Compress, on Android's 0 to 100 scale; defaults to 85.
        /// </summary>
        int JpgCompression;

        string directory
        {
            get
            {
                // Folder named after the package under external storage. It ends with a slash so
                // file names can be appended directly.
                return global::Android.OS.Environment.ExternalStorageDirectory.Path + "/" + Application.Context.PackageName + "/";
            }
        }

        /// <summary>
        /// Holds the pending photo path and any extra data between a launch and its result. Because
        /// these entries are persisted, they outlive this object.
        /// </summary>
        ISharedPreferences preferences;

        public MediaHelper()
        {
            Setup();
        }

        public MediaHelper(int compressedLongDimension, int jpgCompression)
        {
            // Setup resets both settings to their defaults, so it has to run before the supplied
            // values are assigned.
            Setup();

            this.CompressedLongDimension = compressedLongDimension;
            this.JpgCompression = jpgCompression;
        }

        public void Setup()
        {
            CompressedLongDimension = 300;
            JpgCompression = 85;

            preferences = Application.Context.GetSharedPreferences("MediaHelper", FileCreationMode.Private);

            if (!System.IO.Directory.Exists(directory))
                System.IO.Directory.CreateDirectory(directory);
        }

        public void TakePhoto(Activity activity, object extraData = null)
        {
            Intent intent = new Intent(MediaStore.ActionImageCapture);
            
            // The camera writes straight to this new file. The path is saved because
            // HandleTakenPhoto reads it back from preferences, not from the result intent.
            string path = directory + System.Guid.NewGuid().ToString() + ".jpg";

            int requestCode = 200;

            //Save path in the preferences to get back when Camera is done.
            preferences.Edit().PutString("200", path).Apply();

            // Save Data to the preferences if is not null to get back when Camera task is done.
            if (extraData != null)
                preferences.Edit().PutString("200extra", Newtonsoft.Json.JsonConvert.SerializeObject(extraData)).Apply();

            intent.PutExtra(MediaStore.ExtraOutput, global::Android.Net.Uri.FromFile(new Java.IO.File(path)));

            activity.StartActivityForResult(intent, requestCode);
        }

        public void PickPhoto(Activity activity, object extraData = null)
        {
            // Save Data to the preferences if is not null to get back when Camera task is done.
            if (extraData != null)
                preferences.Edit().PutString("201extra", Newtonsoft.Json.JsonConvert.SerializeObject(extraData)).Apply();

            var imageIntent = new Intent(Intent.ActionGetContent);

            imageIntent.SetType("image/*");

            activity.StartActivityForResult(Intent.CreateChooser(imageIntent, "Select Photo"), 201);
        }


        public void TakeVideo(Activity activity, object extraData = null)
        {
            // Save Data to the preferences if is not null to get back when Camera task is done.
            if (extraData != null)
                preferences.Edit().PutString("202extra", Newtonsoft.Json.JsonConvert.SerializeObject(extraData)).Apply();

            var intent = new Intent(MediaStore.ActionVideoCapture);

            // Launches only when some app can handle video capture. Otherwise nothing starts, and
            // any stored 202extra entry stays until a later result with code 202 reads it.
            if (intent.ResolveActivity(activity.PackageManager) != null)
            {
                activity.StartActivityForResult(intent, 202);
            }
        }

        public void PickVideo(Activity activity, object extraData = null)
        {
            // Save Data to the preferences if is not null to get back when Camera task is done.
            if (extraData != null)
                preferences.Edit().PutString("203extra", Newtonsoft.Json.JsonConvert.SerializeObject(extraData)).Apply();

            var imageIntent = new Intent(Intent.ActionPick);

            imageIntent.SetType("video/*");

            activity.StartActivityForResult(imageIntent, 203);
        }

        /// <summary>
        /// Routes on request code; unknown codes and cancelled results give a null Path. The
        /// matching "extra" entry is read even then and removed when present, so stored data comes
        /// back at most once per launch.
        /// </summary>
        public MediaResult OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            string path = null;

            if (requestCode == 200)
            {
                path = HandleTakenPhoto(requestCode, resultCode);
            }
            else if (requestCode == 201)
            {
                path = HandlePickedPhoto(requestCode, resultCode, data);
            }
            else if (requestCode == 202)
            {
                path = HandleTakenVideo(resultCode, data);
            }
            else if (requestCode == 203)
            {
                path = HandlePickedVideo(resultCode, data);
            }

            // Force clean
            if (resultCode == Result.Ok && (requestCode == 200 || requestCode == 201))
            {
                GC.Collect();
                Java.Lang.Runtime.GetRuntime().Gc();
            }

            //Get Extra data from peferences
            string data2 = preferences.GetString(requestCode + "extra", "");
            if (!string.IsNullOrEmpty(data2))
                preferences.Edit().Remove(requestCode + "extra").Apply();

            // No target type is given, so callers get Json.NET values such as JObject rather than
            // the type they originally passed in.
            return new MediaResult(path, Newtonsoft.Json.JsonConvert.DeserializeObject(data2));
        }

        /// <summary>
        /// Resolves the content URI returned by the picker to a file path, using the MediaStore
        /// Data column of the first row.
        /// </summary>
        string HandlePickedVideo(Result resultCode, Intent data)
        {
            if (resultCode != Result.Ok)
                return null;

            ICursor cursor = null;
            try
            {
                string[] projection = { MediaStore.MediaColumns.Data };
                cursor = Application.Context.ContentResolver.Query(data.Data, projection, null, null, null);
                int columnIndex = cursor.GetColumnIndex(MediaStore.MediaColumns.Data);
                cursor.MoveToFirst();
                return cursor.GetString(columnIndex);
            }
            finally
            {
                if (cursor != null)
                    cursor.Close();
            }
        }

        /// <summary>
        /// Same lookup as HandlePickedVideo, applied to the URI returned by the video capture app.
        /// </summary>
        string HandleTakenVideo(Result resultCode, Intent data)
        {
            if (resultCode != Result.Ok)
                return null;

            ICursor cursor = null;
            try
            {
                string[] projection = { MediaStore.MediaColumns.Data };
                cursor = Application.Context.ContentResolver.Query(data.Data, projection, null, null, null);
                int columnIndex = cursor.GetColumnIndex(MediaStore.MediaColumns.Data);
                cursor.MoveToFirst();
                return cursor.GetString(columnIndex);
            }
            finally
            {
                if (cursor != null)
                    cursor.Close();
            }
        }

        string HandleTakenPhoto(int requestCode, Result resultCode)
        {
            // Not our request
            if (!preferences.Contains(requestCode.ToString()))
                return null;

            // Read path and removes it from preferences
            string path = preferences.GetString(requestCode.ToString(), "");
            // The key is removed before the result code is checked, so a cancelled capture also
            // clears the pending path.
            preferences.Edit().Remove(requestCode.ToString()).Apply();

            if (resultCode != Result.Ok)
                return null;

            // The file is too big to be read, so we load it.
            // This does the image rotation (because of camera) and resizes it.
            System.GC.Collect();
            Java.Lang.Runtime.GetRuntime().Gc();
            Bitmap bitmap = LoadResizeAndRotateBitmap(path, CompressedLongDimension);

            // Override the original file
            using (System.IO.StreamWriter stream = new System.IO.StreamWriter(path))
            {
                // StreamWriter only opens and truncates the file; Compress writes the JPEG bytes
                // to its underlying stream.
                bitmap.Compress(Bitmap.CompressFormat.Jpeg, JpgCompression, stream.BaseStream);
            }

            bitmap.Recycle();

            return path;
        }

        string HandlePickedPhoto(int requestCode, Result resultCode, Intent data)
        {
            if (resultCode != Result.Ok)
                return null;

            // The picked image is copied to this new file and processed there, which leaves the
            // gallery original untouched.
            string path = directory + System.Guid.NewGuid().ToString() + ".jpg";

            // The file is too big to be read, so we load it.
            // This does the image rotation (because of camera) and resizes it.
            GC.Collect();
            Java.Lang.Runtime.GetRuntime().Gc();

            var uri = data.Data;
            var projection = new string[] { MediaStore.MediaColumns.Data };
            var cursor = Application.Context.ContentResolver.Query(uri, projection, null, null, null);
            cursor.MoveToFirst();
            var sourcePath = cursor.GetString(cursor.GetColumnIndexOrThrow(MediaStore.MediaColumns.Data));

            // When the Data column is null, the image is looked up by its id in the external
            // images table instead.
            if (sourcePath != null)
            {
                System.IO.File.Copy(sourcePath, path);

                Bitmap bitmap = LoadResizeAndRotateBitmap(path, CompressedLongDimension);

                // Override the original file
                using (System.IO.StreamWriter stream = new System.IO.StreamWriter(path))
                {
                    bitmap.Compress(Bitmap.CompressFormat.Jpeg, JpgCompression, stream.BaseStream);
                }
                cursor.Close();
            }
            else
            {
                string file = uri.ToString();
                // %3A is the URL-encoded colon, so a URI ending in image%3A42 splits into two
                // parts and 42 becomes the _id argument. A URI without that separator ends the
                // method with null.
                string[] fileParts = file.Split(new string[] {"%3A"}, StringSplitOptions.None );
                if (fileParts.Length < 2)
                {
                    cursor.Close();
                    return null;
                }
                string[] filePath = { fileParts[1] };
                var cursorr = Application.Context.ContentResolver.Query(MediaStore.Images.Media.ExternalContentUri, new[] { MediaStore.Images.Media.InterfaceConsts.Data, MediaStore.Images.Media.InterfaceConsts.Id, MediaStore.Images.Media.InterfaceConsts.DisplayName}, "_id=?", filePath, null);
                int dataindex = cursorr.GetColumnIndex(MediaStore.Images.Media.InterfaceConsts.Data);

                if (cursorr.MoveToFirst())
                {
                    sourcePath = cursorr.GetString(dataindex);
                }
                // Null here means either no row matched the id or its Data column was empty.
                if (sourcePath == null)
                {
                    cursorr.Close();
                    cursor.Close();
                    return null;
                }
                System.IO.File.Copy(sourcePath, path);
                Bitmap bitmap = LoadResizeAndRotateBitmap(path, CompressedLongDimension);

                // Override the original file
                using (System.IO.StreamWriter stream = new System.IO.StreamWriter(path))
                {
                    bitmap.Compress(Bitmap.CompressFormat.Jpeg, JpgCompression, stream.BaseStream);
                }
                cursorr.Close();
            }
            return path;
        }

        /// <summary>
        /// Decodes in two passes to keep memory low. A bounds-only pass reads the dimensions, then
        /// a subsampled decode runs before exact scaling and rotation.
        /// </summary>
        Bitmap LoadResizeAndRotateBitmap(string path, int size)
        {
            BitmapFactory.Options options = new BitmapFactory.Options();
            options.InJustDecodeBounds = true;

            BitmapFactory.DecodeFile(path, options);
            var height = options.OutHeight;
            var width = options.OutWidth;
            int inSampleSize = 1;
            if (height > size || width > size)
            {
                // Integer division on the longer side: 4000x3000 with size 300 gives 13. The
                // decoder rounds this down to a power of two, 8, yielding 500x375, which the
                // scaling step below brings to 300x225.
                inSampleSize = width < height ? height / size : width / size;
            }

            options.InSampleSize = inSampleSize;
            options.InJustDecodeBounds = false;

            Bitmap resizedBitmap = BitmapFactory.DecodeFile(path, options);

            float destWidth = size;

            var sourceSize = System.Math.Max(resizedBitmap.Height, resizedBitmap.Width);

            var ratio = destWidth / (float)sourceSize;

            // Only ever shrinks; an image whose longer side is already at or below size keeps its
            // dimensions.
            if (ratio < 1)
                resizedBitmap = Bitmap.CreateScaledBitmap(resizedBitmap, (int)(resizedBitmap.Width * ratio), (int)(resizedBitmap.Height * ratio), true);

            Matrix matrix = new Matrix();
            // The angle comes from the EXIF tag of the file on disk, so that file must still carry
            // its original metadata when this runs.
            matrix.PostRotate(GetRotation(path));

            var bitmapFinal = Bitmap.CreateBitmap(resizedBitmap, 0, 0, resizedBitmap.Width, resizedBitmap.Height, matrix, true);

            // The intermediate bitmap is recycled only when the rotated result is mutable.
            if (bitmapFinal.IsMutable)
            {
                resizedBitmap.Recycle();
            }

            return bitmapFinal;
        }

        /// <summary>
        /// Maps the EXIF orientation to degrees for PostRotate. Mirrored, transposed and missing
        /// values fall through to the default and give 0.
        /// </summary>
        int GetRotation(string selectedImage)
        {
            var ei = new ExifInterface(selectedImage);
            var orientation = ei.GetAttributeInt(ExifInterface.TagOrientation, (int)global::Android.Media.Orientation.Normal);

            switch (orientation)
            {
                case (int)global::Android.Media.Orientation.Normal:
                    //NORMAL
                    return 0;

                case (int)global::Android.Media.Orientation.Rotate270:
                    return 270;

                case (int)global::Android.Media.Orientation.Rotate180:
                    return 180;

                case (int)global::Android.Media.Orientation.Rotate90:
                    return 90;

                default:
                    //NORMAL
                    return 0;
            }
        }
    }

    /// <summary>
    /// Result from Media Taking/Picking tasks.
    /// </summary>
    public class MediaResult
    {
        /// <summary>
        /// Path of the file in the device. 
        /// </summary>
        public string Path { get; set; }
        /// <summary>
        /// Additional data. Can be null if not set.
        /// </summary>
        public object ExtraData { get; set; }

        /// <summary>
        /// Path is null for cancelled tasks, for unknown request codes and for picked photos whose
        /// file could not be located.
        /// </summary>
        public MediaResult(string path, object extraData)
        {
            this.Path = path;
            this.ExtraData = extraData;
        }
    }
}
