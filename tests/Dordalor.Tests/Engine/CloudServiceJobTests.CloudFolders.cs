using System.IO;
using System.Linq;
using System.Threading;
using Dordalor.Client.Cache;
using Dordalor.Client.Exclude;
using Retlang.Channels;
using Xunit;

namespace Dordalor.Tests.Engine
{
    /// <summary>Folders made in the cloud that this computer does not make, or makes inside a shared folder.</summary>
    public partial class CloudServiceJobTests
    {
        [Fact]
        public void ACloudFolderExcludedHereStaysInTheCloudAfterTheNextScans()
        {
            var local = MapTeam();
            // Excluded before the folder exists in the cloud.
            syncService.Exclude(ExclusionType.IndividualFolder, Path.Combine(local, "Skip"));
            Directory.CreateDirectory(Cloud("Skip"));
            File.WriteAllText(Cloud("Skip", "kept.txt"), "kept");
            var team = serviceLocator.Sync.SyncPointSet.Single(sp => sp.Name == "Team");
            TrackedFolder skip = null;
            // CantCreate is the state a cloud folder takes when it is excluded here.
            WaitFor(() => serviceLocator.Cache.SyncDataCache.TryGetDirectory(team, team.SyncPath.Append("Skip"), out skip)
                          && skip.SyncDirState == SyncDirState.CantCreate, "the excluded folder");
            var scans = 0;
            serviceLocator.Scan.ScanningCompleted.SubscribeOnProducerThreads(_ => Interlocked.Increment(ref scans));

            // Two scans after subscribing, so the state and the cloud folder must outlast more
            // than one scan.
            WaitFor(() => Volatile.Read(ref scans) > 1, "a scan after it");

            Assert.True(serviceLocator.Cache.SyncDataCache.TryGetDirectory(team, team.SyncPath.Append("Skip"), out skip));
            Assert.Equal(SyncDirState.CantCreate, skip.SyncDirState);
            // The exclusion keeps the folder from being made here but does not delete it in the
            // cloud.
            Assert.True(File.Exists(Cloud("Skip", "kept.txt")));
            Assert.False(Directory.Exists(Path.Combine(local, "Skip")));
        }

        [Fact]
        public void ANewCloudFolderInsideASharedFolderArrivesHereWithItsFile()
        {
            var local = MapTeam();
            // Sub becomes a sync point of its own, and the new folder is made inside it.
            ShareSub(local);

            Directory.CreateDirectory(Cloud("Sub", "NewFolder"));
            File.WriteAllText(Cloud("Sub", "NewFolder", "down.txt"), "down");

            WaitFor(() => File.Exists(Path.Combine(local, "Sub", "NewFolder", "down.txt")), "the new folder's file");
            Assert.True(File.Exists(Cloud("Sub", "NewFolder", "down.txt")));
        }
    }
}
