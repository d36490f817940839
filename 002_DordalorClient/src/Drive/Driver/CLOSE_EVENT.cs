/*
 * Sequential-layout record for a close request; it carries only the shared EventHeader, and
 * FileObj and ProcessId read through to it.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Dordalor.Client.Drive.Interop;

namespace Dordalor.Client.Drive.Driver
{
    [StructLayout(LayoutKind.Sequential)]
    public struct CLOSE_EVENT : IFileSystemRequestInfo
    {
        public EventHeader eventHeader;

        public FileObj FileObj => eventHeader.fileObj;

        public int ProcessId => eventHeader.pID.ToInt32();
    }
}
