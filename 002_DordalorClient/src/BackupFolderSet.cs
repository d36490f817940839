/*
 * Maps the folders listed in registry settings as sync points, first when sync points become ready
 * and then every 24 hours, while refreshing a cached, expanded list of those folders every 10
 * minutes on the same fiber. Each mapping pass waits for a server connection. It then skips
 * folders already mapped, or, when users may unmap, folders mapped before. It creates missing
 * directories and deletes them again if the sync point can't be made. The set of previously mapped
 * folders is saved to settings after each change and trimmed to the current list at the end of the
 * pass.
 */
using log4net;
using Retlang.Fibers;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using Dordalor.Client.Cache;
using Dordalor.Client.Exclude;
using Dordalor.Client.IO;
using Dordalor.Client.Startup;
using Dordalor.Client.Sync;

namespace Dordalor.Client
{
    public sealed class BackupFolderSet : IBackupFolderSet, IInitializable
    {
        private ServiceLocator serviceLocator;
        private static readonly TimeSpan UPDATE_AND_MAP_INTERVAL = TimeSpan.FromHours(24);
        private static readonly TimeSpan UPDATE_FOLDERS_TO_MAP_INTERVAL = TimeSpan.FromMinutes(10);
        private static readonly ILog log = LogManager.GetLogger(typeof(BackupFolderSet));
        private readonly LongIntervalCallbackPoller callbackLongPoller;
        private IFiber fiber;

        /// <summary>
        /// Snapshot returned by FoldersToMapCached; it stays default until SetFoldersToMapCached
        /// first runs, which the zero-delay schedule in Initialize triggers.
        /// </summary>
        private  ImmutableArray<SyncPath> foldersToMapCached;

        // Taken from settings. Is used to account for cases where AllowUserToUnmap is false.
        // Reason to do so is that user shouldn't be able to remove the map, even if it's removed in settings, unless we say so too.
        // This is the intersection of all folder sets from settings.
        internal HashSet<SyncPath> FoldersMappedPreviously { get; private set; }

        public BackupFolderSet()
        {
            // The poller is built with MapBackupFolders as its callback but isn't started until
            // Initialize supplies the fiber.
            callbackLongPoller = new LongIntervalCallbackPoller(MapBackupFolders);
        }

        /// <summary>
        /// Must run before anything else, since it sets serviceLocator, which every other method
        /// dereferences. SubscribeOnce limits the ready-triggered pass to one; later passes come
        /// from the 24-hour poller.
        /// </summary>
        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            fiber = serviceLocator.Threading.CreateNewFiber(this);
            serviceLocator.Sync.SyncPointsReady.SubscribeOnce(fiber, _ => MapBackupFolders());
            callbackLongPoller.Initialize(serviceLocator, fiber);
            callbackLongPoller.Interval = UPDATE_AND_MAP_INTERVAL;
            callbackLongPoller.Start();
            // A zero initial delay fills the cache at once, then it is refreshed every 10 minutes.
            fiber.ScheduleOnInterval(SetFoldersToMapCached, TimeSpan.Zero, UPDATE_FOLDERS_TO_MAP_INTERVAL);
        }

