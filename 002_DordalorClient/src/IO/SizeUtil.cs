namespace Dordalor.Client.IO
{
    /// <summary>
    /// Conversions between byte counts and the kilobyte and gigabyte figures that settings and
    /// policies are given in (1 KB = 1024 bytes, 1 GB = 1024^3 bytes). Bytes to gigabytes counts
    /// whole gigabytes only.
    /// </summary>
    public static partial class SizeUtil
    {
        private const long BYTES_PER_KILOBYTE = 1024L;
        private const long BYTES_PER_GIGABYTE = 1024L * 1024L * 1024L;

        public static long KilobytesToBytes(long kilobytes)
        {
            return kilobytes * BYTES_PER_KILOBYTE;
        }

        public static long GigabytesToBytes(long gigabytes)
        {
            return gigabytes * BYTES_PER_GIGABYTE;
        }

        public static long BytesToGigabytes(long bytes)
        {
            return bytes / BYTES_PER_GIGABYTE;
        }
    }
}
