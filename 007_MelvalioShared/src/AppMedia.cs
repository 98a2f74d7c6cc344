/*
 * Wraps the Media plugin's shared CrossMedia instance so callers can take a new camera photo or
 * pick an existing one with a single call, both scaled to a custom size and JPEG compression
 * quality.
 */
using Plugin.Media;
using Plugin.Media.Abstractions;
using System;
using System.Threading.Tasks;

namespace Melvalio.Shared
{
    public class AppMedia
    {
        public static async Task<MediaFile> TakePhotoAsync(int customPhotoSize = 60, int compressQuality = 80)
        {
            // A fresh GUID on each call gives every captured photo a distinct file name inside the
            // app's photo directory.
            var mediaOptions = new StoreCameraMediaOptions
            {
                Directory = "Melvalio",
                Name = $"{Guid.NewGuid()}.jpg",
                CustomPhotoSize = customPhotoSize,
                PhotoSize = PhotoSize.Custom,
                CompressionQuality = compressQuality
            };

            return await CrossMedia.Current.TakePhotoAsync(mediaOptions);
        }

        public static async Task<MediaFile> PickPhotoAsync(int customPhotoSize = 60, int compressQuality = 80)
        {
            var mediaOptions = new PickMediaOptions
            {
                CustomPhotoSize = customPhotoSize,
                PhotoSize = PhotoSize.Custom,
                CompressionQuality = compressQuality,
            };

            return await CrossMedia.Current.PickPhotoAsync(mediaOptions);
        }
    }
}
