using System;
using System.Data.SQLite;
using System.IO;
using Dordalor.Client;
using Dordalor.Client.Cache;
using Dordalor.Client.IO;
using Dordalor.Client.Sync;
using SyncDataCache = Dordalor.Client.Cache.SyncDataCache;

namespace Dordalor.Tests.Engine
{
    /// <summary>
    /// The part of the engine the engine tests share: a ServiceLocator whose user data lie under
    /// the test's folder, with its registry settings and the pauser the workers wait on, and the
    /// data store (SQLite in memory) with the sync data cache over it, joined as 002's Module
    /// joins them.
    /// </summary>
    internal static class EngineRig
    {
        public static ServiceLocator NewLocator(string root)
        {
            var previousDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(root, "data"));
            var sl = new ServiceLocator { Paths = new Paths(), Platform = new Platform() };
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", previousDataHome);

            var settings = new RegistrySettings();
            sl.Settings.RegistrySettings = settings;
            settings.Initialize(sl);
            var pauser = new Dordalor.Client.Threading.Pauser();
            pauser.Initialize(sl);
            sl.Threading.Pauser = pauser;
            return sl;
        }

        public static void UseDataStore(ServiceLocator sl, SQLiteConnection connection)
        {
            connection.Open();
            DataStore.CreateLastVersionDatabase(connection);
            var dataStore = new DataStore();
            dataStore.Initialize(sl);
            dataStore.connection = connection;
            sl.IO.DataStore = dataStore;
            sl.Cache.SyncDataCache = new SyncDataCache();
            sl.Cache.ConstructReadableCacheFromDatabase = (out Dordalor.Client.Collections.ReadSafeIndexedDictionary<TrackedFolder, long> folders, out Dordalor.Client.Collections.ReadSafeIndexedDictionary<TrackedFile, long> files) =>
                new DatabaseLoaderReadableCache(sl, out folders, out files);
            sl.Cache.ConstructSyncDataCacheModifier = (Dordalor.Client.Collections.ReadSafeIndexedDictionary<TrackedFolder, long> folders, Dordalor.Client.Collections.ReadSafeIndexedDictionary<TrackedFile, long> files,
                System.Collections.Immutable.ImmutableDictionary<SyncPointId, long> newestEventIds, Action<IReadableCache> accept, out Action commit, out IDataStoreModifier dataStoreModifier) =>
                new SyncDataCacheModifier(sl, folders, files, newestEventIds, accept, out commit, out dataStoreModifier);
        }
    }
}
