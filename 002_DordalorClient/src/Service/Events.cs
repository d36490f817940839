/*
 * Collects messages from many back-end service channels and republishes them, sometimes reshaped,
 * on the public channels of one object, holding most of them back until the receiving side is
 * ready. DelaySubscribe wraps each source in a DelayedSubscription, which subscribes at once on
 * producer threads and queues whatever arrives. FinishSubscribe then replays each queue in
 * registration order and switches each subscription to pass-through. A few sources (storage
 * endpoint token, user certificate request, SyncPointModified, ClientStarted, Application.Exiting)
 * are forwarded straight away without queuing. DelaySubscribe has to run before FinishSubscribe,
 * and FinishSubscribe runs at most once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Dordalor.Client.Cache;
using Dordalor.Client.Exclude;
using Dordalor.Client.Events;
using Dordalor.Client.IO;
using Dordalor.Client.Network;
using Dordalor.Client.OS;
using Dordalor.Client.Sync;
using Dordalor.Client.Upload;
using Retlang.Channels;
using Retlang.Fibers;
using Dordalor.Client.Bandwidth;
using Dordalor.Client.InUseNotifications;

namespace Dordalor.Client.Service
{
    /// <summary>
    /// The public IChannel properties below are the outward face. Each one exposes a Retlang
    /// channel that DelaySubscribe wires to a service source, or that other code publishes to
    /// directly.
    /// </summary>
    public class Events
    {
        /// <summary>
        /// One ReplayAndSubscribe delegate per buffered subscription, kept in the order they were
        /// added. The field is null before DelaySubscribe and again after FinishSubscribe, and
        /// FinishSubscribe checks it to know whether replay is still pending.
        /// </summary>
        private List<Action> replayAndSubscribeActions;

        public void DelaySubscribe(ServiceLocator serviceLocator, IApplicationState applicationState,
                                   ISyncService syncService)
        {
            // A fresh list is created on each call, so only the subscriptions made by the latest
            // call get replayed.
            replayAndSubscribeActions = new List<Action>();

            // IsOverQuota is passed as a channel value rather than a method group, so this
            // resolves to the IPublisher overload. Messages are forwarded unchanged, to the
            // channel instance read here.
            replayAndSubscribeActions.Add(new DelayedSubscription<OverQuotaEventArgs>(serviceLocator.Sync.IsOverQuota,
                                          IsOverQuota).ReplayAndSubscribe);

            replayAndSubscribeActions.Add(new DelayedSubscription<SyncPoint>(serviceLocator.Sync.SyncPointAdded,
                                                                             SyncPointAdded).ReplayAndSubscribe);
            // The source message is unwrapped, and only its OriginalSyncPoint reaches subscribers
            // of SyncPointDeleted.
            replayAndSubscribeActions.Add(
                new DelayedSubscription<SyncPointDeletedMessage>(serviceLocator.Sync.SyncPointDeleted,
                                                                 m => SyncPointDeleted.Publish(m.OriginalSyncPoint)).
                    ReplayAndSubscribe);

            // Each SyncPath is mapped to its original path string. Select is lazy, so
            // CalculateOriginalPath runs whenever a subscriber enumerates the published sequence,
            // once per enumeration. It runs against the source enumerable captured in the message.
            replayAndSubscribeActions.Add(
                new DelayedSubscription<IEnumerable<SyncPath>>(serviceLocator.Exclude.PathsExcludedStateChanged,
                                                               paths =>
                                                               PathsExcludedStateChanged.Publish(
                                                                  paths.Select(
                                                                      x => x.CalculateOriginalPath()))).
                    ReplayAndSubscribe);

            replayAndSubscribeActions.Add(new DelayedSubscription<Exclusion>(serviceLocator.Exclude.ExclusionAdded,
                                                                             ExclusionAdded).ReplayAndSubscribe);
            replayAndSubscribeActions.Add(
                new DelayedSubscription<IEnumerable<Exclusion>>(serviceLocator.Exclude.ExclusionsRemoved,
                                                                ExclusionsRemoved).ReplayAndSubscribe);

            // The payload is typed as object, so these are signal-only messages that are passed
            // through as they come.
            replayAndSubscribeActions.Add(new DelayedSubscription<object>(serviceLocator.Events.CredentialsExpired,
                                                                          CredentialsExpired).ReplayAndSubscribe);
            // The lambda reads the MachineUnlinked property at publish time, so it follows any
            // later replacement of that channel.
            replayAndSubscribeActions.Add(
                new DelayedSubscription<InvalidMachineMessage>(serviceLocator.Events.MachineUnlinked,
                                                               invalidMachineMessage =>
                                                               MachineUnlinked.Publish(invalidMachineMessage)).
                    ReplayAndSubscribe);

            replayAndSubscribeActions.Add(new DelayedSubscription<SyncPoint>(serviceLocator.Sync.SyncPointMapped,
                                                                             SyncPointMapped).ReplayAndSubscribe);
            // Only UpdatedSyncPoint is published, and the rest of the unmapped message is dropped.
            replayAndSubscribeActions.Add(
                new DelayedSubscription<SyncPointUnMappedMessage>(serviceLocator.Sync.SyncPointUnMapped,
                                                                  syncPointUnMappedMessage =>
                                                                  SyncPointUnMapped.Publish(
                                                                      syncPointUnMappedMessage.UpdatedSyncPoint)).
                    ReplayAndSubscribe);
            replayAndSubscribeActions.Add(
                new DelayedSubscription<SyncPoint>(serviceLocator.Sync.SyncPointImplicitlyMapped,
                                                   SyncPointImplicitlyMapped).ReplayAndSubscribe);
            replayAndSubscribeActions.Add(
                new DelayedSubscription<SyncPoint>(serviceLocator.Sync.SyncPointImplicitlyUnmapped,
                                                   SyncPointImplicitlyUnmapped).ReplayAndSubscribe);


            // AlertMessage from the events service feeds DisplayAlertMessage. This is one of the
            // few Display channels filled by this class.
            replayAndSubscribeActions.Add(new DelayedSubscription<AlertMessage>(serviceLocator.Events.AlertMessage,
                                                                                DisplayAlertMessage).
                                              ReplayAndSubscribe);
            replayAndSubscribeActions.Add(new DelayedSubscription<SyncPoint>(serviceLocator.Sync.FolderTagsReceived,
                                                                             FolderTagsReceived).ReplayAndSubscribe);

            // This is one of two subscriptions to DownloadingComplete; the other one, further
            // down, forwards the raw TrackedFile. Each DelayedSubscription subscribes and queues
            // on its own, so both receive every completion.
            replayAndSubscribeActions.Add(
                new DelayedSubscription<TrackedFile>(serviceLocator.Download.DownloadingComplete, trackedFile =>
                {
                    SyncPoint syncPoint;
                    // The conditions short-circuit, and FileDownloaded is published only when all
                    // three hold. TryRefresh may replace trackedFile through ref, so the later
                    // checks use the refreshed entry. For example, if the refresh succeeds but the
                    // sync point is unmapped, nothing is published.
                    if (serviceLocator.Cache.SyncDataCache.TryRefresh(ref trackedFile)
                        && serviceLocator.Sync.SyncPointSet.TryGetById(trackedFile.SyncPointId, out syncPoint)
                        && syncPoint.State.IsMappedOrImplicitlyMapped())
                    {
                        var downloadedFile = new DownloadedFile(syncPoint, trackedFile);
                        FileDownloaded.Publish(downloadedFile);
                    }
                }).ReplayAndSubscribe);

            // The DeletedFile is built and published inside the UseAncestor callback. A deletion
            // for which that callback does not run therefore produces no FileDeleted message.
            replayAndSubscribeActions.Add(new DelayedSubscription<TrackedFile>(serviceLocator.IO.FileDeleted,
                                                                               trackedFile =>
                                                                               serviceLocator.Sync.SyncPointSet.
                                                                                   UseAncestor(
                                                                                       trackedFile.SyncPath, ancestor =>
                                                                                       {
                                                                                           // The message carries the original path of the
                                                                                           // deleted file and the Id of the ancestor sync point
                                                                                           // that UseAncestor supplied.
                                                                                           var deletedFile =
                                                                                               new DeletedFile(
                                                                                                   trackedFile.SyncPath.
                                                                                                       CalculateOriginalPath(),
                                                                                                   ancestor.Id);
                                                                                           FileDeleted.Publish(
                                                                                               deletedFile);
                                                                                       })).ReplayAndSubscribe);

            // The source here is the applicationState argument, not the service locator.
            replayAndSubscribeActions.Add(new DelayedSubscription<object>(applicationState.Changed,
                                                                          ApplicationStateChanged).ReplayAndSubscribe);
            // The service locator's UpdateAvailable channel is forwarded unchanged to the public
            // UpdateAvailable channel.
            replayAndSubscribeActions.Add(new DelayedSubscription<UpdateAvailable>(serviceLocator.UpdateAvailable,
                                                                                   UpdateAvailable).ReplayAndSubscribe);
            replayAndSubscribeActions.Add(
                new DelayedSubscription<MigrateNestedSyncPoints>(serviceLocator.Upgrade.MigrateNestedSyncPoints,
                                                                 MigrateNestedSyncPoints).ReplayAndSubscribe);
            replayAndSubscribeActions.Add(
                new DelayedSubscription<UploadFailedEventArgs>(serviceLocator.Sync.UploadFailed,
                                                               UploadFailed).ReplayAndSubscribe);
            replayAndSubscribeActions.Add(
                new DelayedSubscription<IEnumerable<SyncPoint>>(serviceLocator.Events.SyncPointsOnExternalDrive,
                                                                SyncPointsOnExternalDrive).ReplayAndSubscribe);

            // Session connection messages are queued until FinishSubscribe like the rest, so early
            // connection state reaches late subscribers.
            replayAndSubscribeActions.Add(
                new DelayedSubscription<ConnectionMessage>(serviceLocator.Events.SessionConnectionMessage,
                                                                SessionConnectionMessage).ReplayAndSubscribe);
            replayAndSubscribeActions.Add(new DelayedSubscription<object>(
                serviceLocator.Upgrade.UpgradeToPolicyExclusionsRequired,
                UpgradeToPolicyExclusions).ReplayAndSubscribe);
            replayAndSubscribeActions.Add(
                new DelayedSubscription<object>(serviceLocator.Events.CompanyPolicyUpdated, CompanyPolicyUpdated).
                    ReplayAndSubscribe);
            replayAndSubscribeActions.Add(
                new DelayedSubscription<object>(serviceLocator.Events.MachineTimeChanged, MachineTimeChanged).
                    ReplayAndSubscribe);
            // This is the last buffered registration before the storage endpoint token and
            // certificate request channels. Those two are forwarded immediately on producer
            // threads and are not replayed.
            replayAndSubscribeActions.Add(new DelayedSubscription<SystemSettingsChangedEventArgs>(serviceLocator.Events.SystemSettingsChanged,SystemSettingsChanged).ReplayAndSubscribe);

            // Storage Endpoint Token Required
            serviceLocator.Sync.StorageEndpointTokenRequired.SubscribeOnProducerThreads(
                storageEndpoint => StorageEndpointTokenRequired.Publish(storageEndpoint));
            
            // CertificateRequiredMessage is a message we send to the front end to request a new certificate, when the user 
            // tries to connect to storage endpoint.
            serviceLocator.Certificate.StorageEndpointCertificateFromUserRequired.SubscribeOnProducerThreads(
                storageEndpoint => StorageEndpointCertificateRequired.Publish(storageEndpoint));

            // CertificateRequiredMessage is the message received if the back end wants to tell us that it cannot find 
            // what it wants in the certificate cache and list and so the front end should ask the user for a new Certificate.
            replayAndSubscribeActions.Add(
                new DelayedSubscription<CertificateRequiredMessage>(
                    serviceLocator.Certificate.StorageEndpointCertificateNotFound,
                    StorageEndpointCertificateNotFound).ReplayAndSubscribe);
            // Certificate changes and the received endpoint list are buffered, unlike the token
            // and certificate requests just above.
            replayAndSubscribeActions.Add(
                new DelayedSubscription<StorageEndpoint>(serviceLocator.Sync.StorageEndpointCertificateChanged,
                    StorageEndpointCertificateChanged).ReplayAndSubscribe);
            replayAndSubscribeActions.Add(
                new DelayedSubscription<IEnumerable<StorageEndpoint>>(serviceLocator.Sync.StorageEndpointsRecieved,
                    StorageEndpointsRecieved).ReplayAndSubscribe);
            // SyncPointModified is forwarded at once on the producer thread. Messages published
            // before FinishSubscribe are not held back for it.
            serviceLocator.Sync.SyncPointModified.SubscribeOnProducerThreads(
                syncpoint => SyncPointModified.Publish(syncpoint));
            // This is an intermediate channel that holds the batched arrays. It must exist before
            // both the batch subscription that fills it and the buffered subscription that drains
            // it.
            var fileSystemItemStateChangedChannel = new Channel<FileSystemItemStateChangedEventArgs[]>();
            // File system item state changes are gathered on a dedicated fiber and delivered as a
            // list every quarter second. For example, 40 changes within 0.25 s arrive as one
            // 40-element array. ToArray copies the list before publishing.
            serviceLocator.OS.FileSystemItemStateChanged.SubscribeToBatch(
                serviceLocator.Threading.CreateNewFiber(this), argsList => fileSystemItemStateChangedChannel.Publish(argsList.ToArray()),
                TimeSpan.FromSeconds(0.25));
            
            // ClientStarted bypasses buffering, so it reaches subscribers even before
            // FinishSubscribe.
            serviceLocator.Events.ClientStarted.SubscribeOnProducerThreads(
                m => ClientStarted.Publish(m));
            // The batched arrays then go through the usual delay, so batches produced before
            // FinishSubscribe are replayed as whole arrays.
            replayAndSubscribeActions.Add(new DelayedSubscription<FileSystemItemStateChangedEventArgs[]>(
                fileSystemItemStateChangedChannel, FileSystemItemStateChanged).ReplayAndSubscribe);
            replayAndSubscribeActions.Add(new DelayedSubscription<BandwidthProfile>(serviceLocator.Bandwidth.BandwidthProfileChanged,
                BandwidthProfileChanged).ReplayAndSubscribe);
            replayAndSubscribeActions.Add(new DelayedSubscription<TrackedFile>(serviceLocator.IO.FileUploaded,
                FileUploaded).ReplayAndSubscribe);

            // Remote and local in-use notifications are forwarded one to one onto the matching
            // public channels. There are five remote kinds and four local kinds.
            replayAndSubscribeActions.Add(new DelayedSubscription<FileInUse>(serviceLocator.InUseNotifications.RemoteMachineOpenedFile,
                RemoteMachineOpenedFile).ReplayAndSubscribe);
            replayAndSubscribeActions.Add(new DelayedSubscription<FileInUse>(serviceLocator.InUseNotifications.RemoteMachineEditedFile,
                RemoteMachineEditedFile).ReplayAndSubscribe);
            replayAndSubscribeActions.Add(new DelayedSubscription<FileInUse>(serviceLocator.InUseNotifications.RemoteMachineSavedFile,
                RemoteMachineSavedFile).ReplayAndSubscribe);
            replayAndSubscribeActions.Add(new DelayedSubscription<FileInUse>(serviceLocator.InUseNotifications.RemoteMachineClosedFile,
                RemoteMachineClosedFile).ReplayAndSubscribe);
            replayAndSubscribeActions.Add(new DelayedSubscription<FileInUse>(serviceLocator.InUseNotifications.RemoteMachineSubscribedFile,
                RemoteMachineSubscribedFile).ReplayAndSubscribe);

            replayAndSubscribeActions.Add(new DelayedSubscription<FileInUse>(serviceLocator.InUseNotifications.LocalMachineOpenedFile,
                LocalMachineOpenedFile).ReplayAndSubscribe);
            replayAndSubscribeActions.Add(new DelayedSubscription<FileInUse>(serviceLocator.InUseNotifications.LocalMachineEditedFile,
                LocalMachineEditedFile).ReplayAndSubscribe);
            replayAndSubscribeActions.Add(new DelayedSubscription<FileInUse>(serviceLocator.InUseNotifications.LocalMachineSavedFile,
                LocalMachineSavedFile).ReplayAndSubscribe);
            replayAndSubscribeActions.Add(new DelayedSubscription<FileInUse>(serviceLocator.InUseNotifications.LocalMachineClosedFile,
                LocalMachineClosedFile).ReplayAndSubscribe);

            // Transaction Async Events
            replayAndSubscribeActions.Add(new DelayedSubscription<FileDownloadErrorMessage>(serviceLocator.Download.FileDownloadError,
                FileDownloadError).ReplayAndSubscribe);

            // Download and upload progress channels are passed through unchanged.
            replayAndSubscribeActions.Add(new DelayedSubscription<TrackedFile>(serviceLocator.Download.DownloadingFile,
                DownloadingFile).ReplayAndSubscribe);
            replayAndSubscribeActions.Add(new DelayedSubscription<TrackedFile>(serviceLocator.Download.DownloadingComplete,
                DownloadingComplete).ReplayAndSubscribe);
            replayAndSubscribeActions.Add(new DelayedSubscription<DownloadsAvailableMessage>(serviceLocator.Download.DownloadsAvailable,
                DownloadsAvailable).ReplayAndSubscribe);

            replayAndSubscribeActions.Add(new DelayedSubscription<FileUploadFailed>(serviceLocator.Upload.FileUploadFailed,
                FileUploadFailed).ReplayAndSubscribe);
            replayAndSubscribeActions.Add(new DelayedSubscription<TrackedFile>(serviceLocator.Upload.UploadingFile,
                UploadingFile).ReplayAndSubscribe);
            replayAndSubscribeActions.Add(new DelayedSubscription<FileSubmittedMessage>(serviceLocator.Sync.FileSubmitted,
                FileSubmitted).ReplayAndSubscribe);

            // The tracked file is turned into FileLockEventArgs with its original path and current
            // Lock.
            replayAndSubscribeActions.Add(new DelayedSubscription<TrackedFile>(serviceLocator.Sync.FileLocked, trackedFile => FileLocked.Publish(new FileLockEventArgs(trackedFile.SyncPath.CalculateOriginalPath(), trackedFile.Lock))).ReplayAndSubscribe);
            // Lock updates use the same shape as FileLocked: the original path plus the file's
            // current Lock.
            replayAndSubscribeActions.Add(new DelayedSubscription<TrackedFile>(serviceLocator.Sync.FileLockUpdated, trackedFile => FileLockUpdated.Publish(new FileLockEventArgs(trackedFile.SyncPath.CalculateOriginalPath(), trackedFile.Lock))).ReplayAndSubscribe);
            // Unlock events take the lock from RemovedFileLock on the message, not from the
            // tracked file.
            replayAndSubscribeActions.Add(new DelayedSubscription<FileUnlockedMessage>(serviceLocator.Sync.FileUnlocked, msg => FileUnlocked.Publish(new FileLockEventArgs(msg.TrackedFile.SyncPath.CalculateOriginalPath(), msg.RemovedFileLock))).ReplayAndSubscribe);

            // The handler is attached to the Exiting event directly, so Quitting is published with
            // a null payload as soon as the application exits, without buffering. Each call to
            // DelaySubscribe attaches another handler.
            serviceLocator.Application.Exiting += ((o, e) => Quitting.Publish(null));
        }

        /// <summary>
        /// Replays subscription by subscription, not by arrival time. For example, if an
        /// ExclusionAdded message arrived before a SyncPointAdded message, SyncPointAdded is still
        /// replayed first because it was registered first. Handlers run on the calling thread
        /// during replay.
        /// </summary>
        public void FinishSubscribe()
        {
            // The field is null both after a completed FinishSubscribe and before any
            // DelaySubscribe call, so both cases throw here.
            if (replayAndSubscribeActions == null)
            {
                throw new InvalidOperationException("Event subscriptions already completed.");
            }
            foreach (var subscribe in replayAndSubscribeActions)
            {
                // If a handler throws, the loop stops. Later subscriptions stay in queuing mode
                // and the field below is not cleared.
                subscribe();
            }
            // Clearing the field makes a second call throw instead of replaying, which each
            // DelayedSubscription could not handle twice.
            replayAndSubscribeActions = null;
        }

        #region Channels

        /// <summary>
        /// Get-only channels are created once per Events instance, so the subscriptions set up in
        /// DelaySubscribe stay attached to them.
        /// </summary>
        public IChannel<OverQuotaEventArgs> IsOverQuota { get; } = new Channel<OverQuotaEventArgs>();

        public IChannel<SyncPoint> SyncPointAdded { get; } = new Channel<SyncPoint>();

        public IChannel<SyncPoint> SyncPointDeleted { get; } = new Channel<SyncPoint>();

        public IChannel<SyncPointModified> SyncPointModified { get; } = new Channel<SyncPointModified>();

        public IChannel<SyncPoint> SyncPointMapped { get; } = new Channel<SyncPoint>();


        public IChannel<SyncPoint> SyncPointUnMapped { get; } = new Channel<SyncPoint>();

        public IChannel<SyncPoint> SyncPointImplicitlyMapped { get; } = new Channel<SyncPoint>();

        public IChannel<SyncPoint> SyncPointImplicitlyUnmapped { get; } = new Channel<SyncPoint>();

        public IChannel<SyncPoint> FolderTagsReceived { get; } = new Channel<SyncPoint>();

        /// <summary>
        /// This one is settable, and its feed in DelaySubscribe reads the property at publish time.
        /// Replacing it later redirects the forwarded paths to the new channel.
        /// </summary>
        public IChannel<IEnumerable<String>> PathsExcludedStateChanged { get; set; } = new Channel<IEnumerable<string>>();

        /// <summary>
        /// This one is settable too, but it was passed as a value to the IPublisher overload. A
        /// channel assigned after DelaySubscribe does not receive forwarded exclusions, which keep
        /// going to the instance that was captured.
        /// </summary>
        public IChannel<Exclusion> ExclusionAdded { get; set; } = new Channel<Exclusion>();

        public IChannel<IEnumerable<Exclusion>> ExclusionsRemoved { get; set; } = new Channel<IEnumerable<Exclusion>>();

        public IChannel<object> Quitting { get; } = new Channel<object>();

        public IChannel<object> ApplicationStateChanged { get; } = new Channel<object>();

        public IChannel<object> CredentialsExpired { get; } = new Channel<object>();

        public IChannel<InvalidMachineMessage> MachineUnlinked { get; } = new Channel<InvalidMachineMessage>();

        /// <summary>
        /// DelaySubscribe feeds none of the channels from DisplayAdd down to
        /// DisplayNotPartOfASyncPoint. They carry only what is published to them directly.
        /// </summary>
        public IChannel<String> DisplayAdd { get; } = new Channel<String>();

        public IChannel<String> DisplayMigrateLocalFolderToSyncDrive { get; } = new Channel<string>();

        public IChannel<String> DisplayManage { get; } = new Channel<String>();

        public IChannel<String> DisplayShareFolder { get; } = new Channel<String>();

        public IChannel<SyncPoint> DisplayManageParticipants { get; } = new Channel<SyncPoint>();

        public IChannel<SyncPoint> DisplayMapSyncPoint { get; set; } = new Channel<SyncPoint>();

        public IChannel<SyncPoint> DisplayDeleteSyncPointUI { get; set; } = new Channel<SyncPoint>();

        public IChannel<String> DisplaySharableLink { get; } = new Channel<String>();

        public IChannel<String> DisplayExcludeFile { get; } = new Channel<String>();

        public IChannel<IncludePathMessage> DisplayIncludeFile { get; } = new Channel<IncludePathMessage>();

        public IChannel<String> DisplayExcludeFolder { get; } = new Channel<String>();

        public IChannel<IncludePathMessage> DisplayIncludeFolder { get; } = new Channel<IncludePathMessage>();

        public IChannel<object> DisplayCanNotExcludeDefaultSyncpointLocation { get; } = new Channel<object>();

        public IChannel<string> DisplayCanNotExcludeInFoldersToMapLocation { get; } = new Channel<string>();

        public IChannel<CanNotIncludeEventArgs> DisplayCanNotIncludeInsideExcludedFolder { get; } = new Channel<CanNotIncludeEventArgs>();

        public IChannel<CanNotFavoriteEventArgs> DisplayCanNotFaforite { get; } = new Channel<CanNotFavoriteEventArgs>();

        public IChannel<string> DisplayFavoriteLowFreeSpace { get; } = new Channel<string>();

        public IChannel<string> DisplayNotPartOfASyncPoint { get; } = new Channel<string>();

        /// <summary>
        /// Setting this after DelaySubscribe does not redirect forwarded alerts, because the
        /// earlier instance was captured.
        /// </summary>
        public IChannel<AlertMessage> DisplayAlertMessage { get; set; } = new Channel<AlertMessage>();

        /// <summary>
        /// This is filled only through the refreshed-and-mapped check on DownloadingComplete, not
        /// from every completion.
        /// </summary>
        public IChannel<DownloadedFile> FileDownloaded { get; } = new Channel<DownloadedFile>();

        public IChannel<DeletedFile> FileDeleted { get; } = new Channel<DeletedFile>();

        public IChannel<UpdateAvailable> UpdateAvailable { get; } = new Channel<UpdateAvailable>();

        /// <summary>
        /// Messages are published here on the producer's thread without queuing. The same holds for
        /// StorageEndpointCertificateRequired.
        /// </summary>
        public IChannel<StorageEndpointTokenRequiredMessage> StorageEndpointTokenRequired { get; set; } = new Channel<StorageEndpointTokenRequiredMessage>();

        public IChannel<CertificateRequiredMessage> StorageEndpointCertificateRequired { get; set; } = new Channel<CertificateRequiredMessage>();

        /// <summary>
        /// Unlike the request channel above, this receives back-end messages through the delayed,
        /// replayed path.
        /// </summary>
        public IChannel<CertificateRequiredMessage> StorageEndpointCertificateNotFound { get; set; } = new Channel<CertificateRequiredMessage>();
        
        public IChannel<StorageEndpoint> StorageEndpointCertificateChanged { get; set; } = new Channel<StorageEndpoint>();

        public IChannel<IEnumerable<StorageEndpoint>> StorageEndpointsRecieved { get; set; } = new Channel<IEnumerable<StorageEndpoint>>();

        public IChannel<MigrateNestedSyncPoints> MigrateNestedSyncPoints { get; set; } = new Channel<MigrateNestedSyncPoints>();

        public IChannel<UploadFailedEventArgs> UploadFailed { get; } = new Channel<UploadFailedEventArgs>();

        public IChannel<IEnumerable<SyncPoint>> SyncPointsOnExternalDrive { get; } = new Channel<IEnumerable<SyncPoint>>();

        /// <summary>
        /// DelaySubscribe feeds none of these Display, help, UI, unmap-confirmation, network,
        /// browse, Office Online, unlock-request or time-or-culture channels.
        /// </summary>
        public IChannel<object> DisplayExcludedByAdminPolicy { get; } = new Channel<object>();

        public IChannel<object> UpgradeToPolicyExclusions { get; } = new Channel<object>();

        public IChannel<object> DisplayHelpUrl { get; } = new Channel<object>();

        /// <summary>
        /// Each message is a batch collected over a 0.25 s window, not a single change.
        /// </summary>
        public IChannel<FileSystemItemStateChangedEventArgs[]> FileSystemItemStateChanged { get; } = new Channel<FileSystemItemStateChangedEventArgs[]>();

        public IChannel<object> DisplayUI { get; } = new Channel<object>();

        public IChannel<ClientStartedMessage> ClientStarted { get; } = new Channel<ClientStartedMessage>();

        public IChannel<object> CompanyPolicyUpdated { get; } = new Channel<object>();

        public IChannel<SyncPoint> UnMapSyncPointWithConfirmation { get; } = new Channel<SyncPoint>();

        public IChannel<object> DisplayNotConnectedToNetwork { get; } = new Channel<object>();

        public IChannel<BrowseSyncpointDetails> BrowseSyncPointOnline { get; set; } = new Channel<BrowseSyncpointDetails>();

        public IChannel<BandwidthProfile> BandwidthProfileChanged { get; set; } = new Channel<BandwidthProfile>();

        public IChannel<OpenFileInOfficeOnlineEventArgs> OpenFileInOfficeOnline { get; set; } = new Channel<OpenFileInOfficeOnlineEventArgs>();
            
        public IChannel<FileLockEventArgs> FileLocked { get; set; } = new Channel<FileLockEventArgs>();

        public IChannel<FileLockEventArgs> FileLockUpdated { get; set; } = new Channel<FileLockEventArgs>();

        public IChannel<FileLockEventArgs> FileUnlocked { get; set; } = new Channel<FileLockEventArgs>();

        public IChannel<FileLockRequestEventArgs> FileUnlockRequested { get; set; } = new Channel<FileLockRequestEventArgs>();

        public IChannel<string> DisplayLockFileUI { get; } = new Channel<string>();

        public IChannel<FileLockEventArgs> DisplayLockSettingsUI { get; } = new Channel<FileLockEventArgs>();

        public IChannel<string> DisplayCantUnlockFile { get; } = new Channel<string>();

        public IChannel<RequestOpenFileInOfficeOnlineEventArgs> DisplayLockedFileOpeningInOfficeOnlineUI { get; } = new Channel<RequestOpenFileInOfficeOnlineEventArgs>();

        public IChannel<object> MachineTimeChanged { get; set; } = new Channel<object>();

        public IChannel<object> TimeOrCultureSettingsChanged { get; set; } = new Channel<object>();

        public IChannel<SystemSettingsChangedEventArgs> SystemSettingsChanged { get; set; } = new Channel<SystemSettingsChangedEventArgs>();

        public IChannel<ConnectionMessage> SessionConnectionMessage { get; set; } = new Channel<ConnectionMessage>();

        public IChannel<FileInUse> RemoteMachineClosedFile { get; set; } = new Channel<FileInUse>();

        public IChannel<FileInUse> RemoteMachineEditedFile { get; set; } = new Channel<FileInUse>();

        public IChannel<FileInUse> RemoteMachineOpenedFile { get; set; } = new Channel<FileInUse>();

        public IChannel<FileInUse> RemoteMachineSavedFile { get; set; } = new Channel<FileInUse>();

        public IChannel<FileInUse> RemoteMachineSubscribedFile { get; set; } = new Channel<FileInUse>();

        public IChannel<FileInUse> LocalMachineClosedFile { get; set; } = new Channel<FileInUse>();

        public IChannel<FileInUse> LocalMachineEditedFile { get; set; } = new Channel<FileInUse>();

        public IChannel<FileInUse> LocalMachineOpenedFile { get; set; } = new Channel<FileInUse>();

        public IChannel<FileInUse> LocalMachineSavedFile { get; set; } = new Channel<FileInUse>();

        public IChannel<FileDownloadErrorMessage> FileDownloadError { get; set; } = new Channel<FileDownloadErrorMessage>();

        public IChannel<TrackedFile> DownloadingFile { get; set; } = new Channel<TrackedFile>();

        /// <summary>
        /// This carries every raw completion. FileDownloaded gets only the filtered subset.
        /// </summary>
        public IChannel<TrackedFile> DownloadingComplete { get; set; } = new Channel<TrackedFile>();

        public IChannel<DownloadsAvailableMessage> DownloadsAvailable { get; set; } = new Channel<DownloadsAvailableMessage>();

        public IChannel<FileUploadFailed> FileUploadFailed { get; set; } = new Channel<FileUploadFailed>();

        public IChannel<TrackedFile> UploadingFile { get; set; } = new Channel<TrackedFile>();

        public IChannel<FileSubmittedMessage> FileSubmitted { get; set; } = new Channel<FileSubmittedMessage>();

        /// <summary>
        /// This is fed from the IO service's FileUploaded, not from the upload service.
        /// </summary>
        public IChannel<TrackedFile> FileUploaded { get; set; } = new Channel<TrackedFile>();

        #endregion Channels

        #region DelayedSubscription

        /// <summary>
        /// Subscribes to its source at construction time, so nothing published in between is lost.
        /// Each message is queued until ReplayAndSubscribe, and after that the handler is called
        /// directly.
        /// </summary>
        private class DelayedSubscription<TMessage>
        {
            private readonly Action<TMessage> handler;
            /// <summary>
            /// A non-null list means queuing mode. Null means pass-through.
            /// </summary>
            private List<TMessage> delayedMessages = new List<TMessage>();
            /// <summary>
            /// This guards the mode switch so the check-and-add in QueueOrPassMessage and the
            /// replay cannot interleave.
            /// </summary>
            private readonly object sync = new object();

            /// <summary>
            /// The handler runs on whatever thread publishes to the source, because the
            /// subscription uses SubscribeOnProducerThreads.
            /// </summary>
            public DelayedSubscription(ISubscriber<TMessage> sourceChannel, Action<TMessage> handler)
            {
                this.handler = handler;
                sourceChannel.SubscribeOnProducerThreads(QueueOrPassMessage);
            }

            /// <summary>
            /// This is a convenience form that forwards each message to a destination channel. It
            /// captures that channel instance at construction time.
            /// </summary>
            public DelayedSubscription(ISubscriber<TMessage> sourceChannel,
                                       IPublisher<TMessage> destinationChannel)
                : this(sourceChannel, message => destinationChannel.Publish(message))
            {
            }

            /// <summary>
            /// The lock keeps a message from being added after the replay loop has run. Handler
            /// calls happen under it, so concurrent producers on one subscription are delivered one
            /// at a time.
            /// </summary>
            private void QueueOrPassMessage(TMessage message)
            {
                lock (sync)
                {
                    if (delayedMessages != null)
                    {
                        delayedMessages.Add(message);
                    }
                    else
                    {
                        handler(message);
                    }
                }
            }

            /// <summary>
            /// Replaying under the lock makes producers that publish during replay wait, so their
            /// messages are handled after all queued ones, in order. This may run only once per
            /// instance: afterwards the list is null and the foreach would throw.
            /// </summary>
            public void ReplayAndSubscribe()
            {
                lock (sync)
                {
                    foreach (var delayedMessage in delayedMessages)
                    {
                        handler(delayedMessage);
                    }
                    // Nulling the list switches QueueOrPassMessage to calling the handler directly
                    // and releases the queued messages.
                    delayedMessages = null;
                }
            }
        }
        #endregion DelayedSubscription
    }
}
