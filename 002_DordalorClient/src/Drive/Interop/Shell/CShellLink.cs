/*
 * Binds a COM class to its GUID, so `new CShellLink()` creates the COM object. It also imports
 * CreateStreamOnHGlobal, whose failing HRESULT becomes an exception.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Dordalor.Client.Drive.Interop.Shell
{
    [ComImport]
    [Guid("00021401-0000-0000-C000-000000000046")]
    [ClassInterface(ClassInterfaceType.None)]
    public class CShellLink
    {
        [DllImport("OLE32", ExactSpelling = true, PreserveSig = false)]
        public static extern IStream CreateStreamOnHGlobal(IntPtr hGlobal, bool fDeleteOnRelease);
    }
}
