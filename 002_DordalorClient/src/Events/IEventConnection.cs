using System;
using Dordalor.Client.InUseNotifications;
using Dordalor.Client.Sync;

namespace Dordalor.Client.Events
{
    /// <summary>
    /// The client's side of the event servers: sends local in-use and lock changes and
    /// subscriptions, and publishes what the servers report.
    /// </summary>
    public interface IEventConnection
    {
        void SubscribeFileInUse(SyncPointId syncPointId, long cloudFileId);

        void EndSubscribeFileInUse(SyncPointId syncPointId, long cloudFileId);

        void PublishFileInUse(SyncPointId syncPointId, long cloudFileId, FileInUseStatus status, DateTime eventTimestamp);

        void PublishFileLock(SyncPointId syncPointId, long cloudFileId, FileLockEvent fileLockEvent, Cache.FileLock fileLock, DateTime eventTimeUtc);

        void Disconnect();
    }
}
