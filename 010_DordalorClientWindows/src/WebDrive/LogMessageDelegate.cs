/*
 * Cdecl callback through which native code sends a log message at a given level as a UTF-16
 * string.
 */
using System;
using System.Runtime.InteropServices;

namespace Dordalor.Client.Windows.WebDrive
{
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate DordalorResult LogMessageDelegate(
        IntPtr context,
        WebDriveLogLevel level,
        [MarshalAs(UnmanagedType.LPWStr)] string message);
}