        private void MapBackupFolders()
        {
            serviceLocator.Sync.Session.BlockWhileDisconnected(log, Tr.___Waiting_for_connection_to_Dordalor_server_in_order_to_map_backup_folders);

            // Loaded from settings on the first pass only; later passes reuse the in-memory set.
            if (FoldersMappedPreviously == null)
            {
                FoldersMappedPreviously = new HashSet<SyncPath>(serviceLocator.Settings.RegistrySettings.FoldersMappedPreviously.Select(f => new SyncPath(f)));
            }

            // Refreshes the cache so this pass uses current settings rather than a snapshot up to
            // 10 minutes old.
            SetFoldersToMapCached();

            var foldersToMap = FoldersToMapCached.ToArray();
            if (foldersToMap.Length > 0)
            {
                log.Info(Tr.Mapping_folders_specified_for_backup);
            }
            else
            {
                log.Info(Tr.Mapping_default_backup_folders);
            }

            // Declared outside the loop so the finally block can read them; both are reset at the
            // start of each iteration.
            bool createdDir = false,
                success = false;

            IDirectoryAdapter backupDir = null;

            foreach (var folderToMap in foldersToMap)
            {
                try
                {
                    createdDir = false;
                    success = false;

                    // This is a hack to ensure no exceptions are thrown while walking up the tree
                    Path.GetFullPath(folderToMap.CalculateOriginalPath()); // Throws PathTooLongException

                    // When users may not unmap, non-mandatory user exclusions inside the folder
                    // are removed first so the whole folder is backed up.
                    if (!serviceLocator.Settings.RegistrySettings.AllowUserToUnmap)
                    {
                        RemoveUserExclusionWithinPath(folderToMap);
                    }

                    // An existing mapped sync point counts as done: the folder is recorded and
                    // saved, and no new sync point is created.
                    if (serviceLocator.Sync.SyncPointSet.Any(sp => sp.SyncPath == folderToMap && sp.State.IsMapped()))
                    {
                        log.InfoFormat(Tr.__is_already_mapped, folderToMap);
                        FoldersMappedPreviously.Add(folderToMap);
                        serviceLocator.Settings.RegistrySettings.FoldersMappedPreviously = FoldersMappedPreviously.Select(syncPath => syncPath.CalculateOriginalPath()).ToArray();
                        continue;
                    }

                    // A previous unmap is honoured only when users may unmap; otherwise the folder
                    // is mapped again.
                    if (FoldersMappedPreviously.Contains(folderToMap) && serviceLocator.Settings.RegistrySettings.AllowUserToUnmap)
                    {
                        log.InfoFormat(Tr.Not_mapping___because_it_was_purposely_unmapped_previously, folderToMap);
                        continue;
                    }

                    backupDir = serviceLocator.IO.FileSystemAdapter.GetDirectory(folderToMap);
                    if (!backupDir.Exists)
                    {
                        backupDir.Create();
                        createdDir = true;
                    }

                    // A CantCreateSyncpointException from here is logged below with a
                    // user-friendly reason.
                    var newSyncPoint = serviceLocator.Sync.SyncPointStrategy.CreateSyncPoint(folderToMap, true);
                    log.Info($"Mapped folder {folderToMap} as new {newSyncPoint}");
                    FoldersMappedPreviously.Add(folderToMap);
                    serviceLocator.Settings.RegistrySettings.FoldersMappedPreviously = FoldersMappedPreviously.Select(syncPath => syncPath.CalculateOriginalPath()).ToArray();
                    success = true;
                }
                catch (CantCreateSyncpointException e)
                {
                    log.Error(string.Format(Tr.___Can_t_map_folder___0______reason___1_, folderToMap, e.Reason.GetUserFriendlyMessage(folderToMap)), e);
                }
                catch (Exception ex)
                {
                    log.Error(string.Format(Tr.___Failed_mapping_folder___0__this_is_properly_a_bug___please_report_it___, folderToMap), ex);
                }
                finally
                {
                    // Only a directory created in this iteration is rolled back; a directory that
                    // already existed is left in place.
                    if (createdDir && !success)
                    {
                        try
                        {
                            if (backupDir != null)
                            {
                                backupDir.Delete();
                            }
                        }
                        catch (Exception exx)
                        {
                            log.ErrorFormat(Tr.__Failed_to_create_folder__0_____rolling_back______1_, folderToMap, exx.Message);
                        }
                    }
                }
            }

            // Drops folders no longer in the list, e.g. previous {A, B} with list {A} becomes {A},
            // so a folder removed and later re-added is treated as new.
            FoldersMappedPreviously.IntersectWith(foldersToMap);
            serviceLocator.Settings.RegistrySettings.FoldersMappedPreviously = FoldersMappedPreviously.Select(sp => sp.CalculateOriginalPath()).ToArray();
        }

        /// <summary>
        /// Recomputed from settings on every enumeration, unlike FoldersToMapCached.
        /// </summary>
        public IEnumerable<SyncPath> FoldersToMap => GetFoldersToMap();

        public IEnumerable<SyncPath> FoldersToMapCached => foldersToMapCached;

        private void SetFoldersToMapCached()
        {
            foldersToMapCached = GetFoldersToMap();
        }

        /// <summary>
        /// Expands each raw path through the platform and skips null results. The hash set removes
        /// duplicates, so two entries expanding to the same SyncPath give one element, and the
        /// order is not kept.
        /// </summary>
        private ImmutableArray<SyncPath> GetFoldersToMap()
        {
            var set = new HashSet<SyncPath>();
            foreach (var rawPath in serviceLocator.Settings.RegistrySettings.FoldersToMap)
            {
                var syncpath = GetExpandedPath(rawPath);
                if (syncpath != null)
                {
                    set.Add(syncpath);
                }
            }

            return ImmutableArray.ToImmutableArray(set);
        }

        private SyncPath GetExpandedPath(string pathToExpand)
        {
            return serviceLocator.Platform.GetExpandedPath(pathToExpand);
        } 

        /// <summary>
        /// Retries until RemoveExclusions accepts the change. Each attempt recomputes the ids of
        /// all other exclusions from the current set, so the call gets both the ids to drop and the
        /// ids to keep.
        /// </summary>
        private void RemoveUserExclusionWithinPath(SyncPath syncPath)
        {
            var pathExclusions = GetUserPathExclusionsWithinSyncPath(syncPath);
            if (pathExclusions.Length == 0)
            {
                return;
            }

            log.InfoFormat(Tr.Client_is_being_forced_to_map_on_path__0__but_system_excludes_the_following_paths, string.Join("; ", pathExclusions.Select(e => e.Path)));
            int[] ids = pathExclusions.Select(e => e.Id).ToArray();

            IEnumerable<int> otherids;
            do
            {
                otherids = serviceLocator.Exclude.ExclusionSet.Except(pathExclusions).Select(e => e.Id);
            } while (!serviceLocator.Exclude.ExclusionSet.RemoveExclusions(ids, otherids));
        }

        /// <summary>
        /// Returns only non-mandatory path exclusions lying inside syncPath.
        /// </summary>
        private PathExclusion[] GetUserPathExclusionsWithinSyncPath(SyncPath syncPath)
        {
            return serviceLocator.Exclude.ExclusionSet.OfType<PathExclusion>().Where(ex => !ex.Mandatory && ex.SyncPath.IsContainedWithin(syncPath)).ToArray();
        }
    }
}
