/*
 * Runs the engine's one-time upgraders against data in older formats and checks what each leaves
 * behind, and that the upgrade tracker no longer lists the upgrade as needed. The constructor
 * makes every fiber a started StubFiber, sets the IO thread to the test's thread, and creates the
 * upgrade tracker and a sync point set that is initialized but not started. Each test first calls
 * Needed, directly or through OldDriveCache, so the data store lists the upgrade before the
 * tracker reads its state. It then writes the old data, initializes the upgrader and runs it,
 * either by calling it or by publishing the readiness event the upgrader waits for. The
 * cache-cleaner and bandwidth tests remove the registry values they write in finally blocks.
 */
using System;
using System.IO;
using System.Linq;
using Dordalor.Client.Bandwidth;
using Dordalor.Client;
using Dordalor.Client.Cache;
using Dordalor.Client.Exclude;
using Dordalor.Client.Hash;
using Dordalor.Client.Sync;
using Dordalor.Client.Threading;
using Dordalor.Client.Upgrade;
using Microsoft.Win32;
using Retlang.Fibers;
using Xunit;
using SyncDataCache = Dordalor.Client.Cache.SyncDataCache;
using SyncPoint = Dordalor.Client.Sync.SyncPoint;

namespace Dordalor.Tests.Engine
{
    /// <summary>
    /// One-time upgrades of an older version's data, as Module places them in the upgrade locator:
    /// the data store lists what is still to do, the upgrade tracker reads it, every fiber runs its
    /// work at once.
    /// </summary>
    [Collection("Registry")]
    public class UpgradeTests : EngineRig
    {
        /// <summary>
        /// The rig's constructor runs first, so the service locator, registry settings, pauser and
        /// in-memory data store already exist when the fibers and upgrade parts are set up here.
        /// </summary>
        public UpgradeTests() : base("upgrade")
        {
            var sl = this.serviceLocator;
            // Every fiber the engine asks for is a started StubFiber with no thread of its own, so
            // work posted to the engine's fibers has no other thread to run on.
            sl.Threading.CreateNewFiber = owner =>
            {
                var fiber = new StubFiber();
                fiber.Start();
                return fiber;
            };
            // The IO fiber comes from the factory above, so it is a StubFiber too, and IO.Thread
            // is set to match the thread that fiber runs on.
            sl.IO.Fiber = new StateFiberWrapper(sl.Threading.CreateNewFiber(sl.IO), "IO");
            sl.IO.Thread = System.Threading.Thread.CurrentThread;
            sl.Upgrade.UpgradeTracker = new UpgradeTracker();
            ((UpgradeTracker)sl.Upgrade.UpgradeTracker).Initialize(sl);
            // The set is only initialized here; a test that loads sync points starts it after its
            // upgrade has run.
            sl.Sync.SyncPointSet = new SyncPointSet();
            ((SyncPointSet)sl.Sync.SyncPointSet).Initialize(sl);
        }

        /// <summary>
        /// Lists one upgrade as still to do, then starts the tracker. The tracker reads the list
        /// when it starts, so the commit has to come before StartState.
        /// </summary>
        private void Needed(UpgradeNeeded upgrade)
        {
            using (var modifier = this.serviceLocator.IO.DataStore.GetModifier())
            {
                modifier.InsertUpgradeNeeded(upgrade);
                modifier.Commit();
            }
            this.serviceLocator.Upgrade.UpgradeTracker.StartState();
        }

        [Fact]
        public void A_sync_point_stored_in_a_state_gone_since_loads_as_unmapped()
        {
            Needed(UpgradeNeeded.RemoveSyncPointStateAddedToDrive);
            // Paths only names the file; its folder under the rig's data home may not exist yet.
            Directory.CreateDirectory(Path.GetDirectoryName(this.serviceLocator.Paths.SyncPointsPath));
            File.WriteAllText(this.serviceLocator.Paths.SyncPointsPath,
                "<ArrayOfSyncPoint><SyncPoint Id=\"7\" RegionalOrchestrationLayerId=\"1\" Name=\"Team\" State=\"AddedToDrive\" /></ArrayOfSyncPoint>");
            var upgrade = new SyncPointStateXmlUpgrade();
            upgrade.Initialize(this.serviceLocator);

            // What the start does once the tracker has its state: the upgrades, then the sync points.
            upgrade.PerformUpgrades();
            this.serviceLocator.Sync.SyncPointSet.StartState();

            Assert.Equal(SyncPointState.Unmapped, Assert.Single(this.serviceLocator.Sync.SyncPointSet).State);
            Assert.False(this.serviceLocator.Upgrade.UpgradeTracker.IsUpgradeNeeded(UpgradeNeeded.RemoveSyncPointStateAddedToDrive));
        }

