/*
 * Sequential-layout record for a cleanup request; its only field is the shared EventHeader, which
 * the FileObj and ProcessId properties read through.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Dordalor.Client.Drive.Interop;

namespace Dordalor.Client.Drive.Driver
{
    [StructLayout(LayoutKind.Sequential)]
    public struct CLEANUP_EVENT : IFileSystemRequestInfo
    {
        public EventHeader eventHeader;

        public FileObj FileObj => eventHeader.fileObj;

        public int ProcessId => eventHeader.pID.ToInt32();
    }
}
