/*
 * Abstract base for one sync issue. Subclasses set its path, state, reason and error time through
 * protected setters, and each decides IsFolder.
 */
namespace Dordalor.Client.SyncStatus
{
    using System;

    using Dordalor.Client.Cache;

    public abstract class SyncIssueItem
    {
        public SyncPath SyncPath { get; protected set; }
        public long TrackedItemId { get; protected set; }
        public DateTime? LastSyncErrorTimeUtc { get; protected set; }
        public SyncState SyncState { get; protected set; }
        public SyncIssueReason SyncIssueReason { get; protected set; }

        public bool IsLocalOnly { get; protected set; }

        /// <summary>
        /// Unlike the other properties, both ignore flags can be changed by any caller after
        /// construction.
        /// </summary>
        public bool IsInstanceIgnored { get; set; }

        public bool IsReasonIgnored { get; set; }

        public abstract bool IsFolder();
    }
}
