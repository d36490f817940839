using System.Collections;
using Retlang.Channels;
using Dordalor.Client.Threading;

namespace Dordalor.Client.Cache
{
    /// <summary>
    /// The cache's parts and channels: the sync data cache, its validator, the factories that load
    /// the cache from the data store and build its modifiers, and the messages it publishes.
    /// </summary>
    public class CacheLocator
    {
        public IChannel<SyncDataModifiedMessage> SyncDataModified { get; set; } = new NamedChannel<SyncDataModifiedMessage>("Cache.SyncDataModified");
        public IChannel<object> SyncDataCacheStarted { get; set; } = new NamedChannel<object>("Cache.SyncDataCacheStarted");
        public IChannel<ISyncDataCache> SyncDataCacheRestoredFromDatabase { get; set; } = new NamedChannel<ISyncDataCache>("Cache.SyncDataCacheRestoredFromDatabase");

        public ISyncDataCache SyncDataCache { get; set; }

        public Validator Validator { get; set; } = new Validator();

        public ConstructReadableCacheFromDatabaseDelegate ConstructReadableCacheFromDatabase { get; set; }

        public ConstructSyncDataCacheModifierDelegate ConstructSyncDataCacheModifier { get; set; }

        public IEnumerable Objects
        {
            get
            {
                yield return SyncDataCache;
            }
        }
    }
}
