namespace Dordalor.Client.Drive.Interop
{
    public static class NTSTATUSEx
    {
        public static bool IsSuccess(this NTSTATUS status)
        {
            // Casting to int exposes the top bit; success covers both success and informational
            // codes, e.g. 0x40000000 counts as success.
            uint code = (uint)status;
            return (int)code >= 0;
        }

        /// <summary>
        /// Top two bits equal to 3 mark error severity, so warnings (0x80000000) are neither
        /// success nor error.
        /// </summary>
        public static bool IsError(this NTSTATUS status)
        {
            uint code = (uint)status;
            return (code >> 30) == 3;
        }
    }
}
