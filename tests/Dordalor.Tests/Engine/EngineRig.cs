using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using Dordalor.Client;
using Dordalor.Client.Cache;
using Dordalor.Client.Exclude;
using Dordalor.Client.IO;
using Dordalor.Client.Sync;
using Dordalor.Client.Threading;
using Microsoft.Win32;
using Retlang.Fibers;
using SyncDataCache = Dordalor.Client.Cache.SyncDataCache;

namespace Dordalor.Tests.Engine
{
    /// <summary>
    /// The part of the engine the engine tests share: a ServiceLocator whose user data lie under
    /// the test's own temp folder, with its registry settings and the pauser the workers wait on,
    /// and the data store (SQLite in memory) with the sync data cache over it, joined as 002's
    /// Module joins them. Disposing drops the store and the folder.
    /// </summary>
    public abstract class EngineRig : IDisposable
    {
        /// <summary>The regional orchestration layer of the sync point TeamSyncPoint maps.</summary>
        protected const int HomeLayer = 3;
        protected readonly string root;
        protected readonly ServiceLocator serviceLocator;
        protected SyncPoint syncPoint;
        private readonly SQLiteConnection connection = new SQLiteConnection("Data Source=:memory:");

        protected EngineRig(string name)
        {
            this.root = Path.Combine(Path.GetTempPath(), "dordalor-" + name + "-" + Guid.NewGuid().ToString("N"));
            var previousDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(this.root, "data"));
            var sl = this.serviceLocator = new ServiceLocator { Paths = new Paths(), Platform = new Platform() };
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", previousDataHome);

            var settings = new RegistrySettings();
            sl.Settings.RegistrySettings = settings;
            settings.Initialize(sl);
            var pauser = new Dordalor.Client.Threading.Pauser();
            pauser.Initialize(sl);
            sl.Threading.Pauser = pauser;

            this.connection.Open();
            DataStore.CreateLastVersionDatabase(this.connection);
            var dataStore = new DataStore();
            dataStore.Initialize(sl);
            dataStore.connection = this.connection;
            sl.IO.DataStore = dataStore;
            sl.Cache.SyncDataCache = new SyncDataCache();
            sl.Cache.ConstructReadableCacheFromDatabase = (out Dordalor.Client.Collections.ReadSafeIndexedDictionary<TrackedFolder, long> folders, out Dordalor.Client.Collections.ReadSafeIndexedDictionary<TrackedFile, long> files) =>
                new DatabaseLoaderReadableCache(sl, out folders, out files);
            sl.Cache.ConstructSyncDataCacheModifier = (Dordalor.Client.Collections.ReadSafeIndexedDictionary<TrackedFolder, long> folders, Dordalor.Client.Collections.ReadSafeIndexedDictionary<TrackedFile, long> files,
                System.Collections.Immutable.ImmutableDictionary<SyncPointId, long> newestEventIds, Action<IReadableCache> accept, out Action commit, out IDataStoreModifier dataStoreModifier) =>
                new SyncDataCacheModifier(sl, folders, files, newestEventIds, accept, out commit, out dataStoreModifier);
        }

        /// <summary>The IO fiber is a StubFiber and the IO thread is the test's thread.</summary>
        protected void IoOnTestThread()
        {
            this.serviceLocator.IO.Thread = System.Threading.Thread.CurrentThread;
            this.serviceLocator.IO.Fiber = new StateFiberWrapper(new StubFiber(), "IO");
        }

        protected void FibersOnOwnThreads() => FibersOnOwnThreads(this.serviceLocator);

        /// <summary>Each fiber the engine asks for is a thread of its own, named after its owner and started.</summary>
        internal static void FibersOnOwnThreads(ServiceLocator serviceLocator)
        {
            var executor = new Executor();
            serviceLocator.Threading.CreateNewFiber = owner =>
            {
                var fiber = new ThreadFiber(executor, owner.GetType().Name, true, System.Threading.ThreadPriority.Normal);
                fiber.Start();
                return fiber;
            };
        }

        /// <summary>
        /// The exclusion sets and the sync point set, made and initialized with the sync data cache
        /// (not started yet), with no drive to show them on.
        /// </summary>
        protected void UseSyncPointsAndExclusions()
        {
            var sl = this.serviceLocator;
            sl.Drive.DriveHandler = new Dordalor.Client.Drive.DisabledDriveHandler();
            sl.Exclude.ExclusionSet = new ExclusionSet();
            sl.Exclude.PolicyExclusionSet = new PolicyExclusionSet();
            sl.Exclude.FoldersToExcludeSet = new FoldersToExcludeSet();
            sl.Sync.SyncPointSet = new SyncPointSet();
            ((SyncDataCache)sl.Cache.SyncDataCache).Initialize(sl);
            ((ExclusionSet)sl.Exclude.ExclusionSet).Initialize(sl);
            ((SyncPointSet)sl.Sync.SyncPointSet).Initialize(sl);
        }

        /// <summary>Starts the sync data cache, the exclusion set and the sync point set UseSyncPointsAndExclusions made.</summary>
        protected void StartSyncPointsAndExclusions()
        {
            this.serviceLocator.Cache.SyncDataCache.StartState();
            ((ExclusionSet)this.serviceLocator.Exclude.ExclusionSet).StartState();
            ((SyncPointSet)this.serviceLocator.Sync.SyncPointSet).StartState();
        }

        /// <summary>The sync point "Team" (id 12, root folder 120), mapped to the folder Team made under the test's folder.</summary>
        protected SyncPoint TeamSyncPoint()
        {
            var folder = Path.Combine(this.root, "Team");
            Directory.CreateDirectory(folder);
            var rest = new Dordalor.Client.Rest.SyncPoint
            {
                Id = 12, RegionalOrchestrationLayerId = HomeLayer, Name = "Team", Type = Dordalor.Client.Rest.SyncPointType.Custom,
                StorageEndpointId = Guid.NewGuid(), OwnerId = Guid.NewGuid(), RootFolderId = 120,
            };
            return new SyncPoint(rest).SetState(SyncPointState.MappedLocally, new SyncPath(folder));
        }

        /// <summary>The path of a slash-separated relative path under the test's sync point.</summary>
        protected SyncPath At(string relative)
        {
            return relative.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).Aggregate(this.syncPoint.SyncPath, (p, name) => p.Append(name));
        }

        public virtual void Dispose()
        {
            this.connection.Dispose();
            if (Directory.Exists(this.root))
            {
                Directory.Delete(this.root, true);
            }
        }
    }

    /// <summary>
    /// The machine as an engine started like the program finds it: its user data under the data
    /// home given (LocalApplicationData follows XDG_DATA_HOME under Mono) and no registry
    /// settings. Disposing puts back the data home and the settings this machine's user had.
    /// </summary>
    internal sealed class MachineSettings : IDisposable
    {
        private readonly string previousDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        private readonly StartTests.KeySnapshot previousSettings;

        public MachineSettings(string dataHome)
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dataHome);
            using (var key = Registry.CurrentUser.OpenSubKey(RegistrySettings.RELATIVE_REGISTRY_PATH))
            {
                this.previousSettings = key == null ? null : StartTests.KeySnapshot.Take(key);
            }
            Registry.CurrentUser.DeleteSubKeyTree(RegistrySettings.RELATIVE_REGISTRY_PATH, false);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", this.previousDataHome);
            Registry.CurrentUser.DeleteSubKeyTree(RegistrySettings.RELATIVE_REGISTRY_PATH, false);
            this.previousSettings?.Restore(RegistrySettings.RELATIVE_REGISTRY_PATH);
        }
    }
}
