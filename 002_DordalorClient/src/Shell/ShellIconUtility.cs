/*
 * Win32 interop for shell icons: imports SHGetFileInfo and DestroyIcon, mirrors the native
 * file-info struct, and holds related constants.
 */
using System.Runtime.InteropServices;

namespace Dordalor.Client.Shell
{
    public static class ShellIconUtility
    {
        public const uint FILE_ATTRIBUTE_NORMAL = 0x80;
        public const uint SHGFI_DISPLAYNAME = 0x200;
        public const int DEFEAULT_WINDOWS_FOLDER_ICON_INDEX = 4;
        public const int FILE_PATH_FLAG = 4096;
        /// <summary>
        /// These are the fixed buffer sizes for the struct's two inline strings, 260 and 80
        /// characters.
        /// </summary>
        private const int MAX_WINDOWS_PATH = 260;
        private const int MAX_TYPE = 80;

        // import
        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        public static extern System.IntPtr SHGetFileInfo(
            string pszPath,
            uint dwFileAttributes,
            ref ShFileInfo psfi,
            uint cbfileInfo,
            uint uFlags);

        // User DLL Import 
        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool DestroyIcon(System.IntPtr hIcon);

        /// <summary>
        /// Field order and sizes must match the native struct, and CharSet matches the import so
        /// strings marshal at the same width.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct ShFileInfo
        {
            /// <summary>
            /// A non-zero icon handle stored here should be released with DestroyIcon.
            /// </summary>
            public System.IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_WINDOWS_PATH)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_TYPE)]
            public string szTypeName;
        }
    }
}
