/*
 * Presents a tracked folder as a readable file system item. Most timestamp, attribute and name
 * overrides go to the base class, but this class keeps the last-write override and the shared
 * flag. The folder always reports the Directory and Offline attributes, and a shared folder also
 * reports ReadOnly.
 */
using System;
using System.IO;
using Dordalor.Client.Cache;
using Dordalor.Client.Sync;

namespace Dordalor.Client.Drive
{
    public class FolderReadableFileSystemItem : ReadableFileSystemItem
    {
        private readonly bool isShared;
        private readonly DateTime? lastWriteTimeUtcOverride;

        public FolderReadableFileSystemItem(
            SyncPoint uploadSyncPoint,
            TrackedFolder trackedFolder,
            bool isShared,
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
            this.isShared = isShared;
            this.lastWriteTimeUtcOverride = lastWriteTimeUtcOverride;
            TrackedFolder = trackedFolder;
        }

        public TrackedFolder TrackedFolder
        {
            get; private set;
        }

        /// <summary>
        /// Exposes the folder through the base class's general tracked-item property.
        /// </summary>
        public override TrackedItem TrackedItem
        {
            get
            {
                return TrackedFolder;
            }
        }

        public override DateTime LastWriteTimeUtc
        {
            get
            {
                // Falls back in order: the override, then the folder's last write time, then its
                // creation time. For example, with no override and no recorded last write time,
                // the creation time is reported.
                return lastWriteTimeUtcOverride ?? TrackedFolder.LastWriteTimeUtc ?? TrackedFolder.CreationTimeUtc;
            }
        }

        protected override FileAttributes AdditionalFileAttributes
        {
            get
            {
                // Shared folders add ReadOnly to the attributes, and unshared ones do not.
                if (!isShared)
                {
                    return FileAttributes.Directory | FileAttributes.Offline;
                }
                else
                {
                    return FileAttributes.ReadOnly | FileAttributes.Directory | FileAttributes.Offline;
                }
            }
        }
    }
}