        [Fact]
        public void A_folder_shared_in_an_old_collection_becomes_a_sync_point_with_the_collection_id_and_its_path_under_the_base_path()
        {
            // The old collection document has no SyncPoint elements. The upgrade rewrites the
            // file, carrying the CollectionId and the SyncPointBasePath into the new sync point.
            Needed(UpgradeNeeded.UpgrageToSFSv2);
            Directory.CreateDirectory(Path.GetDirectoryName(this.serviceLocator.Paths.SyncPointsPath));
            File.WriteAllText(this.serviceLocator.Paths.SyncPointsPath,
                "<CollectionDocument><Collection><CollectionLocation>Work</CollectionLocation><SyncPointBasePath>Projects</SyncPointBasePath><CollectionId>42</CollectionId>" +
                "<CollectionSharedFolders><SharedFolder><SharedId>7</SharedId><BasePath>Team</BasePath></SharedFolder></CollectionSharedFolders></Collection></CollectionDocument>");
            var upgrade = new SyncPointStateXmlUpgrade();
            upgrade.Initialize(this.serviceLocator);

            upgrade.PerformUpgrades();

            var syncPoint = System.Xml.Linq.XDocument.Load(this.serviceLocator.Paths.SyncPointsPath).Root.Element("SyncPoint");
            Assert.Equal("42", syncPoint.Element("DriveCollectionId").Value);
            // The new relative path is expected to start with the collection's base path,
            // Projects, and not with the shared folder's own name.
            Assert.StartsWith("Projects", syncPoint.Element("DriveRelativePath").Value);
            Assert.False(this.serviceLocator.Upgrade.UpgradeTracker.IsUpgradeNeeded(UpgradeNeeded.UpgrageToSFSv2));
        }

        [Fact]
        public void Excluded_files_not_synchronized_lose_their_pending_content_once_both_exclusion_sets_are_ready()
        {
            var sl = this.serviceLocator;
            // Only this test uses a Session and the sync data cache, so they are set up here and
            // not in the constructor.
            Needed(UpgradeNeeded.FixStateOfExcludeFiles);
            sl.Drive.DriveHandler = new Dordalor.Client.Drive.DisabledDriveHandler();
            sl.Sync.Session = new Session();
            sl.Exclude.ExclusionSet = new ExclusionSet();
            sl.Exclude.PolicyExclusionSet = new PolicyExclusionSet();
            sl.Exclude.FoldersToExcludeSet = new FoldersToExcludeSet();
            ((SyncDataCache)sl.Cache.SyncDataCache).Initialize(sl);
            sl.Cache.SyncDataCache.StartState();
            var folder = Path.Combine(this.root, "Team");
            Directory.CreateDirectory(folder);
            var syncPoint = new SyncPoint(new Dordalor.Client.Rest.SyncPoint { Id = 12, RegionalOrchestrationLayerId = 3, Name = "Team", Type = Dordalor.Client.Rest.SyncPointType.Custom, RootFolderId = 120 })
                .SetState(SyncPointState.MappedLocally, new SyncPath(folder));
            sl.Sync.SyncPointSet.UpdateSyncPoint(syncPoint);
            // Both records are Added, not yet synchronized, and carry an ETag as pending content.
            // Thumbs.db is the one the exclusion sets are expected to exclude; notes.txt is the
            // control.
            sl.Cache.SyncDataCache.ModifySyncData(m =>
            {
                m.CreateFileRecord(syncPoint, syncPoint.SyncPath.Append("Thumbs.db"), SyncState.Added, null, null, 5, ActiveState.True, DateTime.UtcNow, DateTime.UtcNow, null, null, null, null, null, null, null, null, eTag: "e1");
                m.CreateFileRecord(syncPoint, syncPoint.SyncPath.Append("notes.txt"), SyncState.Added, null, null, 5, ActiveState.True, DateTime.UtcNow, DateTime.UtcNow, null, null, null, null, null, null, null, null, eTag: "e2");
            });
            // The upgrader is initialized before either exclusion set starts, so it is already
            // listening when they report that they are ready.
            new UpgradeExclusionsState().Initialize(sl);

            // As the start does: the policy's set, then the user's, each telling it is ready.
            ((PolicyExclusionSet)sl.Exclude.PolicyExclusionSet).Initialize(sl);
            ((PolicyExclusionSet)sl.Exclude.PolicyExclusionSet).StartState();
            ((ExclusionSet)sl.Exclude.ExclusionSet).Initialize(sl);
            ((ExclusionSet)sl.Exclude.ExclusionSet).StartState();

            sl.Cache.SyncDataCache.TryGetFile(syncPoint, syncPoint.SyncPath.Append("Thumbs.db"), out var excluded);
            // The excluded file's pending content is cleared: it now has the zero-length hash,
            // length 0 and no ETag. The kept file still has e2.
            Assert.Equal(Sha256Hash.ZERO_LENGTH_FILE, excluded.Hash);
            Assert.Equal(0L, excluded.Length);
            Assert.Null(excluded.ETag);
            sl.Cache.SyncDataCache.TryGetFile(syncPoint, syncPoint.SyncPath.Append("notes.txt"), out var kept);
            Assert.Equal("e2", kept.ETag);
            Assert.False(sl.Upgrade.UpgradeTracker.IsUpgradeNeeded(UpgradeNeeded.FixStateOfExcludeFiles));
        }

