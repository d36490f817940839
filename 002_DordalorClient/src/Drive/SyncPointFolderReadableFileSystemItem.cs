/*
 * Folder item used for sync point folders. It passes no overrides to the base and always adds
 * ReadOnly, Directory and Offline to its attributes, the same set as SYNCPOINT_FILE_ATTRIBUTES;
 * the caller's isShared flag is passed through unchanged.
 */
using System.IO;
using System.Runtime.Versioning;
using Dordalor.Client.Cache;
using Dordalor.Client.Sync;

namespace Dordalor.Client.Drive
{
        public class SyncPointFolderReadableFileSystemItem : FolderReadableFileSystemItem
    {
        public const FileAttributes SYNCPOINT_FILE_ATTRIBUTES =
            FileAttributes.ReadOnly | FileAttributes.Directory | FileAttributes.Offline;

        public SyncPointFolderReadableFileSystemItem(SyncPoint uploadSyncPoint, TrackedFolder trackedFolder,
            bool isShared, string? nameOverride = null)
            : base(uploadSyncPoint, trackedFolder, isShared, null, null, null, null, null, nameOverride)
        {
        }

        protected override FileAttributes AdditionalFileAttributes => FileAttributes.ReadOnly |
                                                                      FileAttributes.Directory | FileAttributes.Offline;
    }
}
