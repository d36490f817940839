using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Dordalor.Client;
using Dordalor.Client.Cache;
using Dordalor.Client.Drive;
using Dordalor.Client.Exclude;
using Dordalor.Client.IO;
using Dordalor.Client.Scan;
using Dordalor.Client.Sync;
using Dordalor.Client.Threading;
using Retlang.Channels;
using Retlang.Fibers;
using Xunit;
using SyncDataCache = Dordalor.Client.Cache.SyncDataCache;

namespace Dordalor.Tests.Engine
{
    /// <summary>
    /// The scanner over a locally mapped sync point in a temp folder, with the engine's own cache,
    /// data store (SQLite in memory), scan strategy, exclusions and sync point set. The test thread
    /// stands for the IO thread.
    /// </summary>
    [Collection("Registry")]
    public class ScannerTests : EngineRig
    {
        private readonly Scanner scanner = new Scanner();
        private readonly List<string> announced = new List<string>();

        public ScannerTests() : base("scan")
        {
            var sl = this.serviceLocator;
            var executor = new Executor();
            // Each fiber runs on its own thread, named after its owner's type.
            sl.Threading.CreateNewFiber = owner => new ThreadFiber(executor, owner.GetType().Name, true, ThreadPriority.Normal);
            IoOnTestThread();
            sl.IO.FileSystem = new Dordalor.Client.IO.FileSystem();
            sl.Scan.ScanStrategy = new ScanStrategy();

            UseSyncPointsAndExclusions();
            ((ScanStrategy)sl.Scan.ScanStrategy).Initialize(sl);
            this.scanner.Initialize(sl);
            StartSyncPointsAndExclusions();

            this.syncPoint = TeamSyncPoint();
            ((SyncPointSet)sl.Sync.SyncPointSet).UpdateSyncPoint(this.syncPoint);

            // Announcements are written as "verb name". File and folder deletes share the word
            // "deleted".
            sl.IO.FileCreatedOrModified.SubscribeOnProducerThreads(f => this.announced.Add("changed " + f.SyncPath.OriginalName));
            sl.IO.FileDeleted.SubscribeOnProducerThreads(f => this.announced.Add("deleted " + f.SyncPath.OriginalName));
            sl.IO.FolderCreated.SubscribeOnProducerThreads(f => this.announced.Add("created " + f.SyncPath.OriginalName));
            sl.IO.FolderDeleted.SubscribeOnProducerThreads(f => this.announced.Add("deleted " + f.SyncPath.OriginalName));
        }

        private void Write(string relative, string content)
        {
            var path = At(relative).CalculateOriginalPath();
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, content);
        }

        private void Scan()
        {
            // Cleared so each assertion sees only the last pass.
            this.announced.Clear();
            this.scanner.Scan(new[] { this.syncPoint });
        }

        private TrackedFile TrackedFile(string relative)
        {
            TrackedFile trackedFile;
            return this.serviceLocator.Cache.SyncDataCache.TryGetFile(this.syncPoint, At(relative), out trackedFile) ? trackedFile : null;
        }

        private TrackedFolder TrackedFolder(string relative)
        {
            TrackedFolder trackedFolder;
            return this.serviceLocator.Cache.SyncDataCache.TryGetDirectory(this.syncPoint, At(relative), out trackedFolder) ? trackedFolder : null;
        }

        [Fact]
        public void New_files_are_recorded_and_announced_once()
        {
            Write("a.txt", "hello");
            Write("Thumbs.db", "x");

            Scan();

            Assert.Equal(SyncState.Added_NeedsHash, TrackedFile("a.txt").SyncState);
            // "hello" is 5 bytes.
            Assert.Equal(5, TrackedFile("a.txt").Length);
            // An excluded file is tracked but kept from the upload.
            Assert.Equal(SyncState.CantUpload, TrackedFile("Thumbs.db").SyncState);
            Assert.Equal(CantChangeReason.Excluded, TrackedFile("Thumbs.db").CantChangeReason);
            Assert.Equal(SyncDirState.Synchronized, TrackedFolder("").SyncDirState);
            // Only a.txt is announced. The excluded file and the root folder are not.
            Assert.Equal(new[] { "changed a.txt" }, this.announced.ToArray());

            // Nothing changed on disk: the next pass changes and announces nothing.
            Scan();
            Assert.Empty(this.announced);
            // Nothing is left pending after a full pass.
            Assert.Equal(0, this.scanner.NumUnscannedDirectories + this.scanner.NumUnscannedFiles);
        }

        [Fact]
        public void Changed_files_are_rechecked_and_missing_ones_removed_or_forgotten()
        {
            Write("kept.txt", "12345");
            Write("gone.txt", "x");
            Scan();
            // Say the cloud has kept.txt and gone.txt.
            this.serviceLocator.Cache.SyncDataCache.ModifySyncData(m =>
            {
                m.UpdateRecord(TrackedFile("kept.txt").Set(syncState: SyncState.Synchronized, cloudFileId: 501));
                m.UpdateRecord(TrackedFile("gone.txt").Set(syncState: SyncState.Synchronized, cloudFileId: 502));
            });
            // Scanned once with no cloud id, so its later loss is forgotten, not announced.
            Write("local.txt", "new");
            Scan();

            Write("kept.txt", "123456789");
            File.Delete(At("gone.txt").CalculateOriginalPath());
            File.Delete(At("local.txt").CalculateOriginalPath());
            Scan();

            // kept.txt grew from 5 to 9 bytes, so it is marked to be checked for an update.
            Assert.Equal(SyncState.CheckIfUpdated, TrackedFile("kept.txt").SyncState);
            Assert.Equal(9, TrackedFile("kept.txt").Length);
            Assert.Equal(SyncState.Removed, TrackedFile("gone.txt").SyncState);
            // Never in the cloud: its record is simply dropped.
            Assert.Null(TrackedFile("local.txt"));
            // Sorted, since the order of the two announcements is not fixed. local.txt's deletion
            // is not announced.
            Assert.Equal(new[] { "changed kept.txt", "deleted gone.txt" }, this.announced.OrderBy(a => a).ToArray());
        }

        [Fact]
        public void Files_in_subfolders_are_recorded_under_their_folder()
        {
            Write("docs/b.txt", "hi");

            Scan();

            // Created by this scan, so it is Added, while the root stays Synchronized.
            Assert.Equal(SyncDirState.Added, TrackedFolder("docs").SyncDirState);
            Assert.Equal(SyncState.Added_NeedsHash, TrackedFile("docs/b.txt").SyncState);
        }
    }
}
