// Stand-in for the Google libraries the app binds: Gms tasks, Guava's ListenableFuture, Firebase Messaging (a message
// keeps its data and notification) and ML Kit's barcode scanner, which reads QR codes through ZXing.Net (the real decoder).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Java.Util.Concurrent;

namespace Android.Gms.Tasks
{
    public interface IOnSuccessListener
    {
        void OnSuccess(Java.Lang.Object result);
    }

    public interface IOnCompleteListener
    {
        void OnComplete(Task task);
    }

    public abstract class Task : Java.Lang.Object
    {
        public abstract Task AddOnSuccessListener(App.Activity activity, IOnSuccessListener l);

        public abstract Task AddOnCompleteListener(IOnCompleteListener l);
    }

    sealed class DoneTask : Task
    {
        readonly Java.Lang.Object result;

        public DoneTask(Java.Lang.Object result) { this.result = result; }

        public override Task AddOnSuccessListener(App.Activity activity, IOnSuccessListener l)
        {
            activity.RunOnUiThread(() => l.OnSuccess(result));
            return this;
        }

        /// <summary>
        /// Calls the listener at once on the calling thread; Play services tasks post it to the
        /// main thread.
        /// </summary>
        public override Task AddOnCompleteListener(IOnCompleteListener l)
        {
            l.OnComplete(this);
            return this;
        }
    }
}

namespace Google.Common.Util.Concurrent
{
    public interface IListenableFuture : IFuture
    {
        void AddListener(Java.Lang.IRunnable listener, IExecutor executor);
    }
}

namespace Firebase.Messaging
{
    public class EnhancedIntentService : Android.App.Service
    {
        public virtual void HandleIntent(Intent intent) { }
    }

    public class FirebaseMessagingService : EnhancedIntentService
    {
        public virtual void OnMessageReceived(RemoteMessage message) { }

        public override void HandleIntent(Intent intent) => OnMessageReceived(new RemoteMessage(intent.Extras ?? new Bundle()));
    }

    public sealed class RemoteMessage : Java.Lang.Object
    {
        readonly Bundle bundle;

        public RemoteMessage(Bundle bundle) { this.bundle = bundle; }

        /// <summary>
        /// Only gcm.notification. keys are dropped; Firebase's Data also leaves out its other
        /// reserved keys, such as google. and gcm. ones.
        /// </summary>
        public IDictionary<string, string> Data => bundle.KeySet().Where(k => !k.StartsWith("gcm.notification.")).ToDictionary(k => k, k => bundle.GetString(k));

        public Notification GetNotification() => bundle.ContainsKey("gcm.notification.title") || bundle.ContainsKey("gcm.notification.body")
            ? new Notification(bundle.GetString("gcm.notification.title"), bundle.GetString("gcm.notification.body")) : null;

        public class Notification : Java.Lang.Object
        {
            public Notification(string title, string body)
            {
                Title = title;
                Body = body;
            }

            public string Title { get; }
            public string Body { get; }
        }
    }
}

namespace Xamarin.Google.MLKit.Vision.Common
{
    public class InputImage : Java.Lang.Object
    {
        InputImage(Android.Graphics.Bitmap bitmap) { Bitmap = bitmap; }

        internal Android.Graphics.Bitmap Bitmap { get; }

        /// <summary>
        /// rotationDegrees is ignored; ML Kit would rotate the image by it before scanning.
        /// </summary>
        public static InputImage FromMediaImage(Android.Media.Image image, int rotationDegrees) => new InputImage(((Android.Media.Image.Frame)image).Bitmap);
    }
}

namespace Xamarin.Google.MLKit.Vision.Barcode.Common
{
    public class Barcode : Java.Lang.Object
    {
        public const int FormatQrCode = 256;

        public Barcode(string displayValue) { DisplayValue = displayValue; }

        public virtual string DisplayValue { get; }
    }
}

namespace Xamarin.Google.MLKit.Vision.BarCode
{
    using Xamarin.Google.MLKit.Vision.Barcode.Common;
    using Xamarin.Google.MLKit.Vision.Common;

    public class BarcodeScannerOptions : Java.Lang.Object
    {
        public class Builder : Java.Lang.Object
        {
            /// <summary>
            /// Formats are ignored; the scanner looks only for QR codes.
            /// </summary>
            public Builder SetBarcodeFormats(int format, params int[] moreFormats) => this;

            public BarcodeScannerOptions Build() => new BarcodeScannerOptions();
        }
    }

    public interface IBarcodeScanner
    {
        Android.Gms.Tasks.Task Process(InputImage image);
    }

    public class BarcodeScanning : Java.Lang.Object
    {
        public static IBarcodeScanner Client { get; } = new Scanner();

        /// <summary>Finds the QR codes in the image's pixels with ZXing.Net; the result is a list of barcodes (empty if none).</summary>
        sealed class Scanner : Java.Lang.Object, IBarcodeScanner
        {
            /// <summary>
            /// Decodes at once on the calling thread and returns a task already done; ML Kit scans
            /// in the background.
            /// </summary>
            public Android.Gms.Tasks.Task Process(InputImage image)
            {
                var bitmap = image.Bitmap;
                var bytes = bitmap.Pixels.SelectMany(p => new[] { (byte)(p >> 16), (byte)(p >> 8), (byte)p }).ToArray();
                var source = new ZXing.RGBLuminanceSource(bytes, bitmap.Width, bitmap.Height, ZXing.RGBLuminanceSource.BitmapFormat.RGB24);
                var reader = new ZXing.BarcodeReaderGeneric { Options = { PossibleFormats = new[] { ZXing.BarcodeFormat.QR_CODE }, TryHarder = true } };
                var found = new Java.Util.ArrayList();
                foreach (var result in reader.DecodeMultiple(source) ?? new ZXing.Result[0])
                    found.Add(new Barcode(result.Text));
                return new Android.Gms.Tasks.DoneTask(found);
            }
        }
    }
}
