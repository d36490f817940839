/*
 * Cdecl callback removing the item at path from the cache.
 */
using System;
using System.Runtime.InteropServices;

namespace Dordalor.Client.Windows.WebDrive
{
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate DordalorResult RemoveFromCache(
        IntPtr context,
        [MarshalAs(UnmanagedType.LPWStr)] string path);
}
