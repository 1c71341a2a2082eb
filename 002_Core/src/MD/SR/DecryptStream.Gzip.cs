using System.IO;
using System.IO.Compression;

namespace Core.MD.SR
{
	partial class DecryptStream
	{
		/// <summary>
		/// Gzip-decompresses baseInput into decompressedOutput; the gzip twin of NoGzipStreamDecompress.
		/// </summary>
		private static void GzipStreamDecompress(Stream baseInput, Stream decompressedOutput)
		{
			using (GZipStream gzip = new GZipStream(baseInput, CompressionMode.Decompress, true))
				gzip.CopyTo(decompressedOutput);
		}
	}
}
