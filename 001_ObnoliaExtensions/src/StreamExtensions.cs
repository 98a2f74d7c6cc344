/*
 * Stream helpers that read a stream to a string, either synchronously through AsyncTask.RunSync or
 * asynchronously. They also gzip-compress or decompress a MemoryStream's bytes into a new
 * MemoryStream and copy a stream into a byte array.
 */
using System.IO;
using System.Threading.Tasks;

namespace Obnolia.Extensions
{
    public static class StreamExtensions
    {
        public static string ReadFullAsString(this Stream stream)
        {
            return AsyncTask.RunSync(() => stream.ReadFullAsStringAsync());
        }

        public static async Task<string> ReadFullAsStringAsync(this Stream stream)
        {
            // Disposing the StreamReader also disposes the given stream, so the caller cannot use
            // it afterwards.
            using (var streamReader = new StreamReader(stream))
            {
                return await streamReader.ReadToEndAsync();
            }
        }

        public static MemoryStream Compress(this MemoryStream stream)
        {
            // ToArray takes all the bytes whatever the current Position, and the new stream starts
            // at Position 0.
            return new MemoryStream(stream.ToArray().Compress());
        }

        public static MemoryStream Decompress(this MemoryStream stream)
        {
            return new MemoryStream(stream.ToArray().Decompress());
        }

        public static byte[] ToByteArray(this Stream stream)
        {
            using (var ms = new MemoryStream())
            {
                // CopyTo reads from the current Position, so bytes before it are left out.
                stream.CopyTo(ms);
                return ms.ToArray();
            }
        }
    }
}
