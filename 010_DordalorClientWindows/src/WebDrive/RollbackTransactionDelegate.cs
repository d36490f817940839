/*
 * Cdecl callback rolling back the transaction, given a reason as a UTF-16 string.
 */
using System;
using System.Runtime.InteropServices;

namespace Dordalor.Client.Windows.WebDrive
{
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate DordalorResult RollbackTransactionDelegate(
        IntPtr context,
        [MarshalAs(UnmanagedType.LPWStr)] string reason);
}
