/*
 * Drive item describing a sync point link; it reads name, path and id from the link's SyncPath and
 * FileSystemFileId. Every timestamp reports the link's creation time, the attributes are always
 * ReadOnly, and the length is the size of its ShortcutBytes. Equality compares all of these plus
 * the link itself, while the hash uses only FileId, which equal items share.
 */
using System;
using System.IO;
using System.Runtime.Versioning;
using Dordalor.Client.Sync;

namespace Dordalor.Client.Drive
{
        public class SyncPointLinkReadableFileSystemItem : ReadableFileSystemItemBase, IEquatable<SyncPointLinkReadableFileSystemItem?>
    {
        private readonly ServiceLocator serviceLocator;

        public SyncPointLinkReadableFileSystemItem(ServiceLocator serviceLocator, SyncPointLink syncPointLink)
        {
            SyncPointLink = syncPointLink;
            this.serviceLocator = serviceLocator;
        }

        public override string Name
        {
            get { return SyncPointLink.SyncPath.OriginalName; }
        }

        public override string FullPath
        {
            get { return SyncPointLink.SyncPath.CalculateOriginalPath(); }
        }

        public override long FileId
        {
            get { return SyncPointLink.FileSystemFileId; }
        }

        public override DateTime CreationTimeUtc
        {
            get { return SyncPointLink.CreationTimeUtc; }
        }

        /// <summary>
        /// Access, write and change times all reuse CreationTimeUtc, so the item looks unchanged
        /// since creation.
        /// </summary>
        public override DateTime LastAccessTimeUtc
        {
            get { return SyncPointLink.CreationTimeUtc; }
        }

        public override DateTime LastWriteTimeUtc
        {
            get { return SyncPointLink.CreationTimeUtc; }
        }

        public override DateTime ChangeTimeUtc
        {
            get { return SyncPointLink.CreationTimeUtc; }
        }

        public override FileAttributes FileAttributes
        {
            get { return FileAttributes.ReadOnly; }
        }

        public override long Length
        {
            // The length is read from the ShortcutBytes array on each access, so it follows the
            // link's current bytes.
            get { return SyncPointLink.ShortcutBytes.Length; }
        }

        public SyncPointLink SyncPointLink { get; }

        public override bool Equals(object obj)
        {
            return obj is SyncPointLinkReadableFileSystemItem readableFileSystemItem && Equals(readableFileSystemItem);
        }

        public bool Equals(SyncPointLinkReadableFileSystemItem? other)
        {
            if (other is null)
            {
                return false;
            }
            if (FileId != other.FileId)
            {
                return false;
            }
            // Unlike ReadableFileSystemItem, no tracked item or upload sync point enters the
            // comparison; the link itself is compared with ==.
            var allEqual = ChangeTimeUtc == other.ChangeTimeUtc &&
                           CreationTimeUtc == other.CreationTimeUtc &&
                           FileAttributes == other.FileAttributes &&
                           FullPath == other.FullPath &&
                           LastAccessTimeUtc == other.LastAccessTimeUtc &&
                           LastWriteTimeUtc == other.LastWriteTimeUtc &&
                           Length == other.Length &&
                           Name == other.Name &&
                           SyncPointLink == other.SyncPointLink;
            return allEqual;
        }

        /// <summary>
        /// Hashing only FileId keeps GetHashCode consistent with Equals, which returns false
        /// whenever FileIds differ.
        /// </summary>
        public override int GetHashCode()
        {
            return FileId.GetHashCode();
        }
    }
}
