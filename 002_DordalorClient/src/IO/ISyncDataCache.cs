/*
 * Read side of the sync data cache: it looks up files and folders by sync path, checks whether
 * they are unchanged or synchronized, and lists all cached entries. Writes are made through
 * ModifySyncData, which hands an ISyncDataModifier to the given callback.
 */
using System;
using System.Collections.Generic;
using log4net;

namespace Dordalor.Client.IO
{
    public interface ISyncDataCache
    {
        void StartState();
        CachedFile GetFile(SyncPath syncPath);
        bool TryGetFile(SyncPath syncPath, out CachedFile cachedFile);
        bool IsUnchanged(CachedFile cachedFile);
        bool IsUnchanged(CachedFile cachedFile, out IEnumerable<string> reasons);
        CachedFolder GetDirectory(SyncPath syncPath);
        bool TryGetDirectory(SyncPath syncPath, out CachedFolder cachedFolder);
        bool IsSynchronized(SyncPath syncPath);

        void ModifySyncData(Action<ISyncDataModifier> callback);

        IEnumerable<CachedFile> AllCachedFiles { get; }
        IEnumerable<CachedFolder> AllCachedFolders { get; }
    }
}
