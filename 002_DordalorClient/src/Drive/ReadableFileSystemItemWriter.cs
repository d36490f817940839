/*
 * Packs directory entries, one per TryAddDirEntry call, into a caller-supplied byte buffer, using
 * the layout of the NT directory information class chosen at construction. Each entry is a fixed
 * header followed by the UTF-16 name and starts on an 8-byte boundary. It is linked from the
 * previous entry's nextEntryOffset, which is patched only when the next entry is added. Length
 * counts the bytes used and ends right after the last name, with no trailing padding. A per-class
 * delegate fills the header from the item, passing the shared open items to the size lookups.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Versioning;
using System.Text;
using Dordalor.Client.Drive.Interop;
using static Dordalor.Client.Drive.Interop.NtDll;

namespace Dordalor.Client.Drive
{
        public class ReadableFileSystemItemWriter<TReadableFileSystemItem> where TReadableFileSystemItem : IReadableFileSystemItem
    {
        /// <summary>
        /// Buffer supplied by the caller; all entries are written in place, and Length says how
        /// much of it is filled.
        /// </summary>
        private readonly byte[] dirBuffer;

        /// <summary>
        /// Header size of one entry: the offset of the fileName field, so the name bytes begin
        /// right after it.
        /// </summary>
        private readonly int sizeofDirEntry;

        private readonly unsafe WriteDirEntry_Delegate writeDirEntry;

        /// <summary>
        /// Start of the last entry written, null until the first one; its nextEntryOffset is filled
        /// in when the next entry is added.
        /// </summary>
        private int? previousEntryOffset;

        /// <summary>
        /// Padded size of the last entry written, that is, the distance from its start to the next
        /// aligned start.
        /// </summary>
        private int nextEntryOffset;

        public int Length { get; private set; }

        /// <summary>
        /// Picks the entry layout for the information class; each entry's name starts at the
        /// layout's fileName field.
        /// </summary>
        public unsafe ReadableFileSystemItemWriter(FILE_INFORMATION_CLASS fileInformationClass, byte[] dirBuffer)
        {
            this.dirBuffer = dirBuffer;
            // Only these four information classes are accepted; any other throws
            // ArgumentOutOfRangeException, so a constructed writer always has a header size and a
            // matching fill delegate.
            switch (fileInformationClass)
            {
                case FILE_INFORMATION_CLASS.FileDirectoryInformation:
                    sizeofDirEntry = (int)System.Runtime.InteropServices.Marshal.OffsetOf(typeof(FILE_DIRECTORY_INFORMATION), nameof(FILE_DIRECTORY_INFORMATION.fileName));
                    writeDirEntry = WriteDirEntry_FILE_DIRECTORY_INFORMATION;
                    break;
                case FILE_INFORMATION_CLASS.FileFullDirectoryInformation:
                    sizeofDirEntry = (int)System.Runtime.InteropServices.Marshal.OffsetOf(typeof(FILE_FULL_DIR_INFORMATION), nameof(FILE_FULL_DIR_INFORMATION.fileName));
                    writeDirEntry = WriteDirEntry_FILE_FULL_DIR_INFORMATION;
                    break;
                case FILE_INFORMATION_CLASS.FileIdFullDirectoryInformation:
                    sizeofDirEntry = (int)System.Runtime.InteropServices.Marshal.OffsetOf(typeof(FILE_ID_FULL_DIR_INFORMATION), nameof(FILE_ID_FULL_DIR_INFORMATION.fileName));
                    writeDirEntry = WriteDirEntry_FILE_ID_FULL_DIR_INFORMATION;
                    break;
                case FILE_INFORMATION_CLASS.FileNamesInformation:
                    sizeofDirEntry = (int)System.Runtime.InteropServices.Marshal.OffsetOf(typeof(FILE_NAMES_INFORMATION), nameof(FILE_NAMES_INFORMATION.fileName));
                    writeDirEntry = WriteDirEntry_FILE_NAMES_INFORMATION;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(fileInformationClass), fileInformationClass, null);
            }
        }

        public unsafe bool TryAddDirEntry(string filename, TReadableFileSystemItem readableFileSystemItem,
            IDictionary<long, SharedOpenItem<FileSystemOpenFileHandle>> sharedOpenItemsByFileId)
        {
            // Encoding.Unicode counts two bytes per UTF-16 code unit, which matches the raw char
            // copy below; a 5-character name takes 10 bytes.
            var fileNameLength = Encoding.Unicode.GetByteCount(filename);
            var dirEntryLength = sizeofDirEntry + fileNameLength;
            // Each entry starts on an 8-byte boundary after the end of the previous one.
            var entryStart = (Length + 7) & ~7;
            var freeSpace = dirBuffer.Length - entryStart;
            // Worked example with a header size of 64: the first entry, 'a.txt', starts at 0 and
            // sets Length to 74 and nextEntryOffset to 80. The next entry starts at (74 + 7) & ~7
            // = 80, and the first entry's nextEntryOffset becomes 80. When an entry does not fit,
            // nothing is written and false is returned, so the chain still ends at the last entry
            // that fit.
            if (dirEntryLength <= freeSpace)
            {
                // Pins the buffer so the raw pointers stay valid while the entry and the previous
                // link are written.
                fixed (byte* bytesPtr = dirBuffer)
                {
                    if (previousEntryOffset.HasValue)
                    {
                        var previousEntryPtr = (FileInformation*)(bytesPtr + previousEntryOffset.Value);
                        // The offset is relative to the previous entry's start; the entry length
                        // is padded up to a multiple of eight for alignment.
                        previousEntryPtr->nextEntryOffset = Convert.ToUInt32(nextEntryOffset);
                    }
                    // entryStart holds the aligned start of this entry, before Length is advanced.
                    previousEntryOffset = entryStart;
                    var currentEntryPtr = (FileInformation*)(bytesPtr + entryStart);
                    Length = entryStart + dirEntryLength;
                    fixed (char* namePtr = filename)
                    {
                        Buffer.MemoryCopy(namePtr, ((byte*)currentEntryPtr) + sizeofDirEntry, fileNameLength,
                            fileNameLength);
                    }
                    // The fill delegates set fileNameLength and the item fields but not
                    // nextEntryOffset, which is written only through the previous-entry link.
                    writeDirEntry.Invoke(currentEntryPtr, Convert.ToUInt32(fileNameLength), readableFileSystemItem,
                        sharedOpenItemsByFileId);
                    nextEntryOffset = (dirEntryLength + 7) & ~7;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Fills the base directory layout: name length, index, four FILETIME timestamps from the
        /// item's UTC times, attributes, and allocation size and end of file computed with the
        /// shared open items.
        /// </summary>
        private unsafe void WriteDirEntry_FILE_DIRECTORY_INFORMATION(FileInformation* currentEntryPtr,
            uint fileNameLength, TReadableFileSystemItem readableFileSystemItem,
            IDictionary<long, SharedOpenItem<FileSystemOpenFileHandle>> sharedOpenItemsByFileId)
        {
            var asFILE_DIRECTORY_INFORMATION = (FILE_DIRECTORY_INFORMATION*)currentEntryPtr;
            asFILE_DIRECTORY_INFORMATION->fileNameLength = fileNameLength;
            asFILE_DIRECTORY_INFORMATION->fileIndex = readableFileSystemItem.FileIndex();
            asFILE_DIRECTORY_INFORMATION->creationTime = new FILETIME(readableFileSystemItem.CreationTimeUtc);
            asFILE_DIRECTORY_INFORMATION->lastAccessTime = new FILETIME(readableFileSystemItem.LastAccessTimeUtc);
            asFILE_DIRECTORY_INFORMATION->lastWriteTime = new FILETIME(readableFileSystemItem.LastWriteTimeUtc);
            asFILE_DIRECTORY_INFORMATION->changeTime = new FILETIME(readableFileSystemItem.ChangeTimeUtc);
            // Convert.ToUInt64 is checked, so a negative allocation size throws OverflowException
            // instead of wrapping.
            asFILE_DIRECTORY_INFORMATION->allocationSize = Convert.ToUInt64(
                readableFileSystemItem.AllocationSize(sharedOpenItemsByFileId));
            asFILE_DIRECTORY_INFORMATION->fileAttributes = readableFileSystemItem.FileAttributes;
            asFILE_DIRECTORY_INFORMATION->endOfFile =
                readableFileSystemItem.LengthOrLengthFromOpenFile(sharedOpenItemsByFileId);
        }

        /// <summary>
        /// Same fields as the base layout, plus eaSize.
        /// </summary>
        private unsafe void WriteDirEntry_FILE_FULL_DIR_INFORMATION(FileInformation* currentEntryPtr,
            uint fileNameLength, TReadableFileSystemItem readableFileSystemItem,
            IDictionary<long, SharedOpenItem<FileSystemOpenFileHandle>> sharedOpenItemsByFileId)
        {
            var asFILE_DIRECTORY_INFORMATION = (FILE_FULL_DIR_INFORMATION*)currentEntryPtr;
            asFILE_DIRECTORY_INFORMATION->fileNameLength = fileNameLength;
            asFILE_DIRECTORY_INFORMATION->fileIndex = readableFileSystemItem.FileIndex();
            asFILE_DIRECTORY_INFORMATION->creationTime = new FILETIME(readableFileSystemItem.CreationTimeUtc);
            asFILE_DIRECTORY_INFORMATION->lastAccessTime = new FILETIME(readableFileSystemItem.LastAccessTimeUtc);
            asFILE_DIRECTORY_INFORMATION->lastWriteTime = new FILETIME(readableFileSystemItem.LastWriteTimeUtc);
            asFILE_DIRECTORY_INFORMATION->changeTime = new FILETIME(readableFileSystemItem.ChangeTimeUtc);
            asFILE_DIRECTORY_INFORMATION->allocationSize = Convert.ToUInt64(
                readableFileSystemItem.AllocationSize(sharedOpenItemsByFileId));
            asFILE_DIRECTORY_INFORMATION->fileAttributes = readableFileSystemItem.FileAttributes;
            asFILE_DIRECTORY_INFORMATION->endOfFile =
                readableFileSystemItem.LengthOrLengthFromOpenFile(sharedOpenItemsByFileId);
            asFILE_DIRECTORY_INFORMATION->eaSize = readableFileSystemItem.EaSize();
        }

        /// <summary>
        /// Full layout plus the item's FileId as fileId.
        /// </summary>
        private unsafe void WriteDirEntry_FILE_ID_FULL_DIR_INFORMATION(FileInformation* currentEntryPtr,
            uint fileNameLength, TReadableFileSystemItem readableFileSystemItem,
            IDictionary<long, SharedOpenItem<FileSystemOpenFileHandle>> sharedOpenItemsByFileId)
        {
            var asFILE_DIRECTORY_INFORMATION = (FILE_ID_FULL_DIR_INFORMATION*)currentEntryPtr;
            asFILE_DIRECTORY_INFORMATION->fileNameLength = fileNameLength;
            asFILE_DIRECTORY_INFORMATION->fileIndex = readableFileSystemItem.FileIndex();
            asFILE_DIRECTORY_INFORMATION->creationTime = new FILETIME(readableFileSystemItem.CreationTimeUtc);
            asFILE_DIRECTORY_INFORMATION->lastAccessTime = new FILETIME(readableFileSystemItem.LastAccessTimeUtc);
            asFILE_DIRECTORY_INFORMATION->lastWriteTime = new FILETIME(readableFileSystemItem.LastWriteTimeUtc);
            asFILE_DIRECTORY_INFORMATION->changeTime = new FILETIME(readableFileSystemItem.ChangeTimeUtc);
            asFILE_DIRECTORY_INFORMATION->allocationSize = Convert.ToUInt64(
                readableFileSystemItem.AllocationSize(sharedOpenItemsByFileId));
            asFILE_DIRECTORY_INFORMATION->fileAttributes = readableFileSystemItem.FileAttributes;
            asFILE_DIRECTORY_INFORMATION->endOfFile =
                readableFileSystemItem.LengthOrLengthFromOpenFile(sharedOpenItemsByFileId);
            asFILE_DIRECTORY_INFORMATION->eaSize = readableFileSystemItem.EaSize();
            asFILE_DIRECTORY_INFORMATION->fileId = readableFileSystemItem.FileId;
        }

        /// <summary>
        /// The names-only layout carries just the name length and file index besides the name
        /// itself.
        /// </summary>
        private unsafe void WriteDirEntry_FILE_NAMES_INFORMATION(FileInformation* currentEntryPtr, uint fileNameLength,
            TReadableFileSystemItem readableFileSystemItem,
            IDictionary<long, SharedOpenItem<FileSystemOpenFileHandle>> sharedOpenItemsByFileId)
        {
            var asFILE_DIRECTORY_INFORMATION = (FILE_NAMES_INFORMATION*)currentEntryPtr;
            asFILE_DIRECTORY_INFORMATION->fileNameLength = fileNameLength;
            asFILE_DIRECTORY_INFORMATION->fileIndex = readableFileSystemItem.FileIndex();
        }

        /// <summary>
        /// Common signature of the four fill methods; the constructor picks one per writer.
        /// </summary>
        private unsafe delegate void WriteDirEntry_Delegate(FileInformation* currentEntryPtr, uint fileNameLength,
            TReadableFileSystemItem readableFileSystemItem,
            IDictionary<long, SharedOpenItem<FileSystemOpenFileHandle>> sharedOpenItemsByFileId);
    }
}
