using System.Collections;
using System.Collections.Generic;
using Retlang.Channels;
using Dordalor.Client.Cache;
using Dordalor.Client.Sync;

namespace Dordalor.Client.Events
{
    /// <summary>
    /// The application-wide event channels and the parts that speak to the event servers. The
    /// composition root sets the parts; the channels exist from construction.
    /// </summary>
    public class EventsLocator
    {
        /// <summary>
        /// These parts are null until the composition root sets them.
        /// </summary>
        public IWebSocketClientManager WebSocketClientManager { get; set; }

        public IEventConnection EventConnection { get; set; }

        public UnlinkHandler UnlinkHandler { get; set; }

        /// <summary>
        /// An iterator that reads the properties anew on each enumeration, in this order. It yields
        /// null for any part not yet set, so callers must skip nulls.
        /// </summary>
        public IEnumerable Objects
        {
            get
            {
                yield return this.WebSocketClientManager;
                yield return this.EventConnection;
                yield return this.UnlinkHandler;
            }
        }

        /// <summary>
        /// Each channel is created once, when the locator is built, so everyone who reads the
        /// property shares the instance. A Retlang channel keeps nothing for later subscribers:
        /// messages published before a subscription are lost.
        /// </summary>
        public IChannel<AlertMessage> AlertMessage { get; } = new Channel<AlertMessage>();
        /// <summary>
        /// Unlike the others this one can be replaced. Subscribers holding the old instance never
        /// see messages sent on the new one.
        /// </summary>
        public IChannel<InvalidMachineMessage> InvalidMachineMessage { get; set; } = new Channel<InvalidMachineMessage>();
        /// <summary>
        /// This has the same message type as InvalidMachineMessage but is a separate channel.
        /// Publishing on one never reaches the other.
        /// </summary>
        public IChannel<InvalidMachineMessage> MachineUnlinked { get; } = new Channel<InvalidMachineMessage>();
        /// <summary>
        /// Channels typed object carry no typed payload. The arrival of a message is the whole
        /// signal.
        /// </summary>
        public IChannel<object> CredentialsExpired { get; } = new Channel<object>();
        public IChannel<object> CompanyPolicyUpdated { get; } = new Channel<object>();
        public IChannel<object> MachineTimeChanged { get; } = new Channel<object>();
        public IChannel<ClientStartedMessage> ClientStarted { get; } = new Channel<ClientStartedMessage>();
        public IChannel<SetUpCompletedMessage> SetUpCompletedMessage { get; } = new Channel<SetUpCompletedMessage>();
        public IChannel<ExitApplicationMessage> ExitApplicationMessage { get; } = new Channel<ExitApplicationMessage>();
        public IChannel<object> UpgradeRequiredMessage { get; } = new Channel<object>();
        public IChannel<ConnectionMessage> SessionConnectionMessage { get; } = new Channel<ConnectionMessage>();
        public IChannel<DiskSpaceLow> DiskSpaceLowMessage { get; } = new Channel<DiskSpaceLow>();
        public IChannel<DiskFullMessage> DiskFullMessage { get; } = new Channel<DiskFullMessage>();
        public IChannel<QuotaThresholdMessage> QuotaThresholdMessage { get; } = new Channel<QuotaThresholdMessage>();
        public IChannel<UISettingsChangedEventArgs> UISettingsChanged { get; } = new Channel<UISettingsChangedEventArgs>();
        public IChannel<SystemSettingsChangedEventArgs> SystemSettingsChanged { get; } = new Channel<SystemSettingsChangedEventArgs>();
        public IChannel<string> BrowseUrlRequested { get; } = new Channel<string>();
        public IChannel<object> DisplayShellIconsUpdate { get; } = new Channel<object>();
        public IChannel<SyncPath> UpdateStateRequired { get; } = new Channel<SyncPath>();
        public IChannel<SyncPath> DefaultSyncPointLocationUpdated { get; } = new Channel<SyncPath>();
        public IChannel<IEnumerable<SyncPoint>> SyncPointsOnExternalDrive { get; } = new Channel<IEnumerable<SyncPoint>>();
        public IChannel<object> ScanningFolder { get; } = new Channel<object>();
        public IChannel<object> ScanCountChanged { get; } = new Channel<object>();
        public IChannel<object> FullScanEnded { get; } = new Channel<object>();
        public IChannel<SyncPoint> CloudEventProcessingStarted { get; } = new Channel<SyncPoint>();
        public IChannel<SyncPoint> CloudEventProcessingEnded { get; } = new Channel<SyncPoint>();
        public IChannel<NewsFeedEventMessage> NewsFeedEvent { get; } = new Channel<NewsFeedEventMessage>();
        /// <summary>
        /// Opened, editing and closed are separate channels, so a subscriber tracking one file's
        /// state must subscribe to all three.
        /// </summary>
        public IChannel<FileInUseEventMessage> FileInUse_FileOpenedOnRemoteComputer { get; } = new Channel<FileInUseEventMessage>();
        public IChannel<FileInUseEventMessage> FileInUse_FileEditingOnRemoteComputer { get; } = new Channel<FileInUseEventMessage>();
        public IChannel<FileInUseEventMessage> FileInUse_FileClosedOnRemoteComputer { get; } = new Channel<FileInUseEventMessage>();
        public IChannel<FileInUseSubscriptionMessage> FileInUse_Subscribed { get; } = new Channel<FileInUseSubscriptionMessage>();
        public IChannel<FileLockEventMessage> FileLock_LockAddedOnRemoteComputer { get; } = new Channel<FileLockEventMessage>();
        public IChannel<FileLockEventMessage> FileLock_LockUpdatedOnRemoteComputer { get; } = new Channel<FileLockEventMessage>();
        public IChannel<FileLockEventMessage> FileLock_LockRemovedOnRemoteComputer { get; } = new Channel<FileLockEventMessage>();
    }
}
