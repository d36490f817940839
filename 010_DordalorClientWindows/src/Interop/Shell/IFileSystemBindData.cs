/*
 * Declares the shell's file-system bind-data COM interface, which carries a Win32FindData record
 * so a path can be described without reading it from disk.
 */
using System;
using System.Runtime.InteropServices;

namespace Dordalor.Client.Windows.Interop.Shell
{
    [ComImport]
    [Guid("01E18D10-4D8B-11d2-855D-006008059367")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IFileSystemBindData
    {
        void SetFileData([In][MarshalAs(UnmanagedType.Struct)] Win32FindData pfd);
        void GetFileData([MarshalAs(UnmanagedType.Struct)] out Win32FindData pdf);
    }
}
