namespace Dordalor.Client {
    /// <summary>
    /// Decompress is expected to reverse Compress, so data written through one implementation must
    /// be read back through the same one.
    /// </summary>
    public interface IDataCompressor {
        /// <summary>
        /// Compresses passed byte array.
        /// </summary>
        /// <param name="raw">byte array to compress.</param>
        /// <returns>compressed bytes</returns>
        byte[] Compress(byte[] raw);

        /// <summary>
        /// Decompresses passed byte array.
        /// </summary>
        /// <param name="compressedData">byte array to decompress.</param>
        /// <returns>decompressed bytes</returns>
        byte[] Decompress(byte[] compressedData);
    }
}
