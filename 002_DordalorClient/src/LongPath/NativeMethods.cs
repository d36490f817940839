using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;

namespace Dordalor.Client.LongPath
{
    /// <summary>
    /// Wrapper class around the P/Invoke methods used for long path support. This contains simple declarations only;
    /// any "helper" methods are lowest on the list.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// Shared library name for most of the imports in this class.
        /// </summary>
        private const string KERNEL = "KERNEL32";

        /// <summary>
        /// Controls the thread-level error-handling mode for the calling thread.
        /// MSDN section:
        /// https://msdn.microsoft.com/en-us/library/windows/desktop/ms680621%28v=vs.85%29.aspx#suppressing_system_error_dialog_boxes
        /// Win7 and newer version of the function:
        /// https://msdn.microsoft.com/en-us/library/windows/desktop/dd319267(v=vs.85).aspx
        /// </summary>
        [DllImport(KERNEL, EntryPoint = "SetThreadErrorMode", SetLastError = true)]
        private static extern bool SetErrorMode_Win7AndNewer(ErrorMode newMode, out ErrorMode oldMode);
        
        /// <summary>
        /// Obtains information about a file or folder properties. This is equal to GetFileAttributes(name),
        /// but with more sophisticated handling of errors raised by non-existent files, destinations, etc.
        /// MSDN page: http://msdn.microsoft.com/en-us/library/windows/desktop/aa364946(v=vs.85).aspx
        /// </summary>
        [DllImport(KERNEL, SetLastError = true, CharSet = CharSet.Unicode)]
        internal static extern bool GetFileAttributesExW(string name, FileExInfoLevel fileInfoLevel, out Win32FileAttributeData lpFileInformation);

        /// <summary>
        /// Unicode CreateFile, with access rights and return value as enums.
        /// This shortens the method declaration statement a bit.
        /// </summary>
        [DllImport(KERNEL, SetLastError = true, CharSet = CharSet.Unicode)]
        internal static extern SafeFileHandle CreateFile(
            string lpFileName,
            FileHandleAccess dwDesiredAccess,
            FileShare dwShareMode,
            IntPtr lpSecurityAttributes,
            FileMode dwCreationDisposition,
            FileOptions dwFlagsAndAttributes,
            IntPtr hTemplateFile);

        /// <summary>
        /// Obtains a File.Delete equivalent which may delete read-only or hidden files.
        /// MSDN: http://msdn.microsoft.com/en-us/library/windows/desktop/aa363915(v=vs.85).aspx
        /// </summary>
        [DllImport("KERNEL32", SetLastError = true, CharSet = CharSet.Unicode)]
        internal static extern bool DeleteFileW(string lpFileName);

        /// <summary>
        /// The Unicode API of native MoveFileW, which has better handling of long paths
        /// MSDN: http://msdn.microsoft.com/en-us/library/windows/desktop/aa365239(v=vs.85).aspx
        /// </summary>
        [DllImport("KERNEL32", SetLastError = true, CharSet = CharSet.Unicode)]
        internal static extern bool MoveFileW(string lpExistingFileName, string lpNewFileName);

        /// <summary>
        /// Sets the creation, last access and last write times of a file.
        /// </summary>
        [DllImport(KERNEL, SetLastError = true, CharSet = CharSet.Unicode)]
        internal static extern bool SetFileTime(SafeFileHandle hFile, ref FileTime lpCreationTime, ref FileTime lpLastAccessTime, ref FileTime lpLastWriteTime);

        /// <summary>
        /// Gets the creation, last access and last write times of a file.
        /// </summary>
        [DllImport(KERNEL, SetLastError = true, CharSet = CharSet.Unicode)]
        internal static extern bool GetFileTime(SafeFileHandle hFile, out FileTime lpCreationTime, out FileTime lpLastAccessTime, out FileTime lpLastWriteTime);

        /// <summary>
        /// This is what most Windows (Explorer) applications use to start enumerating files in a folder.
        /// MSDN: http://msdn.microsoft.com/en-us/library/windows/desktop/aa364418(v=vs.85).aspx
        /// </summary>
        [DllImport(KERNEL, SetLastError = true, CharSet = CharSet.Unicode)]
        internal static extern SafeFindHandle FindFirstFileW(string lpFileName, [In, Out] Win32FindData lpFindFileData);

