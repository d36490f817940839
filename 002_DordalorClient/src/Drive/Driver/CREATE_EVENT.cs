/*
 * Sequential-layout record for a create request: the shared EventHeader, then the requested
 * access, status block, allocation size, attributes, sharing, disposition and options, followed by
 * dataSize and a trailing byte buffer.
 */
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Dordalor.Client.Drive.Interop;
using static Dordalor.Client.Drive.Interop.NtDll;

namespace Dordalor.Client.Drive.Driver
{
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct CREATE_EVENT : IFileSystemRequestInfo
    {
        /// <summary>
        /// Byte offset of data inside the struct, computed once with Marshal.OffsetOf so code can
        /// locate the bytes that start there.
        /// </summary>
        public static readonly int DATA_OFFSET = (int)Marshal.OffsetOf(typeof(CREATE_EVENT), nameof(data));

        public EventHeader eventHeader;
        public uint uiStructSize;
        public ACCESS_MASK desiredAccess;
        public IO_STATUS_BLOCK ioStatusBlock;
        public long allocationSize;
        public FileAttributes fileAttributes;
        public FileShare shareAccess;
        public CreateDisposition createDisposition;
        public CreateOptions createOptions;
        public uint dataSize;

        public FileObj FileObj => eventHeader.fileObj;

        public int ProcessId => eventHeader.pID.ToInt32();

        public fixed byte data[1];
    }
}
