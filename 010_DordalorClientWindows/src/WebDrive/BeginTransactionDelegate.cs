/*
 * Cdecl callback through which native code opens a transaction, passing a reason string for
 * diagnostics.
 */
using System;
using System.Runtime.InteropServices;

namespace Dordalor.Client.Windows.WebDrive
{
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate DordalorResult BeginTransactionDelegate(
        IntPtr context,
        string debuggingReason);
}
