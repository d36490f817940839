using System.IO;
using System.Runtime.InteropServices;

namespace Dordalor.Client.Drive.Interop
{
    /// <summary>
    /// WIN32_FIND_DATAW (minwinbase.h), handed to the shell as a by-value structure.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct Win32FindData
    {
        public FileAttributes dwFileAttributes;
        public System.Runtime.InteropServices.ComTypes.FILETIME ftCreationTime;
        public System.Runtime.InteropServices.ComTypes.FILETIME ftLastAccessTime;
        public System.Runtime.InteropServices.ComTypes.FILETIME ftLastWriteTime;
        /// <summary>
        /// The size is nFileSizeHigh shifted left 32 bits, joined with nFileSizeLow. High 1 and low
        /// 0 give 4,294,967,296 bytes.
        /// </summary>
        public uint nFileSizeHigh;
        public uint nFileSizeLow;
        public uint dwReserved0;
        public uint dwReserved1;

        /// <summary>
        /// ByValTStr keeps at most 259 characters plus the terminator and truncates anything
        /// longer. The 14 below holds a short name of up to 13 characters.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string cFileName;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 14)]
        public string cAlternateFileName;
    }
}
