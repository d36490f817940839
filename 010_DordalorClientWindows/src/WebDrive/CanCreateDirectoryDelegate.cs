/*
 * Cdecl callback asking whether a directory may be created at path; the answer comes back through
 * the int out-parameter.
 */
using System;
using System.Runtime.InteropServices;

namespace Dordalor.Client.Windows.WebDrive
{
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    public delegate DordalorResult CanCreateDirectoryDelegate(
      IntPtr context,
      [MarshalAs(UnmanagedType.LPWStr)] string path,
      out int canCreate);
}