        [Fact]
        public void The_old_drive_cache_is_read_once_exclusions_are_ready_and_moved_aside_for_the_cleaner()
        {
            var sl = this.serviceLocator;
            // The old drive's cache as it left it: its item list, here the drive's root alone.
            var oldCache = Path.GetDirectoryName(OldDriveCache(Path.DirectorySeparatorChar.ToString()));
            try
            {
                new WebDriveCacheToDordalorCacheUpgrader(() => new WebDriveCacheManager(sl)).Initialize(sl);
                // Publishing that the exclusions are ready is what starts the read of the old
                // cache.
                sl.Exclude.ExclusionsReady.Publish(null);

                var disposed = sl.Settings.RegistrySettings.DisposedWebDriveCacheFolderPath;
                // The folder is moved aside to a path made of its old path plus _DISPOSED_ and a
                // suffix, and that path is saved in the registry settings for the cleaner to find.
                Assert.StartsWith(oldCache + "_DISPOSED_", disposed);
                Assert.False(Directory.Exists(oldCache));
                Assert.True(File.Exists(Path.Combine(disposed, "ctinfo.db")));
                Assert.False(sl.Upgrade.UpgradeTracker.IsUpgradeNeeded(UpgradeNeeded.UpgradeFromWebDriveCache));

                // Eight weeks unwritten, the cleaner deletes the folder and forgets its path.
                Directory.SetLastWriteTimeUtc(disposed, DateTime.UtcNow.AddDays(-60));
                var cleaner = new WebDriveCacheCleaner();
                cleaner.Initialize(sl);
                cleaner.Start();
                // The cleaner works in the background, so the test polls up to 100 times every 50
                // ms, about five seconds in all, until the saved path is cleared.
                for (var i = 0; i < 100 && sl.Settings.RegistrySettings.DisposedWebDriveCacheFolderPath != null; i++)
                {
                    System.Threading.Thread.Sleep(50);
                }
                Assert.False(Directory.Exists(disposed));
                Assert.Null(sl.Settings.RegistrySettings.DisposedWebDriveCacheFolderPath);
                // The value is checked in the registry as well, so the test shows it was deleted
                // there and not only cleared in the settings object.
                Assert.Null(Registry.CurrentUser.OpenSubKey(RegistrySettings.RELATIVE_REGISTRY_PATH).GetValue(RegistrySettings.DISPOSED_WEB_DRIVE_CACHE_FOLDER_PATH_NAME));
            }
            finally
            {
                ((RegistrySettings)sl.Settings.RegistrySettings).Registry_DeleteValue(RegistrySettings.RELATIVE_REGISTRY_PATH, RegistrySettings.DISPOSED_WEB_DRIVE_CACHE_FOLDER_PATH_NAME);
            }
        }

        [Fact]
        public void The_old_drive_cache_keeps_its_items_when_a_later_item_fails_and_nothing_is_committed()
        {
            var sl = this.serviceLocator;
            // The drive's root, then a folder under it that cannot be placed: with no drive there is
            // no drive path to put it under.
            var dbPath = OldDriveCache(Path.DirectorySeparatorChar.ToString(), Path.DirectorySeparatorChar + "Team");

            new WebDriveCacheToDordalorCacheUpgrader(() => new WebDriveCacheManager(sl)).Initialize(sl);
            // The test expects the failure on the second item to come out of Publish itself.
            Assert.ThrowsAny<Exception>(() => sl.Exclude.ExclusionsReady.Publish(null));

            using (var db = new System.Data.SQLite.SQLiteConnection("URI=file:" + dbPath))
            using (var cmd = new System.Data.SQLite.SQLiteCommand("SELECT COUNT(*) FROM cache_items", db))
            {
                db.Open();
                // Both rows are still in the old item list, so nothing the upgrader read was
                // removed when it failed, and the upgrade stays listed for a later run.
                Assert.Equal(2L, Convert.ToInt64(cmd.ExecuteScalar()));
            }
            Assert.True(sl.Upgrade.UpgradeTracker.IsUpgradeNeeded(UpgradeNeeded.UpgradeFromWebDriveCache));
        }