        /// <summary>
        /// Closes a file search handle.
        /// </summary>
        [DllImport(KERNEL, SetLastError = false)]
        internal static extern bool FindClose(IntPtr handle);

        /// <summary>
        /// Sets the FileAttributes of a file, accepting paths beyond the .NET length limit.
        /// MSDN: http://msdn.microsoft.com/en-us/library/windows/desktop/aa365535(v=vs.85).aspx
        /// </summary>
        [DllImport(KERNEL, SetLastError = true, CharSet = CharSet.Unicode)]
        internal static extern bool SetFileAttributesW(string lpFileName, FileAttributes fileAttributes);

        /// <summary>
        /// Retrieves the full path of a file without the .NET path length limit.
        /// This returns the length of the string copied to the buffer.
        /// MSDN: http://msdn.microsoft.com/en-us/library/windows/desktop/aa364963(v=vs.85).aspx
        /// </summary>
        [DllImport(KERNEL, SetLastError = true, CharSet = CharSet.Unicode)]
        internal static extern uint GetFullPathNameW(string lpFileName, uint nBufferLength, StringBuilder lpBuffer, StringBuilder lpFilePart);

        /// <summary>
        /// Only Read and Write map one to one. Every other value, including ReadWrite and undefined
        /// casts, maps to ReadWrite.
        /// </summary>
        public static FileHandleAccess ToFileHandleAccess(this FileAccess fileAccess)
        {
            switch (fileAccess)
            {
                case FileAccess.Read:
                    return FileHandleAccess.Read;
                case FileAccess.Write:
                    return FileHandleAccess.Write;
                default:
                    return FileHandleAccess.ReadWrite;
            }
        }

        /// <summary>
        /// This wrapper simulates the native Error Mode Enum logic returning the old enum instead of a bool.
        /// </summary>
        internal static ErrorMode SetErrorMode(ErrorMode newMode)
        {
            ErrorMode oldMode;
            // SetThreadErrorMode affects only the calling thread, so restoring the returned mode
            // must happen on that same thread.
            SetErrorMode_Win7AndNewer(newMode, out oldMode);
            return oldMode;
        }

        /// <summary>
        /// Layout of the native FILETIME structure.
        /// </summary>
        internal struct FileTime
        {
            /// <summary>
            /// The low half must come before the high half to match the native layout, because this
            /// struct is marshalled by field order.
            /// </summary>
            private uint timeLow;
            private uint timeHigh;

            internal FileTime(DateTime dateTime)
            {
                // FILETIME is a 64-bit count split into two unsigned 32-bit halves. The casts are
                // unchecked: (uint)fileTime keeps the low 32 bits and the shift supplies the high
                // 32. For example, 0x0000000100000002 gives timeLow = 2 and timeHigh = 1.
                // ToFileTimeUtc throws ArgumentOutOfRangeException for dates before the FILETIME
                // epoch.
                long fileTime = dateTime.ToFileTimeUtc();
                timeLow = (uint)fileTime;
                timeHigh = (uint)(fileTime >> 32);
            }

            public DateTime ToDateTime()
            {
                // timeLow is unsigned, so it widens to long without sign extension. With timeHigh
                // = 1 and timeLow = 2 the total is 4294967298. FromFileTimeUtc throws for values
                // beyond DateTime.MaxValue.
                return DateTime.FromFileTimeUtc(((long)timeHigh << 32) + timeLow);
            }
        }

