/*
 * Cdecl callback returning the quota limit and the free space as unsigned 64-bit out values.
 */
using System;
using System.Runtime.InteropServices;

namespace Dordalor.Client.Windows.WebDrive
{
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate DordalorResult GetQuotaDelegate(
        IntPtr context,
        out ulong quotaLimit,
        out ulong quotaFree);
}
