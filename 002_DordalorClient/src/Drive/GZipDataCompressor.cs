using System.IO;
using System.IO.Compression;

namespace Dordalor.Client.Drive
{
    /// <summary>
    /// The compressor of the drive's thumbnail cache files (CacheUtils writes them through
    /// DriveLocator.DataCompressor): gzip, so Decompress reverses Compress.
    /// </summary>
    public class GZipDataCompressor : IDataCompressor
    {
        public byte[] Compress(byte[] raw)
        {
            using (var output = new MemoryStream())
            {
                using (var gzip = new GZipStream(output, CompressionMode.Compress))
                {
                    gzip.Write(raw, 0, raw.Length);
                }
                return output.ToArray();
            }
        }

        public byte[] Decompress(byte[] compressedData)
        {
            using (var input = new GZipStream(new MemoryStream(compressedData), CompressionMode.Decompress))
            using (var output = new MemoryStream())
            {
                input.CopyTo(output);
                return output.ToArray();
            }
        }
    }
}
