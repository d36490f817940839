using System;
using System.IO;
using Dordalor.Client.Cache;
using Dordalor.Client.Sync;

namespace Dordalor.Client.Drive
{
    /// <summary>
    /// File entry for the drive, with timestamps, attributes and name taken from the tracked file
    /// unless an override is given.
    /// </summary>
    public class FileReadableFileSystemItem : ReadableFileSystemItem
    {
        private readonly bool hasImage;
        private readonly DateTime? lastWriteTimeUtcOverride;

        public FileReadableFileSystemItem(
            SyncPoint uploadSyncPoint,
            TrackedFile trackedFile,
            bool hasImage,
            DateTime? lastWriteTimeUtcOverride = null,
            DateTime? creationTimeUtcOverride = null,
            DateTime? lastAccessTimeUtcOverride = null,
            DateTime? changeTimeUtcOverride = null,
            FileAttributes? fileAttributesOverride = null,
            string nameOverride = null) :
            base(
                uploadSyncPoint,
                creationTimeUtcOverride,
                lastAccessTimeUtcOverride,
                changeTimeUtcOverride,
                fileAttributesOverride,
                nameOverride)
        {
            this.hasImage = hasImage;
            this.lastWriteTimeUtcOverride = lastWriteTimeUtcOverride;
            TrackedFile = trackedFile;
        }

        public TrackedFile TrackedFile
        {
            get; private set;
        }

        public override TrackedItem TrackedItem
        {
            get
            {
                return TrackedFile;
            }
        }

        /// <summary>
        /// An override wins, then the local last write time, then the cloud's, and the creation
        /// time when neither is known.
        /// </summary>
        public override DateTime LastWriteTimeUtc
        {
            get
            {
                return lastWriteTimeUtcOverride ?? TrackedFile.LastWriteTimeUtc ?? TrackedFile.CloudLastWriteTimeUtc ?? TrackedFile.CreationTimeUtc;
            }
        }

        /// <summary>
        /// Files live in the cloud, so they are reported Offline; a file the drive can make a
        /// thumbnail for is not, because Explorer asks no thumbnail of an offline file.
        /// </summary>
        protected override FileAttributes AdditionalFileAttributes
        {
            get
            {
                return hasImage ? 0 : FileAttributes.Offline;
            }
        }
    }
}
