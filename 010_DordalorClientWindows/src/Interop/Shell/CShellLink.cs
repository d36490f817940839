/*
 * Declares the shell link coclass, so new CShellLink() creates the shell's shortcut COM object by
 * CLSID, and hosts an OLE helper that builds an IStream over global memory.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Dordalor.Client.Windows.Interop.Shell
{
    [ComImport]
    [Guid("00021401-0000-0000-C000-000000000046")]
    [ClassInterface(ClassInterfaceType.None)]
    public class CShellLink
    {
        /// <summary>
        /// PreserveSig false turns a failing HRESULT into an exception; fDeleteOnRelease true frees
        /// the memory when the stream is released.
        /// </summary>
        [DllImport("OLE32", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = false, PreserveSig = false)]
        public static extern IStream CreateStreamOnHGlobal(IntPtr hGlobal, [MarshalAs(UnmanagedType.Bool)] bool fDeleteOnRelease);
    }
}
