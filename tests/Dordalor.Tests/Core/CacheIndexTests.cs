using System;
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using Dordalor.Client.Cache;
using Dordalor.Client.Collections;
using Dordalor.Client.Sync;
using Xunit;

namespace Dordalor.Tests.Core
{
    /// <summary>
    /// The cache's indexes as ReadableCache declares them, over the read-safe dictionaries the
    /// cache modifier changes.
    /// </summary>
    public class CacheIndexTests
    {
        private static readonly SyncPointId First = new SyncPointId(1, 1);
        private static readonly SyncPointId Second = new SyncPointId(1, 2);
        /// <summary>
        /// A rooted path at the temp drive's root, for example C:\sync on Windows or /sync
        /// elsewhere.
        /// </summary>
        private static readonly SyncPath Base = new SyncPath(Path.Combine(Path.GetPathRoot(Path.GetTempPath()), "sync"));

        private readonly ReadSafeIndexedDictionary<TrackedFolder, long> folders = ReadableCache.ConstructEmptyReadSafeTrackedFoldersIndex();
        private readonly ReadSafeIndexedDictionary<TrackedFile, long> files = ReadableCache.ConstructEmptyReadSafeTrackedFilesIndex();

        private ReadableCache Cache()
        {
            // Each call builds a new view over the same two dictionaries, so it reflects every
            // commit made so far.
            return new ReadableCache(null, this.folders, this.files, ImmutableDictionary<SyncPointId, long>.Empty);
        }

        private static TrackedFolder Folder(long id, SyncPointId syncPointId, long? parentId, SyncPath syncPath)
        {
            return TrackedFolder.Construct(id, syncPointId, parentId, null, syncPath, ActiveState.True, null,
                SyncDirState.Synchronized, null, null, null, Favorite.None, null, null, DateTime.UtcNow, null,
                ItemFileAttributes.None, null, null, null);
        }

        private static TrackedFile File(long id, long parentId, SyncPointId syncPointId, SyncPath syncPath, long? cloudFileId = null)
        {
            return TrackedFile.Construct(id, parentId, syncPointId, syncPath, cloudFileId, null, null, null, null,
                null, null, null, DateTime.UtcNow, null, null, null, null, null, null, null, ActiveState.True, null,
                SyncState.Synchronized, null, null, null, Favorite.None, null, null, null, ItemFileAttributes.None,
                null, null, null, null, null, null);
        }

        /// <summary>
        /// All the files go through one mutator and one Commit, so they become visible together.
        /// </summary>
        private void Add(params TrackedFile[] trackedFiles)
        {
            using (var mutator = this.files.GetMutator())
            {
                foreach (var trackedFile in trackedFiles)
                {
                    mutator.AddOrUpdate(trackedFile);
                }
                mutator.Commit();
            }
        }

        [Fact]
        public void The_same_path_is_found_once_in_each_sync_point()
        {
            var path = Base.Append("a.txt");
            Add(File(10, 1, First, path), File(20, 2, Second, path));

            TrackedFile found;
            Assert.True(Cache().TryGetFile(Second, new SyncPath(path.CalculateOriginalPath().ToUpperInvariant()), out found));
            Assert.Equal(20, found.Id);
            // A sync point id that holds no files finds nothing, even at a path that is stored
            // elsewhere.
            Assert.False(Cache().TryGetFile(new SyncPointId(2, 1), path, out found));
        }

        [Fact]
        public void A_second_file_at_a_taken_path_is_refused_and_nothing_changes()
        {
            Add(File(10, 1, First, Base.Append("a.txt")));

            using (var mutator = this.files.GetMutator())
            {
                // Same sync point and same folder, with a path differing only in case, so it
                // counts as taken. The mutator is then disposed without Commit, so file 10 stays
                // alone.
                Assert.Throws<ArgumentException>(() => mutator.AddOrUpdate(File(11, 1, First, Base.Append("A.TXT"))));
            }

            Assert.Equal(new long[] { 10 }, Cache().GetFilesInFolder(1).Select(f => f.Id).ToArray());
        }

        [Fact]
        public void A_moved_file_is_found_only_at_its_new_path_and_parent_after_the_commit()
        {
            var file = File(10, 1, First, Base.Append("a.txt"), cloudFileId: 500);
            Add(file);

            using (var mutator = this.files.GetMutator())
            {
                mutator.AddOrUpdate(file.SetSyncPath(Base.Append("sub").Append("a.txt"), 2));
                TrackedFile found;
                // Readers see no uncommitted change, so the old path still resolves here.
                Assert.True(Cache().TryGetFile(First, Base.Append("a.txt"), out found));

                var changes = mutator.Commit().ToArray();
                // A move counts as one change marked as an update, not as a removal plus an
                // addition.
                Assert.Single(changes);
                Assert.True(changes[0].IsUpdated);
            }

            TrackedFile moved, byCloudId;
            Assert.False(Cache().TryGetFile(First, Base.Append("a.txt"), out moved));
            Assert.True(Cache().TryGetFile(First, Base.Append("sub").Append("a.txt"), out moved));
            Assert.Empty(Cache().GetFilesInFolder(1));
            Assert.Equal(new long[] { 10 }, Cache().GetFilesInFolder(2).Select(f => f.Id).ToArray());
            // The cloud-id index follows the move as well and gives back the same entry.
            Assert.True(Cache().TryGetByCloudId(First, 500, out byCloudId));
            Assert.Equal(moved.SyncPath, byCloudId.SyncPath);
        }

        [Fact]
        public void Changes_dropped_without_a_commit_are_never_seen()
        {
            using (var mutator = this.folders.GetMutator())
            {
                // Disposing the mutator without Commit drops the change, so no root folder
                // appears.
                mutator.AddOrUpdate(Folder(1, First, null, Base));
            }

            Assert.Empty(Cache().RootTrackedFolders);
        }
    }
}
