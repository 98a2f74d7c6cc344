// Stand-in for Android.Graphics.Bitmap and BitmapFactory: an image is the encoded bytes it was decoded from (its size read
// from the PNG or JPEG header; a PNG's pixels are read too), or pixels made in memory (a QR code); compressing writes those
// bytes back, or the pixels as PNG.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Android.Graphics
{
    public sealed class Bitmap : Java.Lang.Object
    {
        internal Bitmap(int width, int height, byte[] encoded, int[] pixels)
        {
            Width = width;
            Height = height;
            Encoded = encoded;
            Pixels = pixels ?? new int[width * height];
        }

        public int Width { get; }
        public int Height { get; }
        public bool IsMutable => Encoded == null;
        internal byte[] Encoded { get; }

        /// <summary>ARGB pixels, row by row (stand-in state; all 0 for a decoded JPEG, whose pixels are not read).</summary>
        public int[] Pixels { get; }

        public void SetPixel(int x, int y, Color color) => Pixels[y * Width + x] = color.ToArgb();

        /// <summary>
        /// Format and quality are ignored: a decoded image writes back its original bytes and one
        /// made in memory is written as PNG, whereas Android encodes in the format asked.
        /// </summary>
        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            var bytes = Encoded ?? Png.Encode(Width, Height, Pixels);
            stream.Write(bytes, 0, bytes.Length);
            return true;
        }

        public Task<bool> CompressAsync(CompressFormat format, int quality, Stream stream) => Task.FromResult(Compress(format, quality, stream));

        /// <summary>
        /// Does nothing in this stub, while Android frees the pixels and the bitmap can no longer
        /// be drawn or read.
        /// </summary>
        public void Recycle() { }

        public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap(width, height, null, null);

        /// <summary>
        /// Only the size is worked out here, from the matrix mapping the width and height; x and y
        /// are ignored, the pixels stay zero and compressing gives the source's bytes, unlike
        /// Android, which copies the source's pixels.
        /// </summary>
        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
        {
            var box = new[] { 0f, 0f, width, height };
            m?.MapPoints(box);
            return new Bitmap((int)Math.Round(Math.Abs(box[2] - box[0])), (int)Math.Round(Math.Abs(box[3] - box[1])), source.Encoded, null);
        }

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter) => new Bitmap(dstWidth, dstHeight, src.Encoded, null);

        public sealed class CompressFormat : Java.Lang.Object
        {
            public static CompressFormat Jpeg { get; } = new CompressFormat();
        }

        public sealed class Config : Java.Lang.Object
        {
            public static Config Argb8888 { get; } = new Config();
        }
    }

    public class BitmapFactory : Java.Lang.Object
    {
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length) => Decode(data.AsSpan(offset, length).ToArray(), null);

        public static Bitmap DecodeStream(Stream @is)
        {
            var memory = new MemoryStream();
            @is.CopyTo(memory);
            return Decode(memory.ToArray(), null);
        }

        public static Task<Bitmap> DecodeStreamAsync(Stream @is, Rect outPadding, Options opts) => Task.FromResult(Decode(ReadAll(@is), opts));

        public static Bitmap DecodeFile(string pathName, Options opts) => File.Exists(pathName) ? Decode(File.ReadAllBytes(pathName), opts) : null;

        static byte[] ReadAll(Stream stream)
        {
            var memory = new MemoryStream();
            stream.CopyTo(memory);
            return memory.ToArray();
        }

        static Bitmap Decode(byte[] data, Options opts)
        {
            var (width, height) = ImageSize(data);
            if (width == 0)
                return null;
            if (opts != null)
            {
                opts.OutWidth = width;
                opts.OutHeight = height;
                if (opts.InJustDecodeBounds)
                    return null;
                int sample = Math.Max(1, opts.InSampleSize);
                width /= sample;
                height /= sample;
            }
            return new Bitmap(width, height, data, data[0] == 0x89 && width * height == (opts?.OutWidth ?? width) * (opts?.OutHeight ?? height) ? Png.Decode(data, width, height) : null);
        }

        /// <summary>Width and height from a PNG's IHDR or a JPEG's SOF segment; (0, 0) if the bytes are neither.</summary>
        static (int, int) ImageSize(byte[] d)
        {
            if (d.Length > 24 && d[0] == 0x89 && d[1] == 'P')
                return (d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19], d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23]);
            for (int i = 2; d.Length > 3 && d[0] == 0xFF && d[1] == 0xD8 && i + 9 < d.Length; i += 2 + (d[i + 2] << 8 | d[i + 3]))
                if (d[i + 1] >= 0xC0 && d[i + 1] <= 0xC3)
                    return (d[i + 7] << 8 | d[i + 8], d[i + 5] << 8 | d[i + 6]);
            return (0, 0);
        }

        public class Options : Java.Lang.Object
        {
            public bool InJustDecodeBounds { get; set; }
            public int InSampleSize { get; set; }
            public int OutWidth { get; set; }
            public int OutHeight { get; set; }
        }
    }
}