        /// <summary>
        /// Reusing .NET's structure layout.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal class Win32FindData
        {
            /// <summary>
            /// The marshaller copies these fields sequentially, so their order and sizes must match
            /// the native find-data structure exactly.
            /// </summary>
            public FileAttributes dwFileAttributes;
            public FileTime ftCreationTime;
            public FileTime ftLastAccessTime;
            public FileTime ftLastWriteTime;
            public int nFileSizeHigh;
            public int nFileSizeLow;
            public int dwReserved0;
            public int dwReserved1;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32767)]
            internal string cFileName;

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 14)]
            internal string cAlternateFileName;
        }

        /// <summary>
        /// Reusing .NET's structure layout.
        /// </summary>
        internal struct Win32FileAttributeData
        {
            /// <summary>
            /// The field order must match the native attribute-data block that GetFileAttributesExW
            /// fills at FileExInfoLevel.Standard.
            /// </summary>
            private FileAttributes fileAttributes;
            private FileTime creationTime;
            private FileTime lastAccessTime;
            private FileTime lastWriteTime;
            private int fileSizeHigh;
            private int fileSizeLow;

            /// <summary>
            /// Copy view from a returned result.
            /// </summary>
            /// <param name="findData">Our Win32FindData find data.</param>
            internal void CopyFrom(Win32FindData findData)
            {
                // Copy all the attributes except the file name.
                fileAttributes = findData.dwFileAttributes;
                creationTime = findData.ftCreationTime;
                lastAccessTime = findData.ftLastAccessTime;
                lastWriteTime = findData.ftLastWriteTime;
                fileSizeHigh = findData.nFileSizeHigh;
                fileSizeLow = findData.nFileSizeLow;
            }

            public FileAttributes FileAttributes
            {
                get { return fileAttributes; }
            }

            public DateTime CreationTime
            {
                get { return creationTime.ToDateTime(); }
            }

            public DateTime LastAccessTime
            {
                get { return lastAccessTime.ToDateTime(); }
            }

            public DateTime LastWriteTime
            {
                get { return lastWriteTime.ToDateTime(); }
            }

            public long FileSize
            {
                // The halves are stored as int. Masking the low half stops a value of 2^31 or more
                // from sign-extending over the high half. For example, high = 1 and low = -1
                // (0xFFFFFFFF) gives 4294967296 | 4294967295 = 8589934591. Without the mask the
                // result would be -1.
                get { return (long)fileSizeHigh << 32 | (fileSizeLow & 0xFFFFFFFFL); }
            }
        }

        /// <summary>
        /// Additional safety structure creating an extra layer of protection against handle being disposed,
        /// being left open when it should have been closed, etc.
        /// </summary>
        internal sealed class SafeFindHandle : SafeHandleZeroOrMinusOneIsInvalid
        {
            /// <summary>
            /// The marshaller needs a parameterless constructor to create the handle on return.
            /// Passing true makes this object own the handle and close it on release.
            /// </summary>
            internal SafeFindHandle()
                : base(true)
            {
            }

            /// <summary>
            /// SafeHandle calls this at most once, and only for a valid handle. The base class
            /// treats 0 and -1 as invalid, so a failed FindFirstFileW result is never passed to
            /// FindClose.
            /// </summary>
            protected override bool ReleaseHandle() => FindClose(handle);
        }

        /// <summary>
        /// Error mode flags that control which system error dialogs are shown, as specified in MSDN.
        /// </summary>
        internal enum ErrorMode : int
        {
            /// <summary>
            /// The values are bit flags and may be OR'ed together.
            /// </summary>
            Default = 0x0,
            FailCriticalErrors = 0x1,
            NoGpFaultErrorBox = 0x2,
            NoAlignmentFaultExcept = 0x4,
            NoOpenFileErrorBox = 0x8000,
        }

        /// <summary>
        /// File info detail level structure MSDN:
        /// http://msdn.microsoft.com/en-us/library/windows/desktop/ms724994(v=vs.85).aspx
        /// </summary>
        internal enum FileExInfoLevel : int
        {
            /// <summary>
            /// Standard is 0 and is the level whose output matches Win32FileAttributeData.
            /// </summary>
            Standard,
            Max,
        }

        /// <summary>
        /// Access rights requested when opening a file handle. Full breakdown:
        /// http://msdn.microsoft.com/en-us/library/windows/desktop/aa363858(v=vs.85).aspx
        /// </summary>
        internal enum FileHandleAccess : uint
        {
            Read = 0x80000000,
            Write = 0x40000000,
            /// <summary>
            /// Combines both access bits in a single request.
            /// </summary>
            ReadWrite = Read | Write,
        }
    }
}
