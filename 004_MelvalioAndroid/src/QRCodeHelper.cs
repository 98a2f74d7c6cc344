using System;
using System.Text;
using Obnolia.Extensions;

namespace Melvalio.Android
{
	/// <summary>
	/// The text of a favorite's QR code: its JSON, GZip-compressed (ByteExtensions) and Base64-encoded.
	/// </summary>
	public static class QRCodeHelper
	{
		public static string CompressString(string text) => Convert.ToBase64String(Encoding.UTF8.GetBytes(text).Compress());

		public static string DecompressString(string compressed) => Encoding.UTF8.GetString(Convert.FromBase64String(compressed).Decompress());
	}
}
