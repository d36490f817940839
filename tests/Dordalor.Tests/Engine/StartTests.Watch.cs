using System;
using System.IO;
using System.Linq;
using System.Security;
using System.Threading;
using Dordalor.Client;
using Dordalor.Client.Cache;
using Dordalor.Client.Exclude;
using Dordalor.Client.Service;
using Dordalor.Client.Sync;
using Dordalor.Client.UI.WPF.UserSettings;
using Microsoft.Win32;
using Retlang.Channels;
using Xunit;

namespace Dordalor.Tests.Engine
{
    /// <summary>
    /// A registered computer's engine, started as the program starts it, with a folder of the
    /// test's own mapped locally: what its watcher and its scanner notice.
    /// </summary>
    public partial class StartTests
    {
        /// <summary>
        /// Creating a file is noticed by the watcher alone; no scan is asked for after the write.
        /// </summary>
        [Fact]
        public void AFileCreatedInAMappedFolderIsTrackedWithoutARescan()
        {
            var serviceLocator = StartRegistered(out _);
            try
            {
                var syncPoint = MapTeam(serviceLocator);
                var file = syncPoint.SyncPath.Append("new.txt");

                File.WriteAllText(file.CalculateOriginalPath(), "new");

                // The watcher reports on its own thread, so the cache is polled for up to ten
                // seconds rather than read once.
                Assert.True(SpinWait.SpinUntil(() => serviceLocator.Cache.SyncDataCache.TryGetFile(syncPoint, file, out _), TimeSpan.FromSeconds(10)));
            }
            finally
            {
                Stop(serviceLocator);
            }
        }

        /// <summary>
        /// A folder the watcher never saw written to must be scanned when its exclusion goes, or
        /// the file in it stays unknown.
        /// </summary>
        [Fact]
        public void AFolderNoticedAsItsExclusionIsRemovedHasItsFilesScanned()
        {
            var serviceLocator = StartRegistered(out _);
            try
            {
                var exclusions = serviceLocator.Exclude.ExclusionSet;
                var exclusion = exclusions.Add(Path.Combine(TeamFolder, "docs"), ExclusionType.IndividualFolder);
                Directory.CreateDirectory(Path.Combine(TeamFolder, "docs", "sub"));
                var syncPoint = MapTeam(serviceLocator);
                // Written while the folder is excluded, with no watcher to notice it.
                serviceLocator.IO.Execute(serviceLocator.IO.Watcher.RemoveAllWatchers);
                var file = syncPoint.SyncPath.Append("docs").Append("sub").Append("b.txt");
                File.WriteAllText(file.CalculateOriginalPath(), "b");

                // The first list holds the ids removed, the second every other exclusion, which
                // stays.
                Assert.True(exclusions.RemoveExclusions(new[] { exclusion.Id }, exclusions.Where(e => e.Id != exclusion.Id).Select(e => e.Id).ToArray()));
                // Running an empty action on the IO fiber returns only after the work queued ahead
                // of it, here the scan the removal asked for.
                serviceLocator.IO.Execute(() => { });

                Assert.True(serviceLocator.Cache.SyncDataCache.TryGetFile(syncPoint, file, out _));
            }
            finally
            {
                Stop(serviceLocator);
            }
        }

        [Fact]
        public void TheApplicationStateLeavesScanningAfterAScan()
        {
            var serviceLocator = StartRegistered(out var startupSequence);
            try
            {
                var sawScanning = false;
                var leftScanning = new ManualResetEventSlim();
                // Handlers run on the producer's thread, so the scanning flag is read as each
                // state change is published.
                startupSequence.Events.ApplicationStateChanged.SubscribeOnProducerThreads(_ =>
                {
                    // Leaving is signalled only after scanning was seen, so the state before the
                    // scan starts cannot end the wait.
                    if (startupSequence.SyncService.GetTransferInformation().IsScanning)
                    {
                        sawScanning = true;
                    }
                    else if (sawScanning)
                    {
                        leftScanning.Set();
                    }
                });
                startupSequence.Events.FinishSubscribe();
                // Each folder's scan lasts long enough for the state to be read while it runs.
                serviceLocator.Events.ScanningFolder.SubscribeOnProducerThreads(_ => Thread.Sleep(300));

                MapTeam(serviceLocator);

                Assert.True(leftScanning.Wait(TimeSpan.FromSeconds(10)));
            }
            finally
            {
                Stop(serviceLocator);
            }
        }

        private ServiceLocator StartRegistered(out StartupSequence startupSequence)
        {
            // The root sync point folder sits under the test's data folder, so the engine never
            // writes to the user's own.
            Registry.SetValue(RegistrySettings.BASE_REGISTRY_USER_PATH, RegistrySettings.ROOT_SYNC_POINT_FOLDER_NAME, Path.Combine(this.dataFolder, "Dordalor"));
            var serviceLocator = new ServiceLocator();
            serviceLocator.Settings.UserSettings = new UserXmlSettings();
            new Module().Load(serviceLocator);
            // A machine id and a token are set before the start, as a registered computer has
            // them.
            serviceLocator.Settings.RegistrySettings.MachineId = Guid.NewGuid();
            var token = new SecureString();
            token.AppendChar('t');
            serviceLocator.Settings.RegistrySettings.MachineToken = token;
            startupSequence = new StartupSequence(serviceLocator);
            startupSequence.StartInternalService();
            return serviceLocator;
        }

        /// <summary>
        /// Maps the folder Team locally and returns once it is watched and the scans its mapping
        /// asked for have run.
        /// </summary>
        private SyncPoint MapTeam(ServiceLocator serviceLocator)
        {
            Directory.CreateDirectory(TeamFolder);
            var watched = new ManualResetEventSlim();
            // Subscribed before the sync point is updated, so the signal cannot fire before anyone
            // waits for it.
            serviceLocator.IO.SyncPointBeingWatched.SubscribeOnProducerThreads(_ => watched.Set());
            var rest = new Dordalor.Client.Rest.SyncPoint
            {
                Id = 12, RegionalOrchestrationLayerId = 3, Name = "Team", Type = Dordalor.Client.Rest.SyncPointType.Custom,
                StorageEndpointId = Guid.NewGuid(), OwnerId = Guid.NewGuid(), RootFolderId = 120,
            };
            // Built already mapped locally at TeamFolder; updating the set with it is what starts
            // the watch and the scans.
            var syncPoint = new SyncPoint(rest).SetState(SyncPointState.MappedLocally, new SyncPath(TeamFolder));

            serviceLocator.IO.Execute(() => serviceLocator.Sync.SyncPointSet.UpdateSyncPoint(syncPoint));

            Assert.True(watched.Wait(TimeSpan.FromSeconds(10)));
            // Waits out the scans queued by the mapping, which run on the IO fiber ahead of this
            // empty action.
            serviceLocator.IO.Execute(() => { });
            return syncPoint;
        }

        /// <summary>
        /// Outside the user's data folder, which the built-in exclusions keep from syncing.
        /// </summary>
        private string TeamFolder => this.dataFolder + "-Team";

        private void Stop(ServiceLocator serviceLocator)
        {
            // Watchers go before the engine stops, so nothing is watching the folder when it is
            // deleted below.
            serviceLocator.IO.Execute(serviceLocator.IO.Watcher.RemoveAllWatchers);
            StopEngine(serviceLocator);
            Directory.Delete(TeamFolder, true);
        }
    }
}
