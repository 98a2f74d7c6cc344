// Stand-in for Xam.Plugin.Media: there is no camera or photo library here. The image file that the
// camera or library "gives" is the one the caller placed in NextPhotoPath (null: the user cancelled).
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize { Small, Medium, Large, Full, Custom, MaxWidthHeight }

    public class PickMediaOptions
    {
        public int CustomPhotoSize { get; set; }
        public PhotoSize PhotoSize { get; set; }
        public int CompressionQuality { get; set; }
        public bool SaveMetaData { get; set; }
    }

    public class StoreCameraMediaOptions : PickMediaOptions
    {
        public string Directory { get; set; }
        public string Name { get; set; }
    }

    public class MediaFile
    {
        public MediaFile(string path) => Path = path;

        public string Path { get; }

        public Stream GetStream() => File.OpenRead(Path);

        public void Dispose() { }
    }
}

namespace Plugin.Media
{
    public class CrossMedia
    {
        public static CrossMedia Current { get; } = new CrossMedia();

        public string NextPhotoPath { get; set; }

        public bool IsPickPhotoSupported => true;

        public bool IsCameraAvailable => true;

        public bool IsTakePhotoSupported => true;

        public Task<bool> Initialize() => Task.FromResult(true);

        /// <summary>
        /// The options are ignored: the file is handed back as is, with no resizing, compression or
        /// copy into Directory under Name.
        /// </summary>
        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) => Task.FromResult(Take());

        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null) => Task.FromResult(Take());

        MediaFile Take()
        {
            var path = NextPhotoPath;
            NextPhotoPath = null;
            return path == null ? null : new MediaFile(path);
        }
    }
}
