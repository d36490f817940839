/*
 * Cdecl callback that commits the transaction for the given native context.
 */
using System;
using System.Runtime.InteropServices;

namespace Dordalor.Client.Windows.WebDrive
{
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate DordalorResult CommitTransactionDelegate(
        IntPtr context);
}
