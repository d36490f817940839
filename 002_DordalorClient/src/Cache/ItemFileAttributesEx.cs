/*
 * Converts between the item attribute type and System.IO.FileAttributes, applying a mask in one
 * direction only.
 */
using System.IO;

namespace Dordalor.Client.Cache
{
    public static class ItemFileAttributesEx
    {
        /// <summary>
        /// Union of the FileAttributes flags listed here; any bit of an ItemFileAttributes value
        /// outside it is cleared by AsFileAttributes.
        /// </summary>
        public const ulong FILE_ATTRIBUTES_MASK =
            (ulong)FileAttributes.ReadOnly
            | (ulong)FileAttributes.Hidden
            | (ulong)FileAttributes.System
            | (ulong)FileAttributes.Directory
            | (ulong)FileAttributes.Archive
            | (ulong)FileAttributes.Device
            | (ulong)FileAttributes.Normal
            | (ulong)FileAttributes.Temporary
            | (ulong)FileAttributes.SparseFile
            | (ulong)FileAttributes.ReparsePoint
            | (ulong)FileAttributes.Compressed
            | (ulong)FileAttributes.Offline
            | (ulong)FileAttributes.NotContentIndexed
            | (ulong)FileAttributes.Encrypted
            | (ulong)FileAttributes.IntegrityStream
            | (ulong)FileAttributes.NoScrubData;

        public static FileAttributes AsFileAttributes(this ItemFileAttributes attributes)
        {
            return (FileAttributes)((ulong)attributes & FILE_ATTRIBUTES_MASK);
        }

        public static ItemFileAttributes AsItemFileAttributes(this FileAttributes fileAttributes)
        {
            // No mask is applied in this direction, so every FileAttributes bit is carried over;
            // converting back with AsFileAttributes then drops any bit that is not in the mask.
            return (ItemFileAttributes) fileAttributes;
        }
    }
}
