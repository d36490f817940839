namespace Dordalor.Client.Events
{
    using System;

    using Dordalor.Client.Cache;
    using Dordalor.Client.Sync;

    /// <summary>
    ///     File lock event.
    /// </summary>
    public class FileLockEventMessage
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="FileLockEventMessage" /> class.
        /// </summary>
        /// <param name="fileLockEventInfo">File lock event info.</param>
        /// <param name="regionalOrchestrationLayerId">The regional orchestration layer id for the sync point id.</param>
        /// <param name="eventTimeUtc">Event time in UTC of updated row in DB.</param>
        public FileLockEventMessage(FileLockEventInfo fileLockEventInfo, int regionalOrchestrationLayerId, DateTime eventTimeUtc)
        {
            // Lock is dereferenced without a null check, so a message whose event info has no
            // "lock" object throws here.
            this.CloudFileId = fileLockEventInfo.CloudFileId;
            // The wire id alone is not enough; it is paired with the regional orchestration layer
            // id to form the full sync point key.
            this.SyncPointId = new SyncPointId(fileLockEventInfo.SyncPointId, regionalOrchestrationLayerId);
            // Owner user, device and app may be missing, so their ids and app name become null
            // rather than throwing.
            this.Lock = new FileLock(
                fileLockEventInfo.Lock.StartDateUtc,
                fileLockEventInfo.Lock.ExpiresAtUtc,
                fileLockEventInfo.Lock.OwnerUser?.Id,
                fileLockEventInfo.Lock.OwnerDevice?.Id,
                fileLockEventInfo.Lock.OwnerApp?.Id,
                fileLockEventInfo.Lock.OwnerApp?.Name);
            // The caller's time is used, not fileLockEventInfo.EventTimeUtc, which may be null
            // after tolerant parsing.
            this.EventTimeUtc = eventTimeUtc;
        }

        /// <summary>
        ///     Gets cloud file id.
        /// </summary>
        public Int64 CloudFileId { get; }

        /// <summary>
        ///     Gets the sync point id.
        /// </summary>
        public SyncPointId SyncPointId { get; }

        /// <summary>
        ///     Gets lock data.
        /// </summary>
        public FileLock Lock { get; }

        /// <summary>
        ///     Gets event time in UTC of updated row in DB.
        /// </summary>
        public DateTime? EventTimeUtc { get; }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            var fileLockEventMessage = obj as FileLockEventMessage;

            // Compares lock fields one by one, so two messages with separate but equal FileLock
            // objects, or both with no lock, count as equal.
            return fileLockEventMessage != null
                   && this.CloudFileId == fileLockEventMessage.CloudFileId
                   && this.SyncPointId == fileLockEventMessage.SyncPointId
                   && this.EventTimeUtc == fileLockEventMessage.EventTimeUtc
                   && this.Lock?.StartDateUtc == fileLockEventMessage.Lock?.StartDateUtc
                   && this.Lock?.ExpiresAtUtc == fileLockEventMessage.Lock?.ExpiresAtUtc
                   && this.Lock?.OwnerUserId == fileLockEventMessage.Lock?.OwnerUserId
                   && this.Lock?.OwnerDeviceId == fileLockEventMessage.Lock?.OwnerDeviceId
                   && this.Lock?.OwnerAppName == fileLockEventMessage.Lock?.OwnerAppName
                   && this.Lock?.OwnerAppId == fileLockEventMessage.Lock?.OwnerAppId;
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Hashes the same fields Equals compares, keeping equal messages in the same hash
            // bucket.
            return (
                this.CloudFileId, this.SyncPointId, this.EventTimeUtc, this.Lock?.StartDateUtc, this.Lock?.ExpiresAtUtc, this.Lock?.OwnerUserId,
                this.Lock?.OwnerDeviceId, this.Lock?.OwnerAppName, this.Lock?.OwnerAppId).GetHashCode();
        }
    }
}
