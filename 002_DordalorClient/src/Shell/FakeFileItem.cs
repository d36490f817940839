/*
 * Builds shell item ID lists (PIDLs) from path strings by parsing them with a bind context that
 * carries this object as file system bind data. Because the shell then reads the item's find data
 * through GetFileData, the path can be parsed without the shell looking the item up on disk. The
 * caller supplies that data through the constructor or SetFileData.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using Dordalor.Client.Drive.Interop;
using Dordalor.Client.Drive.Interop.Shell;
using static Dordalor.Client.Drive.Interop.COMInterop;

namespace Dordalor.Client.Shell
{
    // This file item class allows folder-level information embedded in the BindCtx to reach the ShellFolder
    // or ShellLink.
    internal sealed class FakeFileItem : IFileSystemBindData
    {
        [DllImport("OLE32", CharSet = CharSet.Unicode)]
        private static extern int CreateBindCtx(uint reserved, out IBindCtx pbc);

        [DllImport("SHELL32", CharSet = CharSet.Unicode)]
        private static extern int SHParseDisplayName([In, MarshalAs(UnmanagedType.LPWStr)] string pszName, [In, MarshalAs(UnmanagedType.Interface)] IBindCtx pbc, out PIDL ppidl, [In] uint sfgaoMask, out uint psfgao);

        private Win32FindData findData;

        public FakeFileItem(Win32FindData findData)
        {
            this.findData = findData;
        }

        /// <summary>
        /// A failed parse HRESULT is thrown as an exception; the bind context is released in every
        /// case, while the returned PIDL belongs to the caller.
        /// </summary>
        public PIDL CreateSimplePidl(string path)
        {
            if (path == null)
                throw new ArgumentNullException(nameof(path));
            IBindCtx bindCtx = this.CreateBindCtxWithOptions();
            try
            {
                PIDL pidl;
                Marshal.ThrowExceptionForHR(SHParseDisplayName(path, bindCtx, out pidl, 0U, out var _));
                return pidl;
            }
            finally
            {
                SafeReleaseComObject(bindCtx);
            }
        }

        private IBindCtx CreateBindCtxWithOptions()
        {
            // STGM_CREATE in the bind mode tells the shell the item may not exist yet, which lets
            // a path with no file behind it be parsed.
            const int STGM_CREATE = 0x00001000;

            System.Runtime.InteropServices.ComTypes.BIND_OPTS bindOpts = new System.Runtime.InteropServices.ComTypes.BIND_OPTS
            {
                cbStruct = Marshal.SizeOf(typeof(System.Runtime.InteropServices.ComTypes.BIND_OPTS)),
                dwTickCountDeadline = 0,
                grfFlags = 0,
                grfMode = STGM_CREATE
            };

            Marshal.ThrowExceptionForHR(CreateBindCtx(0, out IBindCtx bindCtx));
            // If no bind context comes back, null is returned and the parse then runs without the
            // bind data.
            if (bindCtx != null)
            {
                bindCtx.SetBindOptions(ref bindOpts);
                // Registering this object under the shell's file system bind data key is what
                // routes the shell's find-data requests to GetFileData.
                bindCtx.RegisterObjectParam(STR_FILE_SYS_BIND_DATA, this);
            }
            return bindCtx;
        }

        // IFileSystemBindData implementation
        public void GetFileData([MarshalAs(UnmanagedType.Struct)] out Win32FindData pfd)
        {
            pfd = this.findData;
        }

        // IFileSystemBindData implementation
        public void SetFileData([In, MarshalAs(UnmanagedType.Struct)] Win32FindData pfd)
        {
            this.findData = pfd;
        }

        private const string STR_FILE_SYS_BIND_DATA = "File System Bind Data";
    }
}
