/*
 * Declares the shell-link extra-data COM interface, which adds, copies and removes signed data
 * blocks in a shortcut and reads or changes its flags.
 */
using System;
using System.Runtime.InteropServices;

namespace Dordalor.Client.Windows.Interop.Shell
{
    [ComImport]
    [Guid("45e2b4ae-b1c3-11d0-b92f-00a0c90312e1")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IShellLinkDataList
    {
        void AddDataBlock(IntPtr pDataBlock);
        /// <summary>
        /// The block returned here is allocated by the shell, and the caller frees it with
        /// LocalFree.
        /// </summary>
        void CopyDataBlock(uint dwSig, out IntPtr ppDataBlock);
        void RemoveDataBlock(uint dwSig);
        void GetFlags(out ShellLinkDataFlags pdwFlags);
        void SetFlags(ShellLinkDataFlags dwFlags);
    }
}
