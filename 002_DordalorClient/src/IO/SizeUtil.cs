namespace Dordalor.Client.IO
{
    /// <summary>
    /// Conversions between size units (1 KB = 1024 bytes); bytes to gigabytes counts whole
    /// gigabytes only.
    /// </summary>
    public static class SizeUtil
    {
        private const long BYTES_PER_KILOBYTE = 1024L;
        private const long BYTES_PER_GIGABYTE = BYTES_PER_KILOBYTE * 1024L * 1024L;

        public static long KilobytesToBytes(int kilobytes)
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
