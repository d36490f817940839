/*
 * Cdecl callback starting a listing of directoryPath filtered by searchPattern; listToken
 * identifies that listing to the add-item and stop callbacks.
 */
using System;
using System.Runtime.InteropServices;

namespace Dordalor.Client.Windows.WebDrive
{
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate DordalorResult ListDirectoryDelegate(
        IntPtr context,
        [MarshalAs(UnmanagedType.LPWStr)] string directoryPath,
        [MarshalAs(UnmanagedType.LPWStr)] string searchPattern,
        ListToken listToken);
}
