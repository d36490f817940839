/*
 * Sequential-layout record for a flush-buffers request, holding only the shared EventHeader that
 * FileObj and ProcessId read.
 */
using System.Runtime.InteropServices;
using Dordalor.Client.Drive.Interop;

namespace Dordalor.Client.Drive.Driver
{
    [StructLayout(LayoutKind.Sequential)]
    public struct FLUSH_BUFFERS_EVENT : IFileSystemRequestInfo
    {
        public EventHeader eventHeader;
        public FileObj FileObj => eventHeader.fileObj;
        public int ProcessId => eventHeader.pID.ToInt32();
    }
}
