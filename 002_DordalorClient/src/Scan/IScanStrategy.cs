using System.IO;
using Dordalor.Client.Cache;
using Dordalor.Client.IO;
using Dordalor.Client.Sync;

namespace Dordalor.Client.Scan
{
    /// <summary>
    /// Each CanAdd check comes in a pair: one reads the item through an adapter, the other takes a
    /// path with attributes already known. The verdict is returned, and reasons come back through
    /// out parameters. The reason enums are nullable, so read them together with the returned
    /// value.
    /// </summary>
    public interface IScanStrategy
    {
        /// <summary>
        /// Indicates if this file should be allowed to added in the file system.
        /// </summary>
        CanAddDirectory CanAddDirectory(SyncPoint syncPoint, IDirectoryAdapter directoryAdapter, out CantChangeDirReason? cantChangeDirReason, out string cantSyncWithCloudReason);
        /// <summary>
        /// Indicates if this file should be allowed to added in the file system.
        /// </summary>
        CanAddDirectory CanAddDirectory(SyncPoint syncPoint, SyncPath syncPath, FileAttributes fileAttributes, out CantChangeDirReason? cantChangeDirReason, out string cantSyncWithCloudReason);
        /// <summary>
        /// Indicates if this file should be allowed to added in the file system.
        /// </summary>
        CanAddFile CanAddFile(SyncPoint syncPoint, IFileAdapter fileAdapter, out CantChangeReason? cantChangeReason, out string cantSyncWithCloudReason);
        /// <summary>
        /// Indicates if this file should be allowed to added in the file system.
        /// </summary>
        CanAddFile CanAddFile(SyncPoint syncPoint, SyncPath syncPath, FileAttributes fileAttributes, out CantChangeReason? cantChangeReason, out string cantSyncWithCloudReason);
        /// <summary>
        /// Call to verify that this file is a synchronized file and should be submitted.
        /// </summary>
        bool CanSubmitFile(TrackedFile trackedFile);
    }
    /// <summary>
    /// True is the first member, with value 0. CanAddButCantUpload still allows adding, so test for
    /// the specific value rather than treating any non-True result as refusal.
    /// </summary>
    public enum CanAddFile
    {
        /// <summary>
        /// This file should be addded and submitted.
        /// </summary>
        True,
        /// <summary>
        /// This file could be added, but can't be submitted.
        /// </summary>
        CanAddButCantUpload,
        /// <summary>
        /// This file does not exist.
        /// </summary>
        DoesNotExist,
        /// <summary>
        /// This file is a reparse point.
        /// </summary>
        ReparsePoint,
        /// <summary>
        /// This file is a directory.
        /// </summary>
        Directory,
    }
    /// <summary>
    /// The first four members match CanAddFile in name and value (0 to 3). Adding members before
    /// ReparsePoint would break that match.
    /// </summary>
    public enum CanAddDirectory
    {
        /// <summary>
        /// This file should be addded and submitted.
        /// </summary>
        True,
        /// <summary>
        /// This file could be added, but can't be submitted.
        /// </summary>
        CanAddButCantUpload,
        /// <summary>
        /// This file does not exist.
        /// </summary>
        DoesNotExist,
        /// <summary>
        /// This file is a reparse point.
        /// </summary>
        ReparsePoint,
        /// <summary>
        /// This directory is a special path to be ignored.
        /// </summary>
        SpecialPath,
        /// <summary>
        /// This directory is a default syncpoint folder.
        /// </summary>
        DefaultSyncpointLocation,
        /// <summary>
        /// This directory is an embedded syncpoint folder.
        /// </summary>
        Embedded,
        /// <summary>
        /// This directory is a temp folder.
        /// </summary>
        TempFolder,
        /// <summary>
        /// This file is a system folder.
        /// </summary>
        SystemFolder,
        /// <summary>
        /// This is not a directory.
        /// </summary>
        IsNotDirectory,
        /// <summary>
        /// The parent of this directory is unknown.
        /// </summary>
        ParentUnknown,
    }
}
