/*
 * Reads and edits a shell link's extra data blocks, found by signature, and its
 * ShellLinkDataFlags. The blocks cross the interface as raw pointers.
 */
using System;
using System.Runtime.InteropServices;

namespace Dordalor.Client.Drive.Interop.Shell
{
    [ComImport]
    [Guid("45e2b4ae-b1c3-11d0-b92f-00a0c90312e1")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IShellLinkDataList
    {
        void AddDataBlock(IntPtr pDataBlock);

        void CopyDataBlock(uint dwSig,out IntPtr ppDataBlock);

        void RemoveDataBlock(uint dwSig);

        void GetFlags(out ShellLinkDataFlags pdwFlags);

        void SetFlags(ShellLinkDataFlags dwFlags);
    }
}
