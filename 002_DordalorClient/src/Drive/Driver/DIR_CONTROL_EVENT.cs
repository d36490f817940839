/*
 * Sequential-layout record for a directory-control request. Properties take no space in the
 * layout, so the field order is eventHeader, dataSize, offsetSecondString, then data.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Dordalor.Client.Drive.Interop;

namespace Dordalor.Client.Drive.Driver
{
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct DIR_CONTROL_EVENT : IFileSystemRequestInfo
    {
        public EventHeader eventHeader;

        public uint dataSize;

        public FileObj FileObj => eventHeader.fileObj;

        public int ProcessId => eventHeader.pID.ToInt32();

        public uint offsetSecondString;

        /// <summary>
        /// Byte offset where data begins, computed once with Marshal.OffsetOf.
        /// </summary>
        public static readonly int DATA_OFFSET = (int)Marshal.OffsetOf(typeof(DIR_CONTROL_EVENT), nameof(data));

        public fixed byte data[1];
    }
}
