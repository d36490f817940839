/*
 * Open directory for a sync point folder, where a rename on the drive renames the sync point
 * itself rather than moving files. The public Rename builds the destination path and then runs the
 * synchronous work on the thread pool. That work refreshes the folder, finds its sync point by id,
 * asks the sync point strategy whether the rename is allowed, and stores the renamed sync point. A
 * set of paths shared between instances limits the offline alert to one per sync point every five
 * seconds.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Versioning;
using System.Threading.Tasks;
using log4net;
using Retlang.Fibers;
using Dordalor.Client.Cache;
using Dordalor.Client.Sync;

namespace Dordalor.Client.Drive
{
        public class SyncPointOpenDirectory : OpenDirectory
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(SyncPointOpenDirectory));

        /// <summary>
        /// How long a sync point stays in recentlyCantRenameSyncPoints after an offline refusal;
        /// further refusals during this time raise no alert.
        /// </summary>
        private static readonly TimeSpan RECENTLY_CANT_RENAME_SYNCPOINT_INVALIDATE_DELAY = TimeSpan.FromSeconds(5);

        /// <summary>
        /// Supplied by the creator and locked on itself, because the delayed removal runs on a
        /// separate fiber.
        /// </summary>
        private readonly HashSet<SyncPath> recentlyCantRenameSyncPoints;

        public SyncPointOpenDirectory(IFileSystemDriverStructAdapter fileSystemDriverStructAdapter,
            ServiceLocator serviceLocator, TrackedFolder trackedFolder,
            HashSet<SyncPath> recentlyCantRenameSyncPoints)
            : base(fileSystemDriverStructAdapter, serviceLocator, trackedFolder)
        {
            this.recentlyCantRenameSyncPoints = recentlyCantRenameSyncPoints;
        }

        protected override ReadableFileSystemItem ConstructReadableFileSystemItem(SyncPoint? uploadSyncPoint)
        {
            // The shared flag comes from the sync point returned by GetImmediateSyncPointForPath;
            // when none is found, the folder counts as not shared.
            SyncPoint? immediateSyncPoint = serviceLocator.Sync.SyncPointSet.GetImmediateSyncPointForPath(trackedFolder.SyncPath);
            var trackedFolderAsReadableFileSystemItem =
                new SyncPointFolderReadableFileSystemItem(uploadSyncPoint, trackedFolder, immediateSyncPoint?.Shared ?? false);
            return trackedFolderAsReadableFileSystemItem;
        }

        public override async Task<SetAttributesResult> Rename(string newPathOnDrive, uint flags, bool replaceIfExists)
        {
            var destinationSyncPath = GenerateDestinationSyncPath(newPathOnDrive);
            return await Task.Run(() => { return Rename(destinationSyncPath, flags, replaceIfExists); });
        }

        /// <summary>
        /// Outcomes: a failed refresh gives AccessViolation, an unknown sync point id gives
        /// InvalidParameter, and a refused rename gives AccessDenied.
        /// </summary>
        private SetAttributesResult Rename(SyncPath destinationSyncPath, uint flags, bool replaceIfExists)
        {
            if (!TryRefresh())
                return SetAttributesResult.AccessViolation;
            if (serviceLocator.Sync.SyncPointSet.TryGetById(TrackedItem.SyncPointId, out SyncPoint? syncPoint))
            {
                if (Rename(syncPoint.SyncPath, destinationSyncPath))
                {
                    return SetAttributesResult.Success;
                }
                return SetAttributesResult.AccessDenied;
            }
            return SetAttributesResult.InvalidParameter;
        }

        protected override SetAttributesResult Rename(ISyncDataCacheModifier syncDataCacheModifier,
            SyncPath destinationSyncPath,
            uint flags, bool replaceIfExists)
        {
            // Directory renames go through the sync point path above, so this file-rename hook
            // throws if it is ever reached.
            throw new NotImplementedException("not used on directories");
        }

        private bool Rename(SyncPath oldSyncPath, SyncPath newSyncPath)
        {
            CanModifySyncPointResult canModifySyncPointResult =
                serviceLocator.Sync.SyncPointStrategy.CanRenameSyncDriveSyncPoint(oldSyncPath, newSyncPath,
                    out SyncPoint? foundSyncPoint);
            if (canModifySyncPointResult == CanModifySyncPointResult.ReadOnly)
            {
                return false;
            }
            if (canModifySyncPointResult == CanModifySyncPointResult.Offline)
            {
                lock (recentlyCantRenameSyncPoints)
                {
                    // Add returns false while the path is still in the set, so repeated offline
                    // refusals within the delay skip the alert. For example, attempts at 0 s and 3
                    // s raise one alert, and one at 6 s raises another.
                    if (recentlyCantRenameSyncPoints.Add(oldSyncPath))
                    {
                        serviceLocator.Events.AlertMessage.Publish(new AlertMessage(
                            AlertType.DriveCantRenameSyncPointDueToOffline,
                            new[] { oldSyncPath.OriginalName }));
                        // Each refusal that raises an alert gets its own fiber, which is disposed
                        // in finally after the delayed removal runs, even if the removal throws.
                        var fiber = serviceLocator.Threading.CreateNewFiber(this);
                        fiber.Schedule(() =>
                        {
                            try
                            {
                                lock (recentlyCantRenameSyncPoints)
                                {
                                    recentlyCantRenameSyncPoints.Remove(oldSyncPath);
                                }
                            }
                            finally
                            {
                                fiber.Dispose();
                            }
                        }, RECENTLY_CANT_RENAME_SYNCPOINT_INVALIDATE_DELAY);
                    }
                }
                return false;
            }
            if (canModifySyncPointResult == CanModifySyncPointResult.NotFound)
            {
                return false;
            }
            if (canModifySyncPointResult == CanModifySyncPointResult.True)
            {
                log.Info($"renaming sync point {foundSyncPoint!.SyncPath} to {newSyncPath}");
                // SetName returns the renamed sync point, which is then stored with
                // UpdateSyncPoint.
                foundSyncPoint = foundSyncPoint.SetName(newSyncPath.OriginalName);
                serviceLocator.Sync.SyncPointSet.UpdateSyncPoint(foundSyncPoint);
                return true;
            }
            // Any other strategy result is logged and treated as a refusal.
            log.Error($"unexpected result {canModifySyncPointResult} for renaming sync point {foundSyncPoint}");
            return false;
        }

        protected override bool BlockAttributeChanges => true;
    }
}
