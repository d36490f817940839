/*
 * Base for drive items backed by a tracked cache item. Each property returns the constructor
 * override when one was given, and otherwise reads the TrackedItem supplied by the subclass.
 * LastAccessTimeUtc and ChangeTimeUtc fall back further to LastWriteTimeUtc. FileAttributes
 * combines the same data with subclass flags and the upload sync point's write permission.
 * Equality compares every exposed value, while hashing uses only FileId, so equal items always
 * hash alike.
 */
using System;
using System.IO;
using System.Runtime.Versioning;
using Dordalor.Client.Cache;
using Dordalor.Client.Sync;

namespace Dordalor.Client.Drive
{
        public abstract class ReadableFileSystemItem : ReadableFileSystemItemBase, IEquatable<ReadableFileSystemItem?>
    {
        protected readonly string? nameOverride;

        private DateTime? creationTimeUtcOverride;

        private DateTime? lastAccessTimeUtcOverride;

        private DateTime? changeTimeUtcOverride;

        private FileAttributes? fileAttributesOverride;

        /// <summary>
        /// Sync point the item would be uploaded to; when it is set and not writable,
        /// FileAttributes adds ReadOnly.
        /// </summary>
        public SyncPoint? UploadSyncPoint { get; }

        /// <summary>
        /// OR-ed into every FileAttributes result, letting subclasses add flags such as Directory.
        /// </summary>
        protected abstract FileAttributes AdditionalFileAttributes { get; }

        public abstract TrackedItem TrackedItem { get; }

        protected ReadableFileSystemItem(SyncPoint? uploadSyncPoint, DateTime? creationTimeUtcOverride,
            DateTime? lastAccessTimeUtcOverride, DateTime? changeTimeUtcOverride, FileAttributes? fileAttributesOverride,
            string? nameOverride = null)
        {
            this.creationTimeUtcOverride = creationTimeUtcOverride;
            this.lastAccessTimeUtcOverride = lastAccessTimeUtcOverride;
            this.changeTimeUtcOverride = changeTimeUtcOverride;
            this.fileAttributesOverride = fileAttributesOverride;
            UploadSyncPoint = uploadSyncPoint;
            this.nameOverride = nameOverride;
        }

        public override string Name
        {
            get { return nameOverride ?? TrackedItem.SyncPath.OriginalName; }
        }

        public override string FullPath
        {
            get { return TrackedItem.SyncPath.CalculateOriginalPath(); }
        }

        public override long FileId
        {
            get { return TrackedItem.FileSystemFileId; }
        }

        public override DateTime CreationTimeUtc
        {
            get { return creationTimeUtcOverride ?? TrackedItem.CreationTimeUtc; }
        }

        public override DateTime LastAccessTimeUtc
        {
            get { return lastAccessTimeUtcOverride ?? TrackedItem.LastAccessTimeUtc ?? LastWriteTimeUtc; }
        }

        public override DateTime ChangeTimeUtc
        {
            get { return changeTimeUtcOverride ?? TrackedItem.ChangeTimeUtc ?? LastWriteTimeUtc; }
        }

        public override FileAttributes FileAttributes
        {
            get
            {
                // Example: with no override, tracked attributes 0, AdditionalFileAttributes
                // Directory and no upload sync point, the result is Directory. With all three
                // sources at 0 it becomes Normal instead. The null-conditional lets a null
                // TrackedItem fall through to 0.
                var result = fileAttributesOverride ?? TrackedItem?.Attributes.AsFileAttributes() ?? 0;
                result |= AdditionalFileAttributes;
                // The ReadOnly case returns before the zero check, so a read-only item never
                // reports Normal.
                if (UploadSyncPoint?.CanWrite == false)
                    return result | FileAttributes.ReadOnly;
                if (result == 0)
                    return FileAttributes.Normal;
                return result;
            }
        }

        public override long Length
        {
            get
            {
                var trackedFile = TrackedItem as TrackedFile;
                // Items that are not TrackedFile, such as folders, report 0; a file without a
                // local Length reports CloudLength.
                return trackedFile?.Length ?? trackedFile?.CloudLength ?? default;
            }
        }

        public override bool Equals(object obj)
        {
            return obj is ReadableFileSystemItem readableFileSystemItem && Equals(readableFileSystemItem);
        }

        public bool Equals(ReadableFileSystemItem? other)
        {
            if (other is null)
            {
                return false;
            }
            // Differing FileIds end the comparison before any other property is read. Otherwise
            // every property is compared, so two snapshots of the same file differ when any
            // timestamp, attribute, path, length or sync point differs.
            if (FileId != other.FileId)
            {
                return false;
            }
            var allEqual = ChangeTimeUtc == other.ChangeTimeUtc &&
                           CreationTimeUtc == other.CreationTimeUtc &&
                           FileAttributes == other.FileAttributes &&
                           FullPath == other.FullPath &&
                           LastAccessTimeUtc == other.LastAccessTimeUtc &&
                           LastWriteTimeUtc == other.LastWriteTimeUtc &&
                           Length == other.Length &&
                           Name == other.Name &&
                           TrackedItem.Id == other.TrackedItem.Id &&
                           UploadSyncPoint == other.UploadSyncPoint
                ;
            if (!allEqual)
            {
                GC.KeepAlive(this);
            }
            return allEqual;
        }

        public override int GetHashCode()
        {
            return FileId.GetHashCode();
        }
    }
}
