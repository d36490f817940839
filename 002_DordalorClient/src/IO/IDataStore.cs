using System;
using System.Collections.Generic;
using Dordalor.Client.Cache;
using Dordalor.Client.Sync;
using Dordalor.Client.Upgrade;

namespace Dordalor.Client.IO
{
    /// <summary>
    /// The persistent store of the sync data: every tracked folder and file, the newest event id
    /// per sync point and the upgrades still to run. Changes go through a modifier.
    /// </summary>
    public interface IDataStore
    {
        /// <summary>
        /// Raised once the store is open and ready.
        /// </summary>
        event Action Started;

        void StartState();

        void StopState();

        /// <summary>
        /// Throws the stored data away and starts again from an empty store.
        /// </summary>
        void Reset();

        IDataStoreModifier GetModifier();

        IEnumerable<SyncDir> GetAllSyncDirs();

        IEnumerable<SyncFile> GetAllSyncFiles();

        IEnumerable<KeyValuePair<SyncPointId, long>> GetAllNewestEventIds();

        IEnumerable<UpgradeNeeded> GetAllUpgradesNeeded();
    }

    /// <summary>
    /// One batch of changes to the store, written together by Commit; disposing without Commit
    /// drops them.
    /// </summary>
    public interface IDataStoreModifier : IDisposable
    {
        bool ContainsChanges { get; }

        /// <summary>
        /// Time spent running this modifier's commands.
        /// </summary>
        TimeSpan TimeInDatabase { get; }

        void Commit();

        /// <summary>
        /// Returns the id the store gives the new record.
        /// </summary>
        long CreateDirectory(SyncDir syncDir);

        void UpdateDirectory(SyncDir syncDir);

        void DeleteDirectory(long dirId);

        /// <summary>
        /// Returns the id the store gives the new record.
        /// </summary>
        long CreateFile(SyncFile syncFile);

        void UpdateFile(SyncFile syncFile);

        void DeleteFile(long fileId);

        void InsertUpgradeNeeded(UpgradeNeeded upgrade);

        void SetUpgradeComplete(UpgradeNeeded upgrade);

        void SetNewestEventId(SyncPointId syncPointId, long newestEventId);

        void DeleteNewestEventId(SyncPointId syncPointId);
    }
}
