using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using Dordalor.Client.Cache;
using Dordalor.Client.Startup;

namespace Dordalor.Client.MetaData
{
    /// <summary>
    /// Runs the recovery of folders whose metadata must be loaded again. A folder marked for
    /// recovery is verified in the background on the metadata fiber, together with every other
    /// folder marked for a background reason; a folder opened in the foreground (the drive) gets a
    /// loader that verifies it page by page while the caller reads, one loader per folder at a
    /// time. Folders whose metadata loads only when opened are left to the foreground.
    /// </summary>
    public class MetaDataVerifierController : IMetaDataVerifierController, IInitializable, IStartable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(MetaDataVerifierController));
        /// <summary>
        /// Folders marked only for these reasons never start a background pass, and
        /// RecoverInBackground leaves them out; they load through the foreground.
        /// </summary>
        private static readonly MetaDataRecoveryReason[] ForegroundOnlyReasons =
        {
            MetaDataRecoveryReason.MetadataNotLoaded, MetaDataRecoveryReason.NativeSDKAccessRequired,
        };

        /// <summary>
        /// Guards foregroundLoaders and backgroundRecoveryQueued. backgroundRecoveryInProgress is
        /// volatile and is read without it.
        /// </summary>
        private readonly object sync = new object();
        private readonly Dictionary<long, TrackedFolderMetaDataLoader> foregroundLoaders = new Dictionary<long, TrackedFolderMetaDataLoader>();
        private ServiceLocator serviceLocator;
        private volatile bool backgroundRecoveryInProgress;
        private bool backgroundRecoveryQueued;

        public bool IsBackgroundRecoveryInProgress => this.backgroundRecoveryInProgress;

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
        }

        /// <summary>Folders left marked by an earlier run are recovered once the engine has started.</summary>
        public void Start()
        {
            this.QueueBackgroundRecovery();
        }

        public void Recover(MetaDataRecoveryReason metaDataRecoveryReason, TrackedFolder trackedFolder, ISyncDataCacheModifier syncDataCacheModifier)
        {
            // The reason is written into the record first. The queuing goes through the modifier
            // so it is tied to this modification's commit, not run straight away.
            syncDataCacheModifier.UpdateRecord(trackedFolder.Set(metaDataRecoveryReason: metaDataRecoveryReason));
            if (!ForegroundOnlyReasons.Contains(metaDataRecoveryReason))
            {
                syncDataCacheModifier.RunAfterCommit(log, this.QueueBackgroundRecovery);
            }
        }

        public IEnumerable<TrackedItem> RecoverIterativelyInForeground(TrackedFolder trackedFolder, int? processId = null)
        {
            lock (this.sync)
            {
                // A loader that has not faulted is shared, so a second caller reads the same
                // loader. A faulted one is replaced.
                if (this.foregroundLoaders.TryGetValue(trackedFolder.Id, out var running) && !running.IsFaulted)
                {
                    return running;
                }
                // Gets a delegate rather than a number, so the loader counts the active loaders
                // when it asks. That count takes the lock itself.
                var loader = new TrackedFolderMetaDataLoader(this.serviceLocator, trackedFolder, this.ActiveForegroundLoaders, processId);
                // RemoveLoader removes only the loader still stored for the id. A late event from
                // a replaced loader cannot drop its successor.
                loader.Completed += () => this.RemoveLoader(trackedFolder.Id, loader);
                loader.Faulted += () => this.RemoveLoader(trackedFolder.Id, loader);
                this.foregroundLoaders[trackedFolder.Id] = loader;
                return loader;
            }
        }

        public bool IsIterativeForegroundRecoveryInProgress(TrackedFolder trackedFolder)
        {
            lock (this.sync)
            {
                return this.foregroundLoaders.TryGetValue(trackedFolder.Id, out var loader) && !loader.IsCompleted;
            }
        }

        private int ActiveForegroundLoaders()
        {
            lock (this.sync)
            {
                return this.foregroundLoaders.Values.Count(l => !l.IsCompleted);
            }
        }

        private void RemoveLoader(long folderId, TrackedFolderMetaDataLoader loader)
        {
            lock (this.sync)
            {
                if (this.foregroundLoaders.TryGetValue(folderId, out var current) && current == loader)
                {
                    this.foregroundLoaders.Remove(folderId);
                }
            }
        }

        private void QueueBackgroundRecovery()
        {
            lock (this.sync)
            {
                // At most one pass waits on the fiber. Requests made while one waits fold into it.
                if (this.backgroundRecoveryQueued)
                {
                    return;
                }
                this.backgroundRecoveryQueued = true;
            }
            this.serviceLocator.MetaData.MetaDataFiber.Enqueue(this.RecoverInBackground);
        }

        private void RecoverInBackground()
        {
            lock (this.sync)
            {
                // Cleared before the folders are read. A request that arrives during the pass
                // queues one more pass, and that pass sees its folder.
                this.backgroundRecoveryQueued = false;
            }
            var cache = this.serviceLocator.Cache.SyncDataCache;
            var folders = Enum.GetValues(typeof(MetaDataRecoveryReason)).Cast<MetaDataRecoveryReason>()
                .Except(ForegroundOnlyReasons)
                .SelectMany(reason => cache.GetFoldersByMetaDataRecoveryReason(reason))
                .ToArray();
            // No folders: no state or verification events are published.
            if (folders.Length == 0)
            {
                return;
            }

            // Set before publishing, so subscribers reading IsBackgroundRecoveryInProgress see
            // true. The finally clears it and publishes both events even when VerifyFolders
            // throws.
            this.backgroundRecoveryInProgress = true;
            this.serviceLocator.MetaData.BackgroundRecoveryStateChanged.Publish(null);
            this.serviceLocator.MetaData.VerificationStarted.Publish(null);
            try
            {
                log.InfoFormat("Metadata recovery of {0} folders", folders.Length);
                this.serviceLocator.MetaData.MetaDataVerifier.VerifyFolders(folders, out var errorFolders);
                // A null error list counts as no failures.
                var failed = errorFolders?.Count() ?? 0;
                if (failed > 0)
                {
                    log.WarnFormat("Metadata recovery failed for {0} folders", failed);
                }
            }
            finally
            {
                this.backgroundRecoveryInProgress = false;
                this.serviceLocator.MetaData.VerificationFinished.Publish(null);
                this.serviceLocator.MetaData.BackgroundRecoveryStateChanged.Publish(null);
            }
        }
    }
}
