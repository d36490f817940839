/*
 * Sequential-layout record for a write request, with length, 64-bit byte offset and dataSize
 * fields placed after the shared EventHeader and before a trailing byte buffer.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Dordalor.Client.Drive.Interop;

namespace Dordalor.Client.Drive.Driver
{
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct WRITEFILE_CONTROL_EVENT : IFileSystemRequestInfo
    {
        /// <summary>
        /// Byte offset of data, computed once with Marshal.OffsetOf.
        /// </summary>
        public static readonly int DATA_OFFSET = (int)Marshal.OffsetOf(typeof(WRITEFILE_CONTROL_EVENT), nameof(data));

        public EventHeader eventHeader;
        public uint length;
        public long byteOffset;
        public uint dataSize;

        public FileObj FileObj => eventHeader.fileObj;

        public int ProcessId => eventHeader.pID.ToInt32();

        public fixed byte data[1];
    }
}
