namespace Dordalor.Client.Drive.Interop
{
    public static class NTSTATUSEx
    {
        public static bool IsSuccess(this NTSTATUS status)
        {
            // Casting to int exposes the top bit; success covers both success and informational
            // codes, e.g. 0x40000000 counts as success.
            uint num = (uint)status;
            return (int)num >= 0;
        }

        /// <summary>
        /// Top two bits equal to 3 mark error severity, so warnings (0x80000000) are neither
        /// success nor error.
        /// </summary>
        public static bool IsError(this NTSTATUS status)
        {
            uint num = (uint)status;
            return (num >> 30) == 3;
        }
    }
}
