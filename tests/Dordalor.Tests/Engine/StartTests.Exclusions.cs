using System.IO;
using System.Linq;
using Dordalor.Client.Cache;
using Dordalor.Client.Exclude;
using Xunit;

namespace Dordalor.Tests.Engine
{
    /// <summary>
    /// A registered computer's engine, started as the program starts it: a folder of a mapped
    /// folder, excluded, then included again, then excluded again (a scan keeps it out of the
    /// cloud); a folder another exclusion still covers stays out.
    /// </summary>
    public partial class StartTests
    {
        [Fact]
        public void AFolderWhoseExclusionIsRemovedIsSyncedAgain()
        {
            var serviceLocator = StartRegistered(out _);
            try
            {
                var exclusions = serviceLocator.Exclude.ExclusionSet;
                // The exclusion exists before the folder is mapped, so the mapping's first scan
                // already finds docs excluded.
                var exclusion = exclusions.Add(Path.Combine(TeamFolder, "docs"), ExclusionType.IndividualFolder);
                Directory.CreateDirectory(Path.Combine(TeamFolder, "docs"));
                var syncPoint = MapTeam(serviceLocator);
                var docs = syncPoint.SyncPath.Append("docs");
                Assert.True(serviceLocator.Cache.SyncDataCache.TryGetDirectory(syncPoint, docs, out var excluded));
                Assert.Equal(SyncDirState.CantSyncWithCloud, excluded.SyncDirState);

                // Takes the ids to remove and the ids to keep. Every other exclusion is passed as
                // kept.
                Assert.True(exclusions.RemoveExclusions(new[] { exclusion.Id }, exclusions.Where(e => e.Id != exclusion.Id).Select(e => e.Id).ToArray()));
                // The test relies on this empty action returning only after the IO work the
                // removal queued has run.
                serviceLocator.IO.Execute(() => { });

                Assert.True(serviceLocator.Cache.SyncDataCache.TryGetDirectory(syncPoint, docs, out var included));
                Assert.Equal(SyncDirState.Added, included.SyncDirState);

                // A folder that another exclusion still covers stays excluded.
                Directory.CreateDirectory(Path.Combine(TeamFolder, "docs", "drafts"));
                var inner = exclusions.Add(Path.Combine(TeamFolder, "docs", "drafts"), ExclusionType.IndividualFolder);
                // docs is excluded again while drafts keeps its own exclusion.
                exclusions.Add(Path.Combine(TeamFolder, "docs"), ExclusionType.IndividualFolder);
                // A recursive scan of docs applies the new exclusion to docs and to drafts.
                serviceLocator.OS.FolderNoticed.Publish(new Dordalor.Client.FolderNoticed(docs, Dordalor.Client.Scan.ScanType.Recursive));
                serviceLocator.IO.Execute(() => { });
                Assert.True(serviceLocator.Cache.SyncDataCache.TryGetDirectory(syncPoint, docs, out var excludedAgain));
                Assert.Equal(SyncDirState.CantSyncWithCloud, excludedAgain.SyncDirState);
                var drafts = docs.Append("drafts");
                Assert.True(serviceLocator.Cache.SyncDataCache.TryGetDirectory(syncPoint, drafts, out var covered));
                Assert.Equal(SyncDirState.CantSyncWithCloud, covered.SyncDirState);

                // Removing drafts' own exclusion leaves it covered by the one on docs, so it stays
                // out.
                Assert.True(exclusions.RemoveExclusions(new[] { inner.Id }, exclusions.Where(e => e.Id != inner.Id).Select(e => e.Id).ToArray()));
                serviceLocator.IO.Execute(() => { });

                Assert.True(serviceLocator.Cache.SyncDataCache.TryGetDirectory(syncPoint, drafts, out covered));
                Assert.Equal(SyncDirState.CantSyncWithCloud, covered.SyncDirState);
            }
            finally
            {
                Stop(serviceLocator);
            }
        }
    }
}
