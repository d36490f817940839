using System;

namespace Dordalor.Client.Drive.Interop
{
    /// <summary>
    /// The stack-location flags of a directory query (SL_RESTART_SCAN, SL_RETURN_SINGLE_ENTRY,
    /// SL_INDEX_SPECIFIED).
    /// </summary>
    [Flags]
    public enum DirectoryControlFlags : uint
    {
        RESTART_SCAN = 0x01,
        RETURN_SINGLE_ENTRY = 0x02,
        INDEX_SPECIFIED = 0x04,
    }
}
