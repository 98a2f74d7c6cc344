// Part of the Android stand-in's Bitmap: ARGB pixels written as a PNG file (Compress of an image made in memory) and read
// back from one (8-bit RGB or RGBA, not interlaced; other images keep their size only).
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Android.Graphics
{
    static class Png
    {
        public static byte[] Encode(int width, int height, int[] argb)
        {
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
                for (int y = 0; y < height; y++)
                {
                    z.WriteByte(0);
                    for (int x = 0; x < width; x++)
                    {
                        int p = argb[y * width + x];
                        z.Write(new[] { (byte)(p >> 16), (byte)(p >> 8), (byte)p, (byte)(p >> 24) });
                    }
                }
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 });
            Chunk(png, "IHDR", new[] { Be(width), Be(height), new byte[] { 8, 6, 0, 0, 0 } });
            Chunk(png, "IDAT", new[] { raw.ToArray() });
            Chunk(png, "IEND", new byte[0][]);
            return png.ToArray();
        }

        /// <summary>The ARGB pixels of a PNG, or null if it is not an 8-bit RGB/RGBA image without interlace.</summary>
        public static int[] Decode(byte[] png, int width, int height)
        {
            int channels = png[25] == 6 ? 4 : png[25] == 2 ? 3 : 0;
            // Palette, greyscale, 16-bit and interlaced images give null here, while Android's
            // BitmapFactory decodes them.
            if (png[24] != 8 || channels == 0 || png[28] != 0)
                return null;
            var idat = new MemoryStream();
            for (int i = 8; i + 8 <= png.Length; i += 12 + Int(png, i))
                if (Encoding.ASCII.GetString(png, i + 4, 4) == "IDAT")
                    idat.Write(png, i + 8, Int(png, i));
            idat.Position = 0;
            var raw = new MemoryStream();
            using (var z = new ZLibStream(idat, CompressionMode.Decompress))
                z.CopyTo(raw);
            byte[] data = raw.ToArray();
            int stride = width * channels;
            var pixels = new int[width * height];
            var prev = new byte[stride];
            for (int y = 0; y < height; y++)
            {
                var row = new byte[stride];
                int filter = data[y * (stride + 1)];
                for (int x = 0; x < stride; x++)
                {
                    int a = x >= channels ? row[x - channels] : 0, b = prev[x], c = x >= channels ? prev[x - channels] : 0;
                    int p = a + b - c, pa = System.Math.Abs(p - a), pb = System.Math.Abs(p - b), pc = System.Math.Abs(p - c);
                    int predictor = filter switch { 1 => a, 2 => b, 3 => (a + b) / 2, 4 => pa <= pb && pa <= pc ? a : pb <= pc ? b : c, _ => 0 };
                    row[x] = (byte)(data[y * (stride + 1) + 1 + x] + predictor);
                }
                for (int x = 0; x < width; x++)
                {
                    int o = x * channels;
                    pixels[y * width + x] = (channels == 4 ? row[o + 3] : 255) << 24 | row[o] << 16 | row[o + 1] << 8 | row[o + 2];
                }
                prev = row;
            }
            return pixels;
        }

        static int Int(byte[] d, int i) => d[i] << 24 | d[i + 1] << 16 | d[i + 2] << 8 | d[i + 3];

        static byte[] Be(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };

        static void Chunk(Stream png, string type, byte[][] parts)
        {
            var body = new MemoryStream();
            body.Write(Encoding.ASCII.GetBytes(type));
            foreach (var part in parts)
                body.Write(part);
            var bytes = body.ToArray();
            png.Write(Be(bytes.Length - 4));
            png.Write(bytes);
            png.Write(Be((int)Crc(bytes)));
        }

        static uint Crc(byte[] bytes)
        {
            uint c = 0xFFFFFFFF;
            foreach (var b in bytes)
            {
                c ^= b;
                for (int k = 0; k < 8; k++)
                    c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
            }
            return ~c;
        }
    }
}
