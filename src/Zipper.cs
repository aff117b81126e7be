/*
 * GZip compression of byte arrays; Unzip inverts Zip.
 */
using System.IO;
using System.IO.Compression;

public static class Zipper {

	/// <summary>
	/// Compresses the whole array into one GZip stream, with its header and trailer.
	/// </summary>
	public static byte[] Zip(byte[] data)
	{
		using (MemoryStream output = new MemoryStream()) {
			using (GZipStream gzip = new GZipStream(output, CompressionMode.Compress)) {
				gzip.Write(data, 0, data.Length);
			}
			// Disposing gzip writes its last block and closes output, and MemoryStream.ToArray
			// still works on a closed stream.
			return output.ToArray();
		}
	}

	public static byte[] Unzip(byte[] data)
	{
		// Input that is not GZip data makes the read throw InvalidDataException.
		using (GZipStream gzip = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
		using (MemoryStream output = new MemoryStream()) {
			gzip.CopyTo(output);
			return output.ToArray();
		}
	}
}
