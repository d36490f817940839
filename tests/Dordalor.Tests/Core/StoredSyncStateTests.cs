using System;
using System.IO;
using System.Linq;
using Dordalor.Client;
using Dordalor.Client.Cache;
using Dordalor.Client.Sync;
using Xunit;

namespace Dordalor.Tests.Core
{
    /// <summary>
    /// The sync points and layers the engine keeps in its files, written by one set and read back
    /// by the next start's set, in the user storage Paths names.
    /// </summary>
    [Collection("Registry")]
    public class StoredSyncStateTests : IDisposable
    {
        /// <summary>
        /// A unique folder for each test instance, so runs never share stored state. Dispose
        /// removes it.
        /// </summary>
        private readonly string dataFolder = Path.Combine(Path.GetTempPath(), "dordalor-state-" + Guid.NewGuid().ToString("N"));
        private readonly IPaths paths;

        public StoredSyncStateTests()
        {
            // LocalApplicationData, where Paths keeps the user's files, follows XDG_DATA_HOME under Mono.
            var previousDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            // The variable is process-wide, so it is set only while Paths is built and then
            // restored. The assertion at the start of the test checks that Paths picked it up.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", this.dataFolder);
            this.paths = new Paths();
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", previousDataHome);
        }

        public void Dispose()
        {
            if (Directory.Exists(this.dataFolder))
            {
                Directory.Delete(this.dataFolder, true);
            }
        }

        private ServiceLocator Locator()
        {
            var serviceLocator = new ServiceLocator { Paths = this.paths };
            serviceLocator.Settings.RegistrySettings = new RegistrySettings();
            Engine.EngineRig.FibersOnOwnThreads(serviceLocator);
            return serviceLocator;
        }

        [Fact]
        public void MappedSyncPointsAreReadBackAsStoredAtTheNextStart()
        {
            Assert.StartsWith(this.dataFolder, this.paths.SyncPointsPath);
            var mappedAt = new SyncPath(Path.Combine(Path.GetTempPath(), "Team"));
            var rest = new Dordalor.Client.Rest.SyncPoint
            {
                Id = 12, RegionalOrchestrationLayerId = 3, ParentId = 4, Name = "Team", Type = Dordalor.Client.Rest.SyncPointType.Custom,
                StorageEndpointId = Guid.NewGuid(), OwnerId = Guid.NewGuid(), RootFolderId = 120, Shared = true,
            };
            var syncPoint = new SyncPoint(rest).SetState(SyncPointState.MappedLocally, mappedAt);

            // The first set writes through Paths. The second is a separate instance on the same
            // Paths, so it can see only what reached the files.
            var first = new SyncPointSet();
            first.Initialize(Locator());
            first.StartState();
            first.UpdateSyncPoint(syncPoint);

            var next = new SyncPointSet();
            next.Initialize(Locator());
            next.StartState();

            var read = next.Single();
            Assert.Equal(new SyncPointId(12, 3), read.Id);
            Assert.Equal(SyncPointState.MappedLocally, read.State);
            Assert.Equal(mappedAt, read.SyncPath);
            // The parent id takes the layer from RegionalOrchestrationLayerId: ParentId 4 on layer
            // 3 becomes SyncPointId(4, 3).
            Assert.Equal(new SyncPointId(4, 3), read.ParentId);
            Assert.Equal(rest.StorageEndpointId, read.StorageEndpointId);
            Assert.True(read.Shared);
            // A path under the mapped folder resolves to the very instance that was read back.
            Assert.Same(read, next.GetSyncPointForPath(mappedAt.Append("a.txt")));
        }
    }
}
