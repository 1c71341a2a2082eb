using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;

namespace Core
{
	/// <summary>
	/// Packs the binary form of cached data (BaseCover): gzip.
	/// </summary>
	public static class Packer
	{
		public static byte[] Zip(byte[] data)
		{
			using (var packed = new MemoryStream())
			{
				// Disposing the gzip stream writes the last block and the trailer, so ToArray has
				// to come after this using; reading earlier gives truncated data.
				using (var gzip = new GZipStream(packed, CompressionLevel.Optimal))
					gzip.Write(data, 0, data.Length);
				// ToArray still works after GZipStream has closed the MemoryStream.
				return packed.ToArray();
			}
		}

		/// <summary>
		/// Input that is not gzip throws InvalidDataException.
		/// </summary>
		public static byte[] Unzip(byte[] data)
		{
			using (var gzip = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
			using (var unpacked = new MemoryStream())
			{
				gzip.CopyTo(unpacked);
				return unpacked.ToArray();
			}
		}

		public static Task<byte[]> ZipAsync(byte[] data)
		{
			// Compression runs on the thread pool, not on the calling thread.
			return Task.Run(() => Zip(data));
		}

		public static Task<byte[]> UnzipAsync(byte[] data)
		{
			return Task.Run(() => Unzip(data));
		}
	}
}
