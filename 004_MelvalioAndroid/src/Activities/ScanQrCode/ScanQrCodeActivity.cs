/*
 * Runs a full-screen back-camera preview and returns the first QR code it reads to the calling
 * activity. Once the camera provider is ready, ConfigureCamera binds preview, capture and analysis
 * use cases to this activity's lifecycle, with this activity as the frame analyzer. Analyze hands
 * each frame to ML Kit barcode scanning, and OnSuccess receives the results. A hit puts the
 * barcode's DisplayValue in the "QrCode" extra and finishes with Result.Ok. The back button
 * finishes with Result.Ok and an empty intent.
 */
using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Camera.Core;
using AndroidX.Camera.Lifecycle;
using AndroidX.Camera.View;
using AndroidX.Core.Content;
using Google.Common.Util.Concurrent;
using Java.Util.Concurrent;
using System;
using System.Linq;
using Xamarin.Google.MLKit.Vision.BarCode;
using Xamarin.Google.MLKit.Vision.Barcode.Common;
using Xamarin.Google.MLKit.Vision.Common;

namespace Melvalio.Android.Activities.ScanQrCode
{
    [Activity(Label = "ScanQrCodeActivity", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait, Theme = "@style/Theme.MyTheme")]
    public class ScanQrCodeActivity : BaseActivity, ImageAnalysis.IAnalyzer, global::Android.Gms.Tasks.IOnSuccessListener
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            RequestWindowFeature(WindowFeatures.NoTitle);

            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.cameraqrcodescan);

            this.PopulateViewProperties();

            SetupViewBindings();
        }

        /// <summary>
        /// Leaving by the back button still reports Result.Ok, so callers must check for the
        /// "QrCode" extra rather than rely on the result code alone.
        /// </summary>
        public void SetupViewBindings()
        {
            btnBack.Click += (sender, e) =>
            {
                Intent intent = new Intent();

                SetResult(Result.Ok, intent);

                Finish();
            };

            ConfigureCamera();
        }

        private ImageButton btnBack { get; set; }
        private ImageButton btnTakePhoto { get; set; }
        private ImageButton btnToggleFlash { get; set; }
        private PreviewView previewView { get; set; }

        ProcessCameraProvider cameraProvider;

        private void ConfigureCamera()
        {
            // Keeps the display awake while the user lines up a code, since scanning needs no
            // touch input that would reset the screen timeout.
            Window.AddFlags(WindowManagerFlags.KeepScreenOn);

            IListenableFuture cameraProviderFuture = ProcessCameraProvider.GetInstance(this);

            // The listener runs on the main executor once the provider future completes, so Get()
            // returns at once instead of blocking the UI thread.
            cameraProviderFuture.AddListener(new Java.Lang.Runnable(() =>
            {
                ProcessCameraProvider cameraProvider = (ProcessCameraProvider)cameraProviderFuture.Get();

                // Clears earlier bindings first, because CameraX refuses to bind a use case that
                // is already bound.
                cameraProvider.UnbindAll();

                var cameraSelector = new CameraSelector.Builder().RequireLensFacing(CameraSelector.LensFacingBack).Build();

                var imageCapture = new ImageCapture.Builder().SetCaptureMode(ImageCapture.CaptureModeMinimizeLatency).Build();

                var preview = new Preview.Builder().Build();

                preview.SetSurfaceProvider(previewView.SurfaceProvider);

                var imageAnalyzer = new ImageAnalysis.Builder().Build();

                // Frames are analyzed on the main thread, so Analyze and the success callback run
                // on the same thread as the UI.
                imageAnalyzer.SetAnalyzer(MainExecutor, this);

                cameraProvider.BindToLifecycle(this, cameraSelector, preview, imageCapture, imageAnalyzer);
            }), MainExecutor);
        }

        /// <summary>
        /// Closes the frame only when scanning finishes, whether it succeeded or failed, because
        /// the InputImage wraps the frame's buffer.
        /// </summary>
        private class CloseProxyListener : Java.Lang.Object, global::Android.Gms.Tasks.IOnCompleteListener
        {
            private readonly IImageProxy proxy;

            public CloseProxyListener(IImageProxy proxy) { this.proxy = proxy; }

            public void OnComplete(global::Android.Gms.Tasks.Task task) { proxy.Close(); }
        }

        public bool IsAnalyzing { get; set; }

        /// <summary>
        /// CameraX delivers no new frame until the current proxy is closed. Every path here must
        /// therefore close it, either at once or through CloseProxyListener.
        /// </summary>
        public void Analyze(IImageProxy imageProxy)
        {
            global::Android.Media.Image image = imageProxy.Image;

            if (image != null)
            {
                var scannerOptions = new BarcodeScannerOptions.Builder().SetBarcodeFormats(Barcode.FormatQrCode).Build();

                var scanner = BarcodeScanning.Client;

                if (image != null)
                {
                    var x = InputImage.FromMediaImage(image, imageProxy.ImageInfo.RotationDegrees);

                    // Passing the activity to AddOnSuccessListener scopes the listener to it, so
                    // results are not delivered after the activity stops.
                    scanner.Process(x).AddOnSuccessListener(this, this).AddOnCompleteListener(new CloseProxyListener(imageProxy));

                    return;
                }
            }

            imageProxy.Close();
        }

        protected override void OnStop()
        {
            base.OnStop();

            if (cameraProvider != null)
                cameraProvider.UnbindAll();
        }

        protected override async void OnActivityResult(int requestCode, Result resultCode, Intent intent)
        {
            base.OnActivityResult(requestCode, resultCode, intent);

            // Forwards the "Image" bytes from a child started with request code 1 to this
            // activity's own caller.
            if (resultCode == Result.Ok && requestCode == 1)
            {
                var image = intent.GetByteArrayExtra("Image");

                Intent data = new Intent();

                data.PutExtra("Image", image);

                SetResult(Result.Ok, data);

                Finish();
            }
        }

        public void OnSuccess(Java.Lang.Object result)
        {
            try
            {
                // ML Kit reports a list of barcodes, which is empty when the frame held none. Only
                // the first entry is used, and any exception while reading it is ignored, so
                // scanning simply continues.
                var list = result.JavaCast<Java.Util.ArrayList>().ToArray();

                if (list.Any())
                {
                    if (list.FirstOrDefault() is Barcode qrCode)
                    {
                        var intent = new Intent();

                        intent.PutExtra("QrCode", qrCode.DisplayValue);

                        SetResult(Result.Ok, intent);

                        Finish();
                    }
                }
            }
            catch (Exception ex) { }
        }
    }
}
