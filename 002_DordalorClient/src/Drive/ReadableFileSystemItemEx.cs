using System.Collections.Generic;
using System.IO;

namespace Dordalor.Client.Drive
{
    public static class ReadableFileSystemItemEx
    {
        /// <summary>
        ///     "ReparseTag" applies only if the file is a reparse tag file, which we do not currently support.
        /// </summary>
        public static uint ReparseTag(this IReadableFileSystemItem readableFileSystemItem)
        {
            return 0;
        }

        /// <summary>
        ///     "EaSize" applies to extended attributes for files, which we do not currently support.
        /// </summary>
        public static uint EaSize(this IReadableFileSystemItem readableFileSystemItem)
        {
            return 0;
        }

        /// <summary>
        ///     "FileIndex" applies "only on FAT." We do not believe it applies to any other file system.
        /// </summary>
        public static uint FileIndex(this IReadableFileSystemItem readableFileSystemItem)
        {
            return 0;
        }

        /// <summary>
        ///     "NumberOfLinks" is always samples as "1" in the FastFat code, as long as the volume support hard links.
        ///     
        ///     This works because there are not other \\Volume objects linked to the same file object.
        /// </summary>
        public static uint NumberOfLinks(this IReadableFileSystemItem readableFileSystemItem)
        {
            return 1;
        }

        /// <summary>
        /// An empty short name means no 8.3 alias is reported.
        /// </summary>
        public static string ShortName(this IReadableFileSystemItem readableFileSystemItem)
        {
            return string.Empty;
        }

        /// <summary>
        /// Rounds the length up to the next whole 4 KB cluster, for example 5000 becomes 8192, 4096
        /// stays 4096, and 0 stays 0.
        /// </summary>
        public static long AllocationSize(this IReadableFileSystemItem readableFileSystemItem, IDictionary<long, SharedOpenItem<FileSystemOpenFileHandle>> sharedOpenItemsByFileId)
        {
            /// A fixed cluster size is assumed instead of querying the disk:
            int clusterSize = 4 * 1024;
            return
                (readableFileSystemItem.LengthOrLengthFromOpenFile(sharedOpenItemsByFileId) % clusterSize) == 0 ?
                readableFileSystemItem.LengthOrLengthFromOpenFile(sharedOpenItemsByFileId) :
                ((readableFileSystemItem.LengthOrLengthFromOpenFile(sharedOpenItemsByFileId) / clusterSize) + 1) * clusterSize;
        }

        /// <summary>
        /// Uses the length of an open stream with unsaved changes, so size queries match pending
        /// writes; otherwise the stored length.
        /// </summary>
        public static long LengthOrLengthFromOpenFile(this IReadableFileSystemItem readableFileSystemItem, IDictionary<long, SharedOpenItem<FileSystemOpenFileHandle>> sharedOpenItemsByFileId)
        {
            SharedOpenItem<FileSystemOpenFileHandle> sharedOpenItem;
            IOpenFile openFile;
            DriveStream driveStream;
            if (sharedOpenItemsByFileId.TryGetValue(readableFileSystemItem.FileId, out sharedOpenItem) &&
                (openFile = sharedOpenItem.OpenItem as IOpenFile) != null &&
                (driveStream = openFile.Stream) != null &&
                driveStream.HasChanges)
            {
                // Reads under the stream's lock so the length is not taken while a write is
                // changing it.
                lock (driveStream)
                {
                    return driveStream.Length;
                }
            }
            else
            {
                return readableFileSystemItem.Length;
            }
        }
    }
}
