using System;
using System.IO;
using Dordalor.Client;
using Dordalor.Client.Cache;
using Dordalor.Client.Drive;
using Dordalor.Client.Hash;
using Dordalor.Client.Sync;
using Xunit;

namespace Dordalor.Tests.Drive
{
    /// <summary>
    /// What a drive file counts against the cache limit, as DriveCacheManager sums it before it
    /// decides to clean: the recorded length, else the cached copy on disk, else nothing.
    /// </summary>
    [Collection("Registry")]
    public class DriveCacheSizeTests : IDisposable
    {
        private readonly string dataFolder = Path.Combine(Path.GetTempPath(), "dordalor-drivecache-" + Guid.NewGuid().ToString("N"));
        private readonly DriveCacheManager manager = new DriveCacheManager();

        public DriveCacheSizeTests()
        {
            var serviceLocator = new ServiceLocator();
            var previousDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", this.dataFolder);
            serviceLocator.Paths = new Paths();
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", previousDataHome);
            Engine.EngineRig.FibersOnOwnThreads(serviceLocator);
            var fileSystemAdapter = new Dordalor.Client.Drive.FileSystemAdapter();
            fileSystemAdapter.Initialize(serviceLocator);
            serviceLocator.IO.FileSystemAdapter = fileSystemAdapter;
            this.manager.Initialize(serviceLocator);
        }

        public void Dispose()
        {
            if (Directory.Exists(this.dataFolder))
            {
                Directory.Delete(this.dataFolder, true);
            }
        }

        private static TrackedFile File(long? length, Sha256Hash? downloadingHash)
        {
            var syncPath = new SyncPath(Path.Combine(Path.GetTempPath(), "S", "a.txt"));
            return TrackedFile.Construct(11, 1, new SyncPointId(7, 1), syncPath, 110, null, null, length, 500, null, null,
                downloadingHash, DateTime.UtcNow, null, null, null, null, null, null, null, ActiveState.True, null,
                SyncState.Synchronized, null, null, null, Favorite.None, null, null, null, ItemFileAttributes.None,
                null, null, null, null, null, null);
        }

        [Fact]
        public void ARecordedLengthCountsAndAFileWithNoKnownSizeCountsNothing()
        {
            long length;

            Assert.True(this.manager.TryGetLengthInCache(File(300, null), out length));
            Assert.Equal(300, length);

            // No length and no download: nothing of it is in the cache.
            Assert.False(this.manager.TryGetLengthInCache(File(null, null), out length));
            Assert.Equal(long.MinValue, length);

            // A zero length may be stale, and a download has none yet: both are looked up in the
            // cache folder, where no copy is.
            Assert.False(this.manager.TryGetLengthInCache(File(0, null), out length));
            Assert.False(this.manager.TryGetLengthInCache(File(null, Sha256Hash.ZERO_LENGTH_FILE), out length));
            Assert.StartsWith(this.dataFolder, this.manager.GetPathInCache(File(0, null)).CalculateOriginalPath());
        }
    }
}
