/*
 * Header that starts each request record here, holding the file object and a pointer-sized process
 * id; ProcessId narrows that id with IntPtr.ToInt32.
 */
using System;
using System.Runtime.InteropServices;
using Dordalor.Client.Drive.Interop;

namespace Dordalor.Client.Drive.Driver
{
    [StructLayout(LayoutKind.Sequential)]
    public struct EventHeader : IFileSystemRequestInfo
    {
        public FileObj fileObj;
        public readonly IntPtr pID;
        public FileObj FileObj => fileObj;

        public int ProcessId => pID.ToInt32();
    }
}
