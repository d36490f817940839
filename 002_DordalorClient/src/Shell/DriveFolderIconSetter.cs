using log4net;
using Retlang.Core;
using Retlang.Fibers;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dordalor.Client.Cache;
using Dordalor.Client.IO;
using Dordalor.Client.Sync;
using static Dordalor.Client.Cache.ActiveState;

namespace Dordalor.Client.Shell
{
    using Integration = Dordalor.Client.Integration.Integration;

    /// <summary>
    /// Puts the shared-folder icon on cloud-backed folders by writing a tracked desktop.ini record
    /// plus file, so sync uploads it; Explorer is then nudged on a timer.
    /// </summary>
    public class DriveFolderIconSetter : IFolderIconSetter
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(DriveFolderIconSetter));
        private const int DEFAULT_UPDATE_FOLDER_ATTEMPTS = 3;
        /// <summary>
        /// With 3 attempts 22 seconds apart, Explorer is nudged at about 22, 44 and 66 seconds
        /// after a change.
        /// </summary>
        private static readonly TimeSpan UPDATE_FOLDER_ICON_INTERVAL = TimeSpan.FromSeconds(22);

        public DriveFolderIconSetter(ServiceLocator serviceLocator)
        {
            this.fiber = serviceLocator.Threading.CreateNewFiber(this);
            this.serviceLocator = serviceLocator;
        }

        public void SetIcon(SyncPoint syncPoint, SyncPath folderSyncPath)
        {
            SyncPath iniFileSyncPath = folderSyncPath.Append(SharedFolderIconManager.INI_FILENAME);
            IFileAdapter iniFile = serviceLocator.IO.FileSystemAdapter.GetFile(iniFileSyncPath);
            // An existing desktop.ini is never overwritten or taken over; the folder keeps
            // whatever settings it already has.
            if (iniFile.Exists)
            {
                log.Debug($@"{folderSyncPath.CalculateOriginalPath()} icon doesn't set (cause found existing SyncPath.INI_FILENAME).");
                return;
            }

            bool refreshExplorer = false;
            serviceLocator.IO.Fiber.LockAndRun($"Set INI ({folderSyncPath}).", () =>
            {
                serviceLocator.Cache.SyncDataCache.ModifySyncData(syncDataCacheModifier =>
                {
                    // Writes only when the folder is tracked and no INI record exists yet, so a
                    // repeat call within the same lock creates no duplicate record.
                    if (syncDataCacheModifier.TryGetDirectory(syncPoint.Id, folderSyncPath, out TrackedFolder trackedFolder) &&
                        !syncDataCacheModifier.TryGetFile(syncPoint.Id, iniFileSyncPath, out TrackedFile trackedFile))
                    {
                        log.Debug($"Creating INI record for directory {folderSyncPath}.");
                        byte[] iniFileContent = serviceLocator.Platform.SharedFolderIniFileContent;
                        DateTime now = serviceLocator.GetUtcNow();
                        // The record is created as locally Modified before the file is written, so
                        // the sync engine treats the new desktop.ini as a local change to push.
                        trackedFile = syncDataCacheModifier.CreateFileRecord(syncPoint, iniFileSyncPath, localSyncState: SyncState.Modified, cantChangeReason: CantChangeReason.None, lastLocalCheck: now, localLength: iniFileContent.Length, itemState: True, modifiedBy: now, clientCreated: now, clientModified: now);
                        // Refresh is needed because Exists was read before the lock; the adapter
                        // may hold a stale state.
                        iniFile.Refresh();

                        using (Stream stream = iniFile.GetStream(FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None))
                        {
                            stream.Write(iniFileContent, 0, iniFileContent.Length);
                        }

                        // Hidden and System are set after writing, since FileShare.None keeps the
                        // file locked until the stream is disposed.
                        iniFile.SetAttributes(FileAttributes.Hidden | FileAttributes.System);
                        // Both file times match the record's client timestamps so the cache and
                        // disk agree on the same instant.
                        iniFile.SetTimes(now, now);
                        refreshExplorer = true;
                    }
                });
            });
            if (refreshExplorer)
            {
                // Scheduled outside the IO lock so the Explorer nudges never run while that fiber
                // is held.
                ScheduleNotifyExplorer(folderSyncPath.CalculateOriginalPath(), DEFAULT_UPDATE_FOLDER_ATTEMPTS);
            }
        }

        public void UnsetCustomIcon(SyncPoint syncPoint, SyncPath folderSyncPath)
        {
            SyncPath iniFileSyncPath = folderSyncPath.Append(SharedFolderIconManager.INI_FILENAME);
            var iniFile = serviceLocator.IO.FileSystemAdapter.GetFile(iniFileSyncPath);
            if (!iniFile.Exists)
            {
                log.Debug($@"{folderSyncPath.CalculateOriginalPath()} icon doesn't unsetted (cause not found existing SyncPath.INI_FILENAME).");
                return;
            }
            
            bool refreshExplorer = false;
            serviceLocator.IO.Fiber.LockAndRun($"Unset INI ({syncPoint.SyncPath}).", () =>
            {
                serviceLocator.Cache.SyncDataCache.ModifySyncData(syncDataCacheModifier =>
                {
                    if (syncDataCacheModifier.TryGetFile(syncPoint.Id, iniFileSyncPath, out TrackedFile trackedFile) && syncDataCacheModifier.TryGetDirectory(syncPoint.Id, folderSyncPath, out TrackedFolder trackedFolder))
                    {
                        log.Debug($"Remove INI records for directory {folderSyncPath}.");
                        // The INI file is not deleted here; its record is marked inactive and
                        // handed to the delete pipeline after the cache commit.
                        trackedFile = syncDataCacheModifier.UpdateRecord(trackedFile.SetActive(False));
                        syncDataCacheModifier.PublishAfterCommit(serviceLocator.Delete.DeletesAvailable, new TrackedFoldersAndFiles(Enumerable.Empty<TrackedFolder>(), new[] { trackedFile }));
                        refreshExplorer = true;
                    }
                });
            });
            if (refreshExplorer)
            {
                ScheduleNotifyExplorer(folderSyncPath.CalculateOriginalPath(), DEFAULT_UPDATE_FOLDER_ATTEMPTS);
            }
        }

        /// <summary>
        /// Each call replaces any pending timer for the same folder, so only one retry chain per
        /// path is live; a new change restarts the count at full attempts.
        /// </summary>
        private void ScheduleNotifyExplorer(string folderPath, int remainingAttemps)
        {
            if (timerControls.TryGetValue(folderPath, out ITimerControl timerControl))
            {
                timerControl.Cancel();
                timerControls.TryRemove(folderPath, out ITimerControl _);
            }

            if (remainingAttemps > 0)
            {
                ITimerControl newTimerControl = fiber.Schedule(() =>
                {
                    // The count is captured by the closure and passed on, so each chain counts
                    // down to zero and then stops scheduling.
                    remainingAttemps--;
                    Integration.UpdateShellFolderOverlay(folderPath);
                    log.Debug($"OnIconUpdated {folderPath}, remainingAttemps={remainingAttemps}.");
                    ScheduleNotifyExplorer(folderPath, remainingAttemps);
                }, UPDATE_FOLDER_ICON_INTERVAL);
                timerControls.TryAdd(folderPath, newTimerControl);
            }
        }

        private readonly IFiber fiber;
        private readonly ServiceLocator serviceLocator;

        private readonly ConcurrentDictionary<string, ITimerControl> timerControls = new ConcurrentDictionary<string, ITimerControl>();
    }
}
