using System.IO;
using System.Linq;
using Dordalor.Client.Cache;
using Dordalor.Client.Exclude;
using Xunit;

namespace Dordalor.Tests.Engine
{
    /// <summary>
    /// A registered computer's engine, started as the program starts it: a folder of a mapped
    /// folder, excluded, then included again.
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
                var exclusion = exclusions.Add(Path.Combine(TeamFolder, "docs"), ExclusionType.IndividualFolder);
                Directory.CreateDirectory(Path.Combine(TeamFolder, "docs"));
                var syncPoint = MapTeam(serviceLocator);
                var docs = syncPoint.SyncPath.Append("docs");
                Assert.True(serviceLocator.Cache.SyncDataCache.TryGetDirectory(syncPoint, docs, out var excluded));
                Assert.Equal(SyncDirState.CantSyncWithCloud, excluded.SyncDirState);

                Assert.True(exclusions.RemoveExclusions(new[] { exclusion.Id }, exclusions.Where(e => e.Id != exclusion.Id).Select(e => e.Id).ToArray()));
                serviceLocator.IO.Execute(() => { });

                Assert.True(serviceLocator.Cache.SyncDataCache.TryGetDirectory(syncPoint, docs, out var included));
                Assert.Equal(SyncDirState.Added, included.SyncDirState);
            }
            finally
            {
                Stop(serviceLocator);
            }
        }
    }
}
