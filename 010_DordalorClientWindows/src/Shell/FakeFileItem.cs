/*
 * Gives the shell caller-chosen file attributes so it can build an item ID list for a path without
 * reading that file from disk. CreateSimplePidl makes a bind context in create mode and registers
 * this object in it as file system bind data. It then passes the context to SHParseDisplayName,
 * which takes the find data through GetFileData.
 */
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using Dordalor.Client.Windows.Interop;
using Dordalor.Client.Windows.Interop.Shell;

namespace Dordalor.Client.Windows.Shell
{
    // Internal class that's used to pass the WIN32_FIND_DATA to IExtractIcon::GetIconLocation
    // https://msdn.microsoft.com/en-us/library/windows/desktop/cc144175(v=vs.85).aspx

    internal sealed class FakeFileItem : IFileSystemBindData
    {
        /// <summary>
        /// Not readonly, because SetFileData replaces it.
        /// </summary>
        private Win32FindData findData;

        /// <summary>
        /// The key under which the bind context holds this object. The shell looks it up by this
        /// exact string.
        /// </summary>
        private const string STR_FILE_SYS_BIND_DATA = "File System Bind Data";
        private const int STGM_CREATE = 0x00001000;

        [DllImport("OLE32")]
        private static extern int CreateBindCtx(uint reserved, out IBindCtx pbc);

        [DllImport("SHELL32")]
        private static extern int SHParseDisplayName(
            [In, MarshalAs(UnmanagedType.LPWStr)] string pszName,
            [In, MarshalAs(UnmanagedType.Interface)] IBindCtx pbc,
            out PIDL ppidl,
            [In] uint sfgaoMask,
            out uint psfgao);

        public FakeFileItem(Win32FindData findData)
        {
            this.findData = findData;
        }


        // Create the mceessary structure for passing findData to the SHParseDisplayName function
        // https://msdn.microsoft.com/en-us/library/windows/desktop/cc749368(v=vs.85).aspx

        public PIDL CreateSimplePidl(string path)
        {
            if (path == null)
            {
                throw new System.ArgumentNullException("path");
            }

            IBindCtx bindContext = CreateBindCtxWithOptions();
            try
            {
                PIDL pidl;
                uint attributes;
                // An sfgao mask of 0 asks for no attributes. A failing HRESULT is thrown as an
                // exception, so a returned PIDL always comes from a successful parse. The caller
                // owns it; ShellLink disposes it with using.
                Marshal.ThrowExceptionForHR(SHParseDisplayName(path, bindContext, out pidl, 0, out attributes));
                return pidl;
            }
            finally
            {
                // The bind context is released on both success and failure.
                COMInterop.SafeReleaseComObject(bindContext);
            }
        }

        private IBindCtx CreateBindCtxWithOptions()
        {
            // STGM_CREATE flag is required
            // https://msdn.microsoft.com/en-us/library/windows/desktop/cc749368(v=vs.85).aspx
            System.Runtime.InteropServices.ComTypes.BIND_OPTS bindOptions = new System.Runtime.InteropServices.ComTypes.BIND_OPTS()
            {
                cbStruct = Marshal.SizeOf(typeof(System.Runtime.InteropServices.ComTypes.BIND_OPTS)),
                dwTickCountDeadline = 0,
                grfFlags = 0,
                grfMode = STGM_CREATE
            };

            IBindCtx ctx;
            Marshal.ThrowExceptionForHR(CreateBindCtx(0, out ctx));
            // The options and this object are attached only when a context came back. A null
            // context is returned unchanged.
            if (ctx != null)
            {
                ctx.SetBindOptions(ref bindOptions);
                ctx.RegisterObjectParam(STR_FILE_SYS_BIND_DATA, this);
            }
            return ctx;
        }

        public void GetFileData([MarshalAs(UnmanagedType.Struct)] out Win32FindData pfd)
        {
            pfd = findData;
        }

        public void SetFileData([In, MarshalAs(UnmanagedType.Struct)] Win32FindData pfd)
        {
            findData = pfd;
        }
    }
}
