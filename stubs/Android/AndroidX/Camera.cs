// Stand-in for AndroidX.Camera (CameraX: provider, selector, preview, capture, analysis, PreviewView): binding an
// analysis use case hands its analyzer one frame, the image file the caller gave the host (StandIn.CameraImage).
using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Google.Common.Util.Concurrent;
using Java.Util.Concurrent;

namespace AndroidX.Camera.Core
{
    /// <summary>
    /// These CameraX classes keep no settings: builders ignore their arguments and a preview gets
    /// no surface. GetInstance returns a future that already holds the single provider.
    /// BindToLifecycle gives each ImageAnalysis that has an analyzer one frame, decoded from
    /// StandIn.CameraImage.
    /// </summary>
    public interface ICamera { }

    public abstract class UseCase : Java.Lang.Object { }

    public sealed class CameraSelector : Java.Lang.Object
    {
        public const int LensFacingFront = 0;
        public const int LensFacingBack = 1;

        public sealed class Builder : Java.Lang.Object
        {
            public Builder RequireLensFacing(int lensFacing) => this;

            public CameraSelector Build() => new CameraSelector();
        }
    }

    public sealed class Preview : UseCase
    {
        public void SetSurfaceProvider(ISurfaceProvider p) { }

        public interface ISurfaceProvider { }

        public sealed class Builder : Java.Lang.Object
        {
            public Preview Build() => new Preview();
        }
    }

    public sealed class ImageCapture : UseCase
    {
        public const int CaptureModeMaximizeQuality = 0;
        public const int CaptureModeMinimizeLatency = 1;

        public sealed class Builder : Java.Lang.Object
        {
            public Builder SetCaptureMode(int m) => this;

            public ImageCapture Build() => new ImageCapture();
        }
    }

    public sealed class ImageAnalysis : UseCase
    {
        internal IExecutor Executor { get; private set; }
        internal IAnalyzer Analyzer { get; private set; }

        public void SetAnalyzer(IExecutor executor, IAnalyzer analyzer)
        {
            Executor = executor;
            Analyzer = analyzer;
        }

        public interface IAnalyzer
        {
            void Analyze(IImageProxy image);
        }

        public sealed class Builder : Java.Lang.Object
        {
            public ImageAnalysis Build() => new ImageAnalysis();
        }
    }

    public interface IImageInfo
    {
        int RotationDegrees { get; }
    }

    public interface IImageProxy
    {
        Android.Media.Image Image { get; }
        IImageInfo ImageInfo { get; }
        void Close();
    }

    sealed class ImageProxy : Java.Lang.Object, IImageProxy, IImageInfo
    {
        public ImageProxy(Bitmap frame) { Image = new Android.Media.Image.Frame(frame); }

        public Android.Media.Image Image { get; }
        public IImageInfo ImageInfo => this;
        /// <summary>
        /// Rotation is always 0 here, and Close releases nothing, unlike CameraX, where closing
        /// frees the frame.
        /// </summary>
        public int RotationDegrees => 0;

        public void Close() { }
    }
}

namespace AndroidX.Camera.Lifecycle
{
    using AndroidX.Camera.Core;

    public sealed class ProcessCameraProvider : Java.Lang.Object
    {
        static readonly ProcessCameraProvider instance = new ProcessCameraProvider();

        public static IListenableFuture GetInstance(Context c) => new Done(instance);

        public ICamera BindToLifecycle(AndroidX.Lifecycle.ILifecycleOwner owner, CameraSelector selector, params UseCase[] useCases)
        {
            var image = Android.App.StandIn.CameraImage;
            foreach (var analysis in useCases)
                if (analysis is ImageAnalysis a && a.Analyzer != null && image != null)
                    a.Executor.Execute(new Java.Lang.Runnable(() => a.Analyzer.Analyze(new ImageProxy(BitmapFactory.DecodeFile(image, null)))));
            // The result is null here, unlike CameraX, which returns the bound camera.
            return null;
        }

        public void UnbindAll() { }

        sealed class Done : Java.Lang.Object, IListenableFuture
        {
            readonly Java.Lang.Object value;

            public Done(Java.Lang.Object value) { this.value = value; }

            public void AddListener(Java.Lang.IRunnable listener, IExecutor executor) => executor.Execute(listener);

            public Java.Lang.Object Get() => value;
        }
    }
}

namespace AndroidX.Camera.View
{
    public sealed class PreviewView : Android.Widget.FrameLayout
    {
        public PreviewView(Context context) : base(context) { }

        public PreviewView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public Core.Preview.ISurfaceProvider SurfaceProvider { get; } = new Surface();

        sealed class Surface : Java.Lang.Object, Core.Preview.ISurfaceProvider { }
    }
}

namespace AndroidX.Lifecycle
{
    public interface ILifecycleOwner { }
}
