/*
 * GZip-compresses and decompresses byte arrays entirely in memory. Decompress reads the gzip
 * stream through ReadAllBytes in 4096-byte chunks until Read reports the end.
 */
using System.IO;
using System.IO.Compression;

namespace Obnolia.Extensions
{
    public static class ByteExtensions
    {
        public static byte[] Compress(this byte[] uncompressed)
        {
            using (var outStream = new MemoryStream())
            {
                // The GZipStream is disposed before ToArray so that its last block and footer
                // reach outStream. Closing outStream with it is harmless, because
                // MemoryStream.ToArray still works after close.
                using (var tinyStream = new GZipStream(outStream, CompressionMode.Compress, false))
                {
                    tinyStream.Write(uncompressed, 0, uncompressed.Length);
                }

                return outStream.ToArray();
            }
        }

        public static byte[] Decompress(this byte[] compressed)
        {
            using (var tinyStream = new GZipStream(new MemoryStream(compressed), CompressionMode.Decompress))
            {
                return ReadAllBytes(tinyStream);
            }
        }

        private static byte[] ReadAllBytes(Stream stream)
        {
            byte[] buffer = new byte[4096];
            using (MemoryStream ms = new MemoryStream())
            {
                int read;
                do
                {
                    // Read can return fewer bytes than requested, and only 0 marks the end, so
                    // each pass copies exactly read bytes.
                    read = stream.Read(buffer, 0, buffer.Length);
                    if (read > 0)
                    {
                        ms.Write(buffer, 0, read);
                    }
                }
                while (read > 0);

                return ms.ToArray();
            }
        }
    }
}
