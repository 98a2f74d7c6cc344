// Stand-in for Xamarin.FFImageLoading: loads an image (a file or a stream) into an ImageView, decoding it with BitmapFactory,
// then calls the success or error callback; ImageViewAsync is an ImageView.
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Widget;
using FFImageLoading.Work;

namespace FFImageLoading
{
    public interface IImageService
    {
        TaskParameter LoadFile(string filepath);
        TaskParameter LoadStream(Func<CancellationToken, Task<Stream>> stream);
    }

    public class ImageService : IImageService
    {
        public static IImageService Instance { get; } = new ImageService();

        public TaskParameter LoadFile(string filepath) => new TaskParameter(c => Task.FromResult<Stream>(File.OpenRead(filepath)));

        public TaskParameter LoadStream(Func<CancellationToken, Task<Stream>> stream) => new TaskParameter(stream);
    }

    public static class TaskParameterExtensions
    {
        public static IScheduledWork Into(this TaskParameter parameters, ImageView imageView) => parameters.Load(imageView);
    }
}

namespace FFImageLoading.Work
{
    public interface IScheduledWork
    {
        bool IsCompleted { get; }
    }

    public class ImageInformation { }

    public enum LoadingResult { Disk = 1 }

    public class TaskParameter
    {
        readonly Func<CancellationToken, Task<Stream>> source;
        Action<Exception> onError;
        Action<ImageInformation, LoadingResult> onSuccess;

        internal TaskParameter(Func<CancellationToken, Task<Stream>> source) { this.source = source; }

        public TaskParameter Error(Action<Exception> action)
        {
            onError = action;
            return this;
        }

        public TaskParameter Success(Action<ImageInformation, LoadingResult> action)
        {
            onSuccess = action;
            return this;
        }

        internal IScheduledWork Load(ImageView view)
        {
            var work = new Work();
            Android.App.StandIn.Run(async () =>
            {
                try
                {
                    // Cancellation is never signalled, and the whole stream is decoded on every
                    // load, with no cache or downsampling as in FFImageLoading.
                    using (var stream = await source(CancellationToken.None))
                        view.SetImageBitmap(BitmapFactory.DecodeStream(stream));
                    // Every load reports LoadingResult.Disk and an empty ImageInformation, unlike
                    // FFImageLoading, which reports Stream for a stream source and fills in the
                    // image's details.
                    onSuccess?.Invoke(new ImageInformation(), LoadingResult.Disk);
                }
                catch (Exception ex)
                {
                    onError?.Invoke(ex);
                }
                work.IsCompleted = true;
            });
            return work;
        }

        sealed class Work : IScheduledWork
        {
            public bool IsCompleted { get; set; }
        }
    }
}

namespace FFImageLoading.Views
{
    public class ImageViewAsync : ImageView
    {
        public ImageViewAsync(Context context) : base(context) { }

        public ImageViewAsync(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}

namespace FFImageLoading.Drawables
{
    internal static class NamespaceOnly { }
}
