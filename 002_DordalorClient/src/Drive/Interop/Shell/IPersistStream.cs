using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Dordalor.Client.Drive.Interop.Shell
{
    /// <summary>
    /// COM IPersistStream (objidl.h), with IPersist's GetClassID first; the methods stand in vtable
    /// order.
    /// </summary>
    [ComImport]
    [Guid("00000109-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPersistStream
    {
        void GetClassID(out Guid pClassID);

        [PreserveSig]
        int IsDirty();

        void Load(IStream pStm);

        void Save(IStream pStm, [MarshalAs(UnmanagedType.Bool)] bool fClearDirty);

        void GetSizeMax(out long pcbSize);
    }
}
