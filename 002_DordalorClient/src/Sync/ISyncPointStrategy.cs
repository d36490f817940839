/*
 * Declares the rules and actions for sync points on the local file system. It checks whether a
 * path can hold a new sync point or mapping, and whether a sync point can be unmapped, deleted,
 * renamed or migrated. It also creates, maps, unmaps and deletes sync points and adjusts folder
 * permissions. Checks return statuses or result types, with conflicting sync points and exclusions
 * passed back through out parameters.
 */
using System;
using System.Collections.Generic;
using System.Security;
using log4net;
using Dordalor.Client.Cache;
using Dordalor.Client.Events;
using Dordalor.Client.Exclude;
using Dordalor.Client.Rest;

namespace Dordalor.Client.Sync
{
    public interface ISyncPointStrategy
    {
        CanMapAtPathStatus CanCreateSyncPointAtPath(
            SyncPath syncPath,
            out SyncPoint conflictingSyncPoint);

        /// <summary>
        /// Same as the overload above, but it also returns the Exclusion involved.
        /// </summary>
        CanMapAtPathStatus CanCreateSyncPointAtPath(
            SyncPath syncPath,
            out SyncPoint conflictingSyncPoint,
            out Exclusion exclusion);

        /// <summary>
        /// Unlike the path checks above, this one passes back every conflicting sync point as a
        /// sequence.
        /// </summary>
        CanMapAtPathStatus CanMapSyncPoint(
            SyncPoint syncPoint,
            SyncPath syncPath,
            out IEnumerable<SyncPoint> conflictingSyncPoints);

        CanMapAtPathStatus DriveCheckToMapSyncPoint(
            SyncPath syncPath);

        SyncPoint CreateSyncPoint(
            SyncPath syncPath,
            bool suppressNotifications = false,
            IEnumerable<Participant> participants = null);

        SyncPoint MapSyncPoint(
            SyncPoint syncPoint,
            SyncPath syncPath);

        /// <summary>
        /// Whether the local folder goes too must always be stated; CanDeleteLocalFolder is the
        /// matching check.
        /// </summary>
        void DeleteSyncPoint(
            SyncPoint syncPoint,
            bool alsoDeleteLocalFolder);

        bool HasWritePermissionAtPath(SyncPath syncPath);

        CanUnmap CanUnmapSyncPoint(SyncPoint syncPoint);

        SyncPoint UnmapSyncPoint(SyncPoint syncPoint);

        /// <summary>
        /// Both permission calls report their outcome as a bool, and notifications are on unless
        /// suppressed.
        /// </summary>
        bool RestrictFolderPermissions(SyncPath syncPath, bool suppressNotifications = false);

        bool FixFolderOwnerOnlyPermissions(SyncPath syncPath, bool suppressNotifications = false);

        void EnforceSyncPointRules(int regionalOrchestrationLayerId);

        SyncPath SuggestSyncPath(SyncPoint syncPoint, SyncPath parentSyncPath, string userSelectedName = "");

        /// <summary>
        /// Takes the names already in use, read-only and keyed by display name.
        /// </summary>
        string CreateDisplayName(SyncPoint syncPoint, IReadOnlyDictionary<string, SyncPoint> knownSyncPointsByDisplayName);

        CanModifySyncPointResult CanCreateSyncDriveSyncPoint(SyncPath syncPath);

        CanModifySyncPointResult CanRenameSyncDriveSyncPoint(SyncPath oldSyncPath, SyncPath newSyncPath, out SyncPoint syncPoint);

        CanDeleteLocalFolderResult CanDeleteLocalFolder(SyncPoint syncPoint);

        bool CanDeleteSyncPoint(SyncPoint syncPoint);

        bool TryGetSyncPointByShortcutOrFolderPath(SyncPath shortcutOrFolderSyncPath, out SyncPoint syncPoint);

        bool IsSyncPointMappingAllowed(SyncPoint syncPoint);

        /// <summary>
        /// The storage endpoint id is optional and defaults to null.
        /// </summary>
        bool IsSyncPointUploading(SyncPointId syncPointId, Guid? storageEndPointId = null);

        SyncPointMigrationStatus CanMigrateSyncPoint(SyncPoint syncPoint);
    }
}
