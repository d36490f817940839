/*
 * A COM interface called through IUnknown vtable slots that stores and returns one Win32FindData
 * record. Its two methods must keep their declared order.
 */
using System;
using System.Runtime.InteropServices;

namespace Dordalor.Client.Drive.Interop.Shell
{
    [ComImport]
    [Guid("01E18D10-4D8B-11d2-855D-006008059367")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IFileSystemBindData
    {
        void SetFileData(
            [In][MarshalAs(UnmanagedType.Struct)] Win32FindData pfd);

        void GetFileData(
            [Out][MarshalAs(UnmanagedType.Struct)] out Win32FindData pdf);
    }
}
