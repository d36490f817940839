using System;
using System.IO;
using System.Runtime.InteropServices;
using static Dordalor.Client.Drive.Interop.NtDll;

namespace Dordalor.Client
{
    /// <summary>
    /// Reads one FILE_DIRECTORY_INFORMATION record of a directory listing.
    /// </summary>
    public partial class DirectoryAdapter
    {
        /// <summary>
        /// Reads the record at offset in the listing buffer into fileInfo and fileName and returns
        /// its NextEntryOffset (0 for the last record).
        /// </summary>
        private static unsafe uint ProcessEntry(uint offset, out FILE_NETWORK_OPEN_INFORMATION fileInfo, out string fileName, ref EnumState state)
        {
            fixed (byte* bufferPtr = state.buffer)
            {
                var entry = (FILE_DIRECTORY_INFORMATION*)(bufferPtr + offset);
                var namePtr = (char*)((byte*)entry + Marshal.OffsetOf(typeof(FILE_DIRECTORY_INFORMATION), nameof(FILE_DIRECTORY_INFORMATION.fileName)).ToInt32());
                fileName = new string(namePtr, 0, Convert.ToInt32(entry->fileNameLength / sizeof(char)));
                fileInfo = new FILE_NETWORK_OPEN_INFORMATION
                {
                    creationTime = entry->creationTime,
                    lastAccessTime = entry->lastAccessTime,
                    lastWriteTime = entry->lastWriteTime,
                    changeTime = entry->changeTime,
                    allocationSize = unchecked((long)entry->allocationSize),
                    endOfFile = entry->endOfFile,
                    fileAttributes = entry->fileAttributes,
                };
                return entry->nextEntryOffset;
            }
        }
    }
}
