using System;

namespace Dordalor.Client.Sync
{
    /// <summary>
    /// The service refused new files because the account is over its quota (402).
    /// </summary>
    public class OverQuotaException : Exception
    {
        public OverQuotaException()
            : base("The account is over its quota")
        {
        }
    }

    /// <summary>
    /// The service has no content for a posted file's hash yet (409): the upload must send it.
    /// </summary>
    public class HashMissingException : Exception
    {
        public HashMissingException(string hash, SyncPointId syncPointId)
            : base(string.Format("The service has no content with hash {0} in sync point {1}", hash, syncPointId))
        {
            Hash = hash;
            SyncPointId = syncPointId;
        }

        public string Hash { get; }

        public SyncPointId SyncPointId { get; }
    }

    /// <summary>
    /// A submit was refused because the sync point no longer exists on the service (404).
    /// </summary>
    public class SyncPointMissingException : Exception
    {
        public SyncPointMissingException(SyncPointId syncPointId)
            : base(string.Format("Sync point {0} is missing on the service", syncPointId))
        {
            SyncPointId = syncPointId;
        }

        public SyncPointId SyncPointId { get; }
    }

    /// <summary>
    /// The news feed no longer holds the events after the requested id (416): the feed must be
    /// read again from the start.
    /// </summary>
    public class EventIdOutdatedException : Exception
    {
        public EventIdOutdatedException()
            : base("The requested event id is no longer in the news feed")
        {
        }
    }

    /// <summary>
    /// Which servers a news feed request is meant for, sent as its byte value in the affinity
    /// header.
    /// </summary>
    public enum EventAffinity : byte
    {
        Data = 1,
    }

    /// <summary>
    /// Status texts the service's replies carry.
    /// </summary>
    public static class LogRestFlowConstants
    {
        public const string SYNCPOINT_NOT_FOUND_STATUS_MSG = "Syncpoint not found";
    }

    /// <summary>
    /// Resharing settings of a sync point could not be changed (not the owner, network, other).
    /// </summary>
    public class CantChangeSyncPointResharingSettingsException : Exception
    {
        public CantChangeSyncPointResharingSettingsException(SyncPoint syncPoint, string message, CantChangeSyncPointReshareSettingsReason reason, Exception inner)
            : base(message, inner)
        {
            SyncPoint = syncPoint;
            Reason = reason;
        }

        public SyncPoint SyncPoint { get; }

        public CantChangeSyncPointReshareSettingsReason Reason { get; }

        public string UserFiendlyMessage
        {
            get
            {
                switch (Reason)
                {
                    case CantChangeSyncPointReshareSettingsReason.NotAnOwner:
                        return Dordalor.Client.Resources.Messages.CantChangeReshareSettings_NotAnOwner;
                    case CantChangeSyncPointReshareSettingsReason.NetworkError:
                        return Dordalor.Client.Resources.Messages.CantChangeReshareSettings_NetworkError;
                    default:
                        return Dordalor.Client.Resources.Messages.CantChangeReshareSettings_Unknown;
                }
            }
        }
    }
}
