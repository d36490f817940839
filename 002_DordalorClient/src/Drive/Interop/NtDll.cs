using System;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace Dordalor.Client.Drive.Interop
{
    /// <summary>
    /// Native NT structures and calls (ntifs.h, wdm.h, ntdll.dll) used by the drive and the file
    /// adapters. Layouts follow the Windows headers, so field order matters.
    /// </summary>
    public static class NtDll
    {
        private const string NTDLL = "ntdll.dll";

        public enum DEVICE_TYPE : uint
        {
            FILE_DEVICE_DISK = 0x00000007,
        }

        /// <summary>
        /// FILE_REMOTE_DEVICE marks the volume as remote in
        /// FILE_FS_DEVICE_INFORMATION.characteristics.
        /// </summary>
        [Flags]
        public enum FILE_TYPE : uint
        {
            FILE_REMOTE_DEVICE = 0x00000010,
        }

        /// <summary>
        /// These are the file system attribute bits of FILE_FS_ATTRIBUTE_INFORMATION. For example,
        /// 0x1 | 0x2 | 0x4 gives 0x7.
        /// </summary>
        [Flags]
        public enum FILE_FLAGS : uint
        {
            FILE_CASE_SENSITIVE_SEARCH = 0x00000001,
            FILE_CASE_PRESERVED_NAMES = 0x00000002,
            FILE_UNICODE_ON_DISK = 0x00000004,
            FILE_PERSISTENT_ACLS = 0x00000008,
            FILE_SUPPORTS_OBJECT_IDS = 0x00010000,
        }

        /// <summary>
        /// The values are the native class numbers passed to the kernel. Gaps such as 23..33 and 36
        /// belong to classes not listed here, so never renumber.
        /// </summary>
        public enum FILE_INFORMATION_CLASS : uint
        {
            FileDirectoryInformation = 1,
            FileFullDirectoryInformation = 2,
            FileBothDirectoryInformation = 3,
            FileBasicInformation = 4,
            FileStandardInformation = 5,
            FileInternalInformation = 6,
            FileEaInformation = 7,
            FileAccessInformation = 8,
            FileNameInformation = 9,
            FileRenameInformation = 10,
            FileLinkInformation = 11,
            FileNamesInformation = 12,
            FileDispositionInformation = 13,
            FilePositionInformation = 14,
            FileFullEaInformation = 15,
            FileModeInformation = 16,
            FileAlignmentInformation = 17,
            FileAllInformation = 18,
            FileAllocationInformation = 19,
            FileEndOfFileInformation = 20,
            FileAlternateNameInformation = 21,
            FileStreamInformation = 22,
            FileNetworkOpenInformation = 34,
            FileAttributeTagInformation = 35,
            FileIdBothDirectoryInformation = 37,
            FileIdFullDirectoryInformation = 38,
        }

        public enum FS_INFORMATION_CLASS : uint
        {
            FileFsVolumeInformation = 1,
            FileFsLabelInformation = 2,
            FileFsSizeInformation = 3,
            FileFsDeviceInformation = 4,
            FileFsAttributeInformation = 5,
            FileFsControlInformation = 6,
            FileFsFullSizeInformation = 7,
            FileFsObjectIdInformation = 8,
        }

        /// <summary>
        /// One WCHAR standing for the start of a variable-length name that follows a structure.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct WCHAR_ARRAY
        {
            /// <summary>
            /// The size covers only the first character. The name runs on past the structure for
            /// the byte count in the preceding length field, so 5 characters give a length of 10.
            /// Read it through a pointer to this field.
            /// </summary>
            public char FixedElementField;
        }

        /// <summary>
        /// information is pointer-sized, making the block 8 bytes on x86 and 16 on x64. It holds
        /// the number of bytes written on success.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct IO_STATUS_BLOCK
        {
            public NTSTATUS status;
            public UIntPtr information;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct FILE_BASIC_INFORMATION
        {
            public FILETIME creationTime;
            public FILETIME lastAccessTime;
            public FILETIME lastWriteTime;
            public FILETIME changeTime;
            public FileAttributes fileAttributes;
        }

        /// <summary>
        /// BOOLEAN is one byte, hence U1. A default bool would marshal as 4 bytes and shift every
        /// later field.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct FILE_STANDARD_INFORMATION
        {
            public long allocationSize;
            public long endOfFile;
            public uint numberOfLinks;
            [MarshalAs(UnmanagedType.U1)]
            public bool deletePending;
            [MarshalAs(UnmanagedType.U1)]
            public bool directory;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct FILE_INTERNAL_INFORMATION
        {
            public long fileId;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct FILE_EA_INFORMATION
        {
            public uint eaSize;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct FILE_ACCESS_INFORMATION
        {
            public ACCESS_MASK accessFlags;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct FILE_POSITION_INFORMATION
        {
            public long currentByteOffset;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct FILE_MODE_INFORMATION
        {
            public uint mode;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct FILE_ALIGNMENT_INFORMATION
        {
            public uint alignmentRequirement;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct FILE_NAME_INFORMATION
        {
            public uint fileNameLength;
            public WCHAR_ARRAY filename;
        }

        /// <summary>
        /// The nested structures follow header order. The name part is last because its characters
        /// run past the end, so size the buffer for the structure plus the name.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct FILE_ALL_INFORMATION
        {
            public FILE_BASIC_INFORMATION basicInformation;
            public FILE_STANDARD_INFORMATION standardInformation;
            public FILE_INTERNAL_INFORMATION internalInformation;
            public FILE_EA_INFORMATION eaInformation;
            public FILE_ACCESS_INFORMATION accessInformation;
            public FILE_POSITION_INFORMATION positionInformation;
            public FILE_MODE_INFORMATION modeInformation;
            public FILE_ALIGNMENT_INFORMATION alignmentInformation;
            public FILE_NAME_INFORMATION nameInformation;
        }

        /// <summary>
        /// reparseTag has meaning only when fileAttributes includes ReparsePoint.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct FILE_ATTRIBUTE_TAG_INFORMATION
        {
            public FileAttributes fileAttributes;
            public uint reparseTag;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct FILE_NETWORK_OPEN_INFORMATION
        {
            public FILETIME creationTime;
            public FILETIME lastAccessTime;
            public FILETIME lastWriteTime;
            public FILETIME changeTime;
            public long allocationSize;
            public long endOfFile;
            public FileAttributes fileAttributes;
        }

        /// <summary>
        /// The head shared by every directory-listing entry: the offset of the next entry and the
        /// file index.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct FileInformation
        {
            public uint nextEntryOffset;
            public uint fileIndex;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct FILE_DIRECTORY_INFORMATION
        {
            public uint nextEntryOffset;
            public uint fileIndex;
            public FILETIME creationTime;
            public FILETIME lastAccessTime;
            public FILETIME lastWriteTime;
            public FILETIME changeTime;
            public long endOfFile;
            public ulong allocationSize;
            public FileAttributes fileAttributes;
            public uint fileNameLength;
            public WCHAR_ARRAY fileName;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct FILE_FULL_DIR_INFORMATION
        {
            public uint nextEntryOffset;
            public uint fileIndex;
            public FILETIME creationTime;
            public FILETIME lastAccessTime;
            public FILETIME lastWriteTime;
            public FILETIME changeTime;
            public long endOfFile;
            public ulong allocationSize;
            public FileAttributes fileAttributes;
            public uint fileNameLength;
            public uint eaSize;
            public WCHAR_ARRAY fileName;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct FILE_ID_FULL_DIR_INFORMATION
        {
            public uint nextEntryOffset;
            public uint fileIndex;
            public FILETIME creationTime;
            public FILETIME lastAccessTime;
            public FILETIME lastWriteTime;
            public FILETIME changeTime;
            public long endOfFile;
            public ulong allocationSize;
            public FileAttributes fileAttributes;
            public uint fileNameLength;
            public uint eaSize;
            public long fileId;
            public WCHAR_ARRAY fileName;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct FILE_NAMES_INFORMATION
        {
            public uint nextEntryOffset;
            public uint fileIndex;
            public uint fileNameLength;
            public WCHAR_ARRAY fileName;
        }

        /// <summary>
        /// volumeLabelLength is in bytes, and the label starts at byte 18, right after the one-byte
        /// supportsObjects.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct FILE_FS_VOLUME_INFORMATION
        {
            public FILETIME volumeCreationTime;
            public uint volumeSerialNumber;
            public uint volumeLabelLength;
            [MarshalAs(UnmanagedType.U1)]
            public bool supportsObjects;
            public WCHAR_ARRAY volumeLabel;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct FILE_FS_DEVICE_INFORMATION
        {
            public DEVICE_TYPE deviceType;
            public FILE_TYPE characteristics;
        }

        /// <summary>
        /// Bytes equal units × sectorsPerAllocationUnit × bytesPerSector, so 1000 × 8 × 512 gives
        /// 4,096,000.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct FILE_FS_SIZE_INFORMATION
        {
            public long totalAllocationUnits;
            public long availableAllocationUnits;
            public uint sectorsPerAllocationUnit;
            public uint bytesPerSector;
        }

        /// <summary>
        /// Caller-available units respect the caller's quota, while actual-available units do not.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct FILE_FS_FULL_SIZE_INFORMATION
        {
            public long totalAllocationUnits;
            public long callerAvailableAllocationUnits;
            public long actualAvailableAllocationUnits;
            public uint sectorsPerAllocationUnit;
            public uint bytesPerSector;
        }

        /// <summary>
        /// fileSystemNameLength is in bytes. The name starts at byte 12.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct FILE_FS_ATTRIBUTE_INFORMATION
        {
            public FILE_FLAGS fileSystemAttributes;
            public int maximumComponentNameLength;
            public uint fileSystemNameLength;
            public WCHAR_ARRAY fileSystemName;
        }

        /// <summary>
        /// A 16-byte object id plus 48 bytes of extended info, 64 in all. The fixed buffers make
        /// the structure unsafe.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public unsafe struct FILE_FS_OBJECTID_INFORMATION
        {
            public fixed byte objectId[16];
            public fixed byte extendedInfo[48];
        }

        /// <summary>
        /// The ntdll.dll entry points, named without their Nt prefix.
        /// </summary>
        public static class Nt
        {
            /// <summary>
            /// The status comes back directly, not through the last error. length is the buffer
            /// size in bytes, and the buffer must stay pinned until the call completes. restartScan
            /// starts again from the first entry. A fileName filter counts only on the first call
            /// of a scan. NoMoreFiles ends the listing, and BufferOverflow means an entry did not
            /// fully fit.
            /// </summary>
            [DllImport(NTDLL, EntryPoint = "NtQueryDirectoryFile")]
            public static extern unsafe NTSTATUS QueryDirectoryFile(
                SafeFileHandle fileHandle,
                SafeFileHandle eventHandle,
                IntPtr apcRoutine,
                IntPtr apcContext,
                out IO_STATUS_BLOCK ioStatusBlock,
                void* fileInformation,
                uint length,
                FILE_INFORMATION_CLASS fileInformationClass,
                [MarshalAs(UnmanagedType.U1)] bool returnSingleEntry,
                void* fileName,
                [MarshalAs(UnmanagedType.U1)] bool restartScan);
        }
    }
}
