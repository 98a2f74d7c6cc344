// Stand-in for the image cropper plugin (Controls.ImageCropper): the user accepts the whole photo, so Crop answers
// the image file it was given.
using System.Threading.Tasks;

namespace Controls.ImageCropper
{
    public class CropSettings
    {
        public int AspectRatioX { get; set; }
        public int AspectRatioY { get; set; }
        public CropShapeType CropShape { get; set; }
        public string PageTitle { get; set; }

        public enum CropShapeType { Rectangle, Oval }
    }

    public class ImageCropper
    {
        public static ImageCropper Current { get; } = new ImageCropper();

        public Task<string> Crop(CropSettings settings, string imageFile) => Task.FromResult(imageFile);
    }

    public static class Platform
    {
        public static class Droid
        {
            public static void Init(Android.App.Activity a) { }
        }
    }
}
