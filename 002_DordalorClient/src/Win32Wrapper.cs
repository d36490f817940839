/*
 * Resolves the current user's Links known folder through shell32 and returns an empty string when
 * the lookup fails.
 */
namespace Dordalor.Client
{
    using System;
    using System.Runtime.InteropServices;

    internal class Win32Wrapper
    {
        #region Methods (2) 

        // Public Methods (1) 

        public static string GetLinksFolderPath()
        {
            IntPtr pszPath;
            string linksPath = string.Empty;
            // A zero return means success; the shell then allocates the path with the COM
            // allocator, so it is copied into a managed string and freed with FreeCoTaskMem.
            if (SHGetKnownFolderPath(WinVistaOrHigherKnownFolder.Links, 0, IntPtr.Zero, out pszPath) == 0)
            {
                linksPath = Marshal.PtrToStringUni(pszPath);
                Marshal.FreeCoTaskMem(pszPath);
            }

            return linksPath;
        }


        // Private Methods (1) 

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        private static extern int SHGetKnownFolderPath(
        [MarshalAs(UnmanagedType.LPStruct)] Guid rfid,
        uint dwFlags,
        IntPtr hToken,
        out IntPtr pszPath);

        #endregion Methods
    }
}
