/*
 * Write operations on cached sync data, handed to the callback passed to
 * ISyncDataCache.ModifySyncData. Directories can be created, updated with a deleted flag, removed,
 * or emptied recursively. A file is stored with its state, source sync point and version, hash,
 * length and write time, and an update also sets its eTag.
 */
using System;

namespace Dordalor.Client.IO
{
    public interface ISyncDataModifier
    {
        CachedFolder CreateDirectory(SyncPath syncPath);

        CachedFolder UpdateDirectory(SyncPath syncPath, bool deleted);

        void DeleteDirectory(SyncPath syncPath);
        CachedFolder RecursiveDeleteDirectoryContents(SyncPath syncPath);

        CachedFile CreateFile(SyncPath syncPath, SyncState syncState, int? sourceSyncPointId, int? sourceVersionId, string hash, long length, DateTime lastWriteTimeUtc);
        CachedFile UpdateFile(SyncPath syncPath, SyncState syncState, int? sourceSyncPointId, int? sourceVersionId, string hash, long length, DateTime lastWriteTimeUtc, string eTag);
        CachedFile SetFileSynchronized(SyncPath syncPath, int syncPointId, bool synchronized);

        void DeleteFile(SyncPath syncPath);

        void Refresh();
    }
}
