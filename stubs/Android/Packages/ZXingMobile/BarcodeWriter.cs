// Stand-in for ZXing.Net.Mobile's Android writer (ZXing.Mobile.BarcodeWriter): ZXing.Net (the real encoder) makes the
// code's bit matrix, drawn here as a black-on-white Bitmap.
using Android.Graphics;
using ZXing.Common;

namespace ZXing.Mobile
{
    public class BarcodeWriterGeneric<TOutput>
    {
        public BarcodeFormat Format { get; set; }
        public EncodingOptions Options { get; set; } = new EncodingOptions();
        protected System.Func<BitMatrix, TOutput> Renderer { get; set; }

        public TOutput Write(string contents)
        {
            var matrix = new BarcodeWriterGeneric { Format = Format, Options = Options }.Encode(contents);
            return Renderer(matrix);
        }
    }

    public class BarcodeWriter : BarcodeWriterGeneric<Bitmap>
    {
        public BarcodeWriter()
        {
            Renderer = matrix =>
            {
                var bitmap = Bitmap.CreateBitmap(matrix.Width, matrix.Height, Bitmap.Config.Argb8888);
                for (int y = 0; y < matrix.Height; y++)
                    for (int x = 0; x < matrix.Width; x++)
                        bitmap.SetPixel(x, y, matrix[x, y] ? new Color(0, 0, 0) : Color.White);
                return bitmap;
            };
        }
    }
}
