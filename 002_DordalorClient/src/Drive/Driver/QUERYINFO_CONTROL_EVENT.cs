/*
 * Sequential-layout record for a query-information request: the shared EventHeader, a dataSize
 * field and a trailing byte buffer.
 */
using System.Diagnostics.CodeAnalysis;
using Dordalor.Client.Drive.Interop;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Dordalor.Client.Drive.Driver
{
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct QUERYINFO_CONTROL_EVENT : IFileSystemRequestInfo
    {
        /// <summary>
        /// Byte offset of data in the struct, computed once with Marshal.OffsetOf.
        /// </summary>
        public static readonly int DATA_OFFSET = (int)Marshal.OffsetOf(typeof(QUERYINFO_CONTROL_EVENT), nameof(data));

        public EventHeader eventHeader;
        public uint dataSize;
        public FileObj FileObj => eventHeader.fileObj;

        public int ProcessId => eventHeader.pID.ToInt32();

        public fixed byte data[1];
    }
}
