/*
 * Sequential-layout record for a read request: the shared EventHeader, a length, a 64-bit byte
 * offset, a dataSize field and a trailing byte buffer. No DATA_OFFSET is defined for this record.
 */
using System.Diagnostics.CodeAnalysis;
using Dordalor.Client.Drive.Interop;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Dordalor.Client.Drive.Driver
{
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct READFILE_CONTROL_EVENT : IFileSystemRequestInfo
    {
        public EventHeader eventHeader;
        public uint length;
        public long byteOffset;
        public int dataSize;

        public FileObj FileObj => eventHeader.fileObj;

        public int ProcessId => eventHeader.pID.ToInt32();

        public fixed byte data[1];
    }
}