        /// <summary>
        /// Readies the engine with no drive for the old drive cache's upgrade and writes the old
        /// cache's item list with the given names. With no drive the volume label is empty, so the
        /// folder read is MDSCT itself. Returns the list's database file.
        /// </summary>
        private string OldDriveCache(params string[] names)
        {
            var sl = this.serviceLocator;
            // Each caller starts from a list that holds only this upgrade and a cache that has
            // been started but is empty.
            Needed(UpgradeNeeded.UpgradeFromWebDriveCache);
            sl.Drive.DriveHandler = new Dordalor.Client.Drive.DisabledDriveHandler();
            // A real file system adapter is used because the upgrader reads and moves real folders
            // on disk.
            sl.IO.FileSystemAdapter = new Dordalor.Client.FileSystemAdapter();
            ((SyncDataCache)sl.Cache.SyncDataCache).Initialize(sl);
            sl.Cache.SyncDataCache.StartState();
            // With DisabledDriveHandler the volume label is empty, so the folder name is MDSCT
            // with nothing added.
            var oldCache = Path.Combine(sl.Paths.DriveCachePath, "MDSCT");
            Directory.CreateDirectory(oldCache);
            var dbPath = Path.Combine(oldCache, "ctinfo.db");
            using (var db = new System.Data.SQLite.SQLiteConnection("URI=file:" + dbPath))
            using (var cmd = new System.Data.SQLite.SQLiteCommand("CREATE TABLE cache_items (id INTEGER, name TEXT, creation_date INTEGER, last_modified INTEGER, last_access INTEGER, attributes INTEGER)", db))
            {
                db.Open();
                cmd.ExecuteNonQuery();
                // The three dates are 0. The attribute value is 16, which is
                // FileAttributes.Directory, so each item reads as a folder.
                cmd.CommandText = "INSERT INTO cache_items VALUES (@id, @name, 0, 0, 0, 16)";
                for (var i = 0; i < names.Length; i++)
                {
                    cmd.Parameters.Clear();
                    // Ids start at 1 and follow the order of the names, so the drive's root comes
                    // before anything placed under it.
                    cmd.Parameters.AddWithValue("@id", i + 1);
                    cmd.Parameters.AddWithValue("@name", names[i]);
                    cmd.ExecuteNonQuery();
                }
            }
            return dbPath;
        }

        [Fact]
        public void A_bandwidth_limit_kept_from_before_is_switched_on_by_the_upgrader_Module_adds()
        {
            // A fresh locator loaded by Module checks that the upgraders are registered. Only the
            // bandwidth upgrader taken from it is then run against the rig's own locator.
            var loaded = new ServiceLocator();
            new Module().Load(loaded);
            Assert.NotNull(loaded.Upgrade.UpgradeToPolicyExclusions);
            Assert.Single(loaded.Upgrade.PlatformSpecificUpgraders.OfType<WebDriveUnmapper>());
            Assert.Single(loaded.Upgrade.PlatformSpecificUpgraders.OfType<WebDriveCacheCleaner>());
            Assert.Single(loaded.Upgrade.PlatformSpecificUpgraders.OfType<WebDriveCacheToDordalorCacheUpgrader>());
            var upgrade = loaded.Upgrade.PlatformSpecificUpgraders.OfType<BandwidthControlSettingsRateLimitEnabledUpgrade>().Single();

            var settings = this.serviceLocator.Settings.RegistrySettings;
            // Deleting the key first means no limit left by the machine's user or an earlier test
            // can turn a flag on.
            Registry.CurrentUser.DeleteSubKeyTree(RegistrySettings.BANDWIDTH_LIMITS_RELATIVE_PATH, false);
            try
            {
                Needed(UpgradeNeeded.UpgradeBandwidthControlSettingsRateLimitEnabled);
                // A limit is stored for metered download only, the way settings from before the
                // enabled flags existed would hold it.
                settings.SetDownloadBytesPerSecond(NetworkType.Metered, 1000);
                upgrade.Initialize(this.serviceLocator);
                upgrade.UpgradeIfNeeded();

                // Only the setting that has a stored limit is switched on. Metered upload and
                // public download stay off.
                Assert.True(settings.GetDownloadLimitEnabled(NetworkType.Metered));
                Assert.False(settings.GetUploadLimitEnabled(NetworkType.Metered));
                Assert.False(settings.GetDownloadLimitEnabled(NetworkType.Public));
                Assert.False(this.serviceLocator.Upgrade.UpgradeTracker.IsUpgradeNeeded(UpgradeNeeded.UpgradeBandwidthControlSettingsRateLimitEnabled));
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(RegistrySettings.BANDWIDTH_LIMITS_RELATIVE_PATH, false);
            }
        }
    }
}
