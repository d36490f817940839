namespace Dordalor.Client.IO
{
    /// <summary>
    /// Conversions between byte counts and kilobytes or gigabytes, in powers of 1024 as the
    /// drive's cache sizes count them (1 GB = 1,073,741,824 bytes).
    /// </summary>
    public static class SizeUtil
    {
        private const long BYTES_IN_KILOBYTE = 1024L;
        private const long BYTES_IN_GIGABYTE = 1024L * 1024L * 1024L;

        public static long KilobytesToBytes(long kilobytes)
        {
            return kilobytes * BYTES_IN_KILOBYTE;
        }

        public static long GigabytesToBytes(long gigabytes)
        {
            return gigabytes * BYTES_IN_GIGABYTE;
        }

        public static double BytesToGigabytes(long bytes)
        {
            return (double)bytes / BYTES_IN_GIGABYTE;
        }
    }
}
