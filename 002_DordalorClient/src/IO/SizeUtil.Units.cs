namespace Dordalor.Client.IO
{
    /// <summary>
    /// Sizes as the user interface shows them: a byte count scaled to the largest unit (1024 per
    /// step) that keeps the figure at or above one, rounded to two decimals.
    /// </summary>
    public static partial class SizeUtil
    {
        public enum SizeUnit
        {
            Byte,
            KB,
            MB,
        }

        private static readonly string[] STORAGE_UNITS = { "B", "KB", "MB", "GB", "TB" };

        /// <summary>
        /// Scales the byte count to bytes, KB or MB, never above MB.
        /// </summary>
        public static double RoundOffUntilMBEnum(double bytes, out SizeUnit unit)
        {
            int step = Scale(ref bytes, (int)SizeUnit.MB);
            unit = (SizeUnit)step;
            return System.Math.Round(bytes, 2);
        }

        public static string SizeUnitToString(SizeUnit unit)
        {
            return STORAGE_UNITS[(int)unit];
        }

        /// <summary>
        /// Scales the byte count to the largest unit up to TB; the unit's name comes out.
        /// </summary>
        public static double AdjustToStorageFormat(double bytes, out string unit)
        {
            int step = Scale(ref bytes, STORAGE_UNITS.Length - 1);
            unit = STORAGE_UNITS[step];
            return bytes;
        }

        private static int Scale(ref double value, int maxStep)
        {
            int step = 0;
            while (value >= BYTES_PER_KILOBYTE && step < maxStep)
            {
                value /= BYTES_PER_KILOBYTE;
                step++;
            }
            return step;
        }
    }
}
