/*
 * Each test gets its own in-memory SQLite database, since xUnit builds a new class instance per
 * test and the constructor opens a fresh connection. Records are written through a
 * DataStoreModifier on that connection, committed or not, and then read back through the DataStore
 * sharing the same connection. One test also reads SQLite's free-page count to check what the
 * store's vacuum leaves behind.
 */
using System;
using System.Data.SQLite;
using System.Linq;
using Dordalor.Client.Cache;
using Dordalor.Client.IO;
using Dordalor.Client.Sync;
using Xunit;

namespace Dordalor.Tests.Core
{
    /// <summary>
    /// Records written through the data store's modifier and read back by the store, on the
    /// schema the store creates.
    /// </summary>
    public class DataStoreTests : IDisposable
    {
        private readonly SQLiteConnection connection = new SQLiteConnection("Data Source=:memory:");
        private readonly DataStore store = new DataStore();

        public DataStoreTests()
        {
            this.connection.Open();
            DataStore.CreateLastVersionDatabase(this.connection);
            // The store is given this same connection because an in-memory SQLite database belongs
            // to the connection that opened it; a second connection would see an empty database
            // with no schema.
            this.store.connection = this.connection;
        }

        public void Dispose()
        {
            this.connection.Dispose();
        }

        private DataStoreModifier Modifier()
        {
            // Each call returns a new modifier with its own commands, bound to the shared
            // connection, so several modifiers can run one after another within a single test.
            return new DataStoreModifier(this.connection, new DataStoreModifierCommands(this.connection), null);
        }

        /// <summary>
        /// One fixed instant, with hour, minute and day offsets taken from it, gives every date
        /// field a known value to compare after the round trip.
        /// </summary>
        private static readonly DateTime Created = new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Utc);

        private static SyncDir Root()
        {
            return new SyncDir
            {
                cloudFolderId = 42, syncPointId = 7, regionalOrchestrationId = 2, active = ActiveState.True,
                syncDirState = SyncDirState.Synchronized, metaDataRecoveryReason = MetaDataRecoveryReason.MetadataNotLoaded,
                favorite = Favorite.None, creationTimeUtc = Created, lastWriteTimeUtc = Created.AddHours(1),
                attributes = ItemFileAttributes.ReadOnly
            };
        }

        /// <summary>
        /// Almost every field is set away from its default, so a column the store failed to write
        /// or read would make the read-back record differ; the lock owner and device ids are new on
        /// each call.
        /// </summary>
        private static SyncFile File(long parentId)
        {
            return new SyncFile
            {
                parentId = parentId, cloudFileId = 900, versionId = 3, cloudVersionId = 4, name = "report.docx",
                hash = "ab12", cloudHash = "cd34", length = 1000, cloudLength = 2000, creationTimeUtc = Created,
                lastWriteTimeUtc = Created.AddMinutes(5), active = ActiveState.True, eTag = "e1",
                syncState = SyncState.CantUpload, cantChangeReason = CantChangeReason.FileInUse, favorite = Favorite.Favorited,
                oldName = "old.docx", oldParentId = parentId, attributes = ItemFileAttributes.Hidden,
                lockStartDateUtc = Created, lockExpiresAtUtc = Created.AddDays(1), lockOwnerUserId = Guid.NewGuid(),
                lockOwnerDeviceId = Guid.NewGuid()
            };
        }

        [Fact]
        public void Records_and_newest_event_ids_read_back_as_written()
        {
            var root = Root();
            SyncFile file;
            using (var modifier = Modifier())
            {
                // The id the modifier returns is copied onto the expected record so that it
                // matches the stored row, id included.
                root.id = modifier.CreateDirectory(root);
                file = File(root.id);
                file.id = modifier.CreateFile(file);
                // The same sync point is written twice: the later value, 12, must replace 10,
                // which leaves a single entry for the store to return.
                modifier.SetNewestEventId(new SyncPointId(7, 2), 10);
                modifier.SetNewestEventId(new SyncPointId(7, 2), 12);
                // Without this commit, disposing the modifier throws the changes away, as the
                // rollback test shows.
                modifier.Commit();
            }

            Assert.Equal(new[] { root }, this.store.GetAllSyncDirs().ToArray());
            Assert.Equal(new[] { file }, this.store.GetAllSyncFiles().ToArray());
            var newest = this.store.GetAllNewestEventIds().Single();
            Assert.Equal(new SyncPointId(7, 2), newest.Key);
            Assert.Equal(12, newest.Value);
        }

        [Fact]
        public void Updates_and_deletes_replace_what_was_stored()
        {
            var root = Root();
            SyncFile file;
            using (var modifier = Modifier())
            {
                root.id = modifier.CreateDirectory(root);
                file = File(root.id);
                file.id = modifier.CreateFile(file);
                modifier.Commit();
            }

            using (var modifier = Modifier())
            {
                // The expected record is edited in place, so the assertion below compares the
                // store against the renamed and moved state.
                root.name = "renamed";
                root.syncDirState = SyncDirState.Moved;
                modifier.UpdateDirectory(root);
                modifier.DeleteFile(file.id);
                modifier.Commit();
            }

            Assert.Equal(new[] { root }, this.store.GetAllSyncDirs().ToArray());
            Assert.Empty(this.store.GetAllSyncFiles());
        }

        [Fact]
        public void Changes_of_a_modifier_disposed_without_commit_are_rolled_back()
        {
            using (var modifier = Modifier())
            {
                modifier.CreateDirectory(Root());
                // The create is pending, and the using block ends without a Commit.
                Assert.True(modifier.ContainsChanges);
            }

            Assert.Empty(this.store.GetAllSyncDirs());
        }

        [Fact]
        public void The_vacuum_returns_the_pages_of_deleted_records_on_a_new_database()
        {
            var root = Root();
            // Two hundred files fill enough pages that deleting them all leaves free pages in the
            // database file.
            var ids = new long[200];
            using (var modifier = Modifier())
            {
                root.id = modifier.CreateDirectory(root);
                for (int i = 0; i < ids.Length; i++)
                {
                    var file = File(root.id);
                    // Each of the 200 files gets its own name under the same parent.
                    file.name = "report " + i + ".docx";
                    ids[i] = modifier.CreateFile(file);
                }
                modifier.Commit();
            }
            using (var modifier = Modifier())
            {
                foreach (var id in ids)
                {
                    modifier.DeleteFile(id);
                }
                modifier.Commit();
            }

            this.store.PerformVacuumIfRequired();

            using (var command = this.connection.CreateCommand())
            {
                command.CommandText = "PRAGMA freelist_count;";
                // SQLite's freelist_count is the number of unused pages in the file; zero means
                // the vacuum ran and gave back the pages of the deleted files. Convert is used
                // because ExecuteScalar returns an object.
                Assert.Equal(0L, Convert.ToInt64(command.ExecuteScalar()));
            }
        }
    }
}
