/*
 * Receives remote event calls over a Thrift connection and republishes each one, converted to
 * client types, on the matching channel of the shared Events object. Run drives a generated Events
 * Processor against the protocol stored by SetupConnection, and each E_ callback goes through
 * HandleEvent. HandleEvent drops any event whose id is not newer than the last one acknowledged,
 * so events delivered again after a reconnect are not published twice. When processing fails, Run
 * closes the transport under the base class's sync lock, and Reconnect retries Connect until it
 * succeeds or running turns false. E_EventsRunning stores the reconnect id that E_GetReconnectId
 * returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using log4net;
using Retlang.Channels;
using Dordalor.Client.Exclude;
using Dordalor.Client.OS;
using Dordalor.Client.Service.Thrift.Generated;
using Thrift;
using Thrift.Protocol;
using SyncPoint = Dordalor.Client.Sync.SyncPoint;
using SyncPointModified = Dordalor.Client.SyncPointModified;

namespace Dordalor.Client.Service.Thrift
{
    public class ThriftEventsReciever : ThriftOutgoingConnection, Generated.Events.Iface, Generated.Events.ISync
    {
        static log4net.ILog log = log4net.LogManager.GetLogger(typeof(ThriftEventsReciever));

        /// <summary>
        /// Channels that every accepted event is published on; the converted payload is built only
        /// when the event passes the id check.
        /// </summary>
        private readonly Events events;
        /// <summary>
        /// Raised only when an E_EventsRunning call passes the id check, after the new reconnect id
        /// has been stored.
        /// </summary>
        public event Action Running;
        /// <summary>
        /// Passed to the processor as both input and output protocol; it is read again on every
        /// loop pass in Run.
        /// </summary>
        private TProtocol protocol;
        /// <summary>
        /// Empty until the first accepted E_EventsRunning; this class never sets it to null.
        /// </summary>
        private byte[] reconnectId = new byte[0];
        /// <summary>
        /// Highest event id accepted so far. It starts at long.MinValue, so the first event is
        /// accepted for any id above that minimum.
        /// </summary>
        private long ackedEventId = long.MinValue;
        /// <summary>
        /// Needed only by the exclusion and include-path conversions, which take it as an extra
        /// argument.
        /// </summary>
        private readonly ServiceLocator serviceLocator;

        /// <summary>
        /// serviceLocator must be non-null here, because its registry settings are read before the
        /// body runs.
        /// </summary>
        public ThriftEventsReciever(ServiceLocator serviceLocator, Func<int> getPort, Events events)
            : base(getPort, serviceLocator.Settings.RegistrySettings)
        {
            this.events = events;
            this.serviceLocator = serviceLocator;
        }

        /// <summary>
        /// Because Run reads this field on each iteration, a protocol stored here during a
        /// reconnect is used by the next Process call.
        /// </summary>
        protected override void SetupConnection(TProtocol protocol)
        {
            this.protocol = protocol;
        }

        public byte[] ReconnectId
        {
            get { return reconnectId; }
        }

        /// <summary>
        /// Blocks the calling thread until running turns false, handling one incoming call per
        /// Process invocation.
        /// </summary>
        public void Run()
        {
            var processor = new Generated.Events.Processor(this);
            while (running)
            {
                // Starts as true so that an exception from Process is handled exactly like a false
                // return: as a broken connection.
                var needsReconnect = true;
                try
                {
                    needsReconnect = !processor.Process(protocol, protocol);
                }
                catch (Exception ex)
                {
                    log.Warn("Unhandled exception while processing events from the synchronization process", ex);
                }

                // When running has already turned false, the loop exits without trying to
                // reconnect.
                if (needsReconnect && running)
                    lock (sync)
                    {
                        // Full fence before reading transport, so a value written by another
                        // thread is seen here.
                        Thread.MemoryBarrier();
                        if (transport != null)
                        {
                            // Errors from closing are ignored because the connection is being
                            // discarded anyway, and Reconnect must still run.
                            try
                            {
                                transport.Close();
                            }
                            catch
                            {

                            }

                            // Runs while sync is still held, so CloseSocketForTestingReconnect and
                            // any other code locking sync waits until a connection is made or
                            // running stops.
                            Reconnect();
                        }
                    }
            }
        }

        /// <summary>
        /// Clears transport first so no stale transport is visible while no connection exists, then
        /// calls Connect repeatedly until one attempt returns without throwing or running turns
        /// false.
        /// </summary>
        private void Reconnect()
        {
            transport = null;
            var lastLoggedText = (string)null;
            while (running)
            {
                log.WarnFormat("Attempting to reconnect");
                try
                {
                    Connect();
                }
                catch (Exception exception)
                {
                    var exceptionText = exception.ToString();
                    // Logs an exception only when its full text differs from the last one logged.
                    // For example, three identical failures followed by a different one produce
                    // two warnings, not four.
                    if (exceptionText != lastLoggedText)
                    {
                        log.Warn("Exception reconnecting", exception);
                        lastLoggedText = exceptionText;
                    }

                    continue;
                }
                // Reached only when Connect completes without an exception.
                break;
            }
        }

        /// <summary>
        /// Part of the Thrift interface, so the peer can call it through the processor. It returns
        /// the empty array until an E_EventsRunning has been accepted.
        /// </summary>
        public byte[] E_GetReconnectId()
        {
            return reconnectId;
        }

        /// <summary>
        /// Accepts only ids strictly above ackedEventId. For example, with ackedEventId at 5, a
        /// repeated 5 is dropped, and 6 runs its action and becomes the new acknowledged id.
        /// </summary>
        private void HandleEvent(long eventId, Action action)
        {
            // The one exception lets ids wrap: once long.MaxValue has been acknowledged,
            // long.MinValue is accepted as the next id instead of being dropped forever.
            if (eventId > ackedEventId || (eventId == long.MinValue && (ackedEventId == long.MaxValue)))
            {
                // The id is recorded before the action runs, so if the action throws, a later
                // delivery of the same id is still dropped.
                ackedEventId = eventId;
                action();
            }
        }

        public void E_EventsRunning(long eventId, byte[] reconnectId)
        {
            HandleEvent(eventId,
                () =>
                    {
                        // The id is stored before Running is raised, so Running handlers and
                        // E_GetReconnectId already see the new value.
                        this.reconnectId = reconnectId;
                        if (Running != null)
                        {
                            Running();
                        }
                    });
        }

        public void E_SyncPointAdded(long eventId, Generated.SyncPoint syncPoint)
        {
            // Like every handler below, the conversion sits inside the lambda, so a duplicate
            // event is dropped without converting its payload.
            HandleEvent(eventId,
                () => events.SyncPointAdded.Publish(ThriftTypeConverter.ToClientSyncPoint(syncPoint)));
        }

        public void E_SyncPointDeleted(long eventId, Generated.SyncPoint syncPoint)
        {
            HandleEvent(eventId,
                () => events.SyncPointDeleted.Publish(ThriftTypeConverter.ToClientSyncPoint(syncPoint)));
        }

        public void E_SyncPointModified(long eventId, Generated.SyncPointModified syncPointModified)
        {
            HandleEvent(eventId,
                () => events.SyncPointModified.Publish(ThriftTypeConverter.ToClientSyncPointModified(syncPointModified)));
        }

        public void E_SyncPointMapped(long eventId, Generated.SyncPoint syncPoint)
        {
            HandleEvent(eventId,
                () => events.SyncPointMapped.Publish(ThriftTypeConverter.ToClientSyncPoint(syncPoint)));
        }

        public void E_SyncPointUnMapped(long eventId, Generated.SyncPoint syncPoint)
        {
            HandleEvent(eventId,
                () => events.SyncPointUnMapped.Publish(ThriftTypeConverter.ToClientSyncPoint(syncPoint)));
        }

        public void E_SyncPointImplicitlyMapped(long eventId, Generated.SyncPoint syncPoint)
        {
            HandleEvent(eventId,
                () => events.SyncPointImplicitlyMapped.Publish(ThriftTypeConverter.ToClientSyncPoint(syncPoint)));
        }

        public void E_SyncPointImplicitlyUnMapped(long eventId, Generated.SyncPoint syncPoint)
        {
            HandleEvent(eventId,
                () => events.SyncPointImplicitlyUnmapped.Publish(ThriftTypeConverter.ToClientSyncPoint(syncPoint)));
        }

        public void E_PathsExcludedStateChanged(long eventId, List<string> paths)
        {
            HandleEvent(eventId,
                () => events.PathsExcludedStateChanged.Publish(paths));
        }

        public void E_ExclusionAdded(long eventId, Generated.Exclusion exclusion)
        {
            // Exclusion conversion also needs the service locator, unlike the sync point
            // conversions.
            HandleEvent(eventId,
                () => events.ExclusionAdded.Publish(ThriftTypeConverter.ToClientExclusion(exclusion, serviceLocator)));
        }

        public void E_ExclusionsRemoved(long eventId, List<Generated.Exclusion> exclusions)
        {
            // A null list would throw inside the action, after the id has already been recorded as
            // acknowledged.
            HandleEvent(eventId,
                () =>
                events.ExclusionsRemoved.Publish(
                    exclusions.Select(e => ThriftTypeConverter.ToClientExclusion(e, serviceLocator)).ToArray()));
        }

        public void E_Quitting(long eventId)
        {
            // Events with no payload publish null on their channel.
            HandleEvent(eventId, () => events.Quitting.Publish(null));
        }

        public void E_ApplicationStateChanged(long eventId)
        {
            HandleEvent(eventId, () => events.ApplicationStateChanged.Publish(null));
        }

        public void E_CredentialsExpired(long eventId)
        {
            HandleEvent(eventId, () => events.CredentialsExpired.Publish(null));
        }

        public void E_MachineUnlinked(long eventId, Generated.InvalidMachineMessage invalidMachineMessage)
        {
            HandleEvent(eventId,
                () => events.MachineUnlinked.Publish(ThriftTypeConverter.ToClientInvalidMachineMessage(invalidMachineMessage)));
        }

        public void E_DisplayAdd(long eventId, string path)
        {
            HandleEvent(eventId,
                () => events.DisplayAdd.Publish(path));
        }

        public void E_DisplayShareFolder(long eventId, string path)
        {
            HandleEvent(eventId,
                () => events.DisplayShareFolder.Publish(path));
        }

        public void E_DisplaySharableLink(long eventId, string path)
        {
            HandleEvent(eventId,
                () => events.DisplaySharableLink.Publish(path));
        }

        public void E_DisplayExcludeFile(long eventId, string path)
        {
            HandleEvent(eventId,
                () => events.DisplayExcludeFile.Publish(path));
        }

        public void E_DisplayCanNotExcludeDefaultSyncpointLocation(long eventId)
        {
            HandleEvent(eventId,
                () => events.DisplayCanNotExcludeDefaultSyncpointLocation.Publish(null));
        }

        public void E_DisplayAlertMessage(long eventId, Generated.AlertMessage alertMessage)
        {
            HandleEvent(eventId,
                () => events.DisplayAlertMessage.Publish(ThriftTypeConverter.ToClientAlertMessage(alertMessage)));
        }

        public void E_FileDownloaded(long eventId, Generated.DownloadedFile downloadedFile)
        {
            HandleEvent(eventId,
                () => events.FileDownloaded.Publish(ThriftTypeConverter.ToClientDownloadedFile(downloadedFile)));
        }

        public void E_FileDeleted(long eventId, Generated.DeletedFile deletedFile)
        {
            HandleEvent(eventId,
                () => events.FileDeleted.Publish(ThriftTypeConverter.ToClientDeletedFile(deletedFile)));
        }

        public void E_UpdateAvailable(long eventId, Generated.UpdateAvailable updateAvailable)
        {
            HandleEvent(eventId,
                () => events.UpdateAvailable.Publish(ThriftTypeConverter.ToClientUpdateAvailable(updateAvailable)));
        }

        public void E_StorageEndpointTokenRequired(long eventId,
            Generated.StorageEndpointTokenRequiredMessage storageEndpointTokenRequiredMessage)
        {
            HandleEvent(eventId,
                () =>
                events.StorageEndpointTokenRequired.Publish(
                    ThriftTypeConverter.ToClientStorageEndpointTokenRequiredMessage(
                        storageEndpointTokenRequiredMessage)));
        }

        public void E_StorageEndpointCertificateRequired(long eventId, Generated.CertificateRequiredMessage message)
        {
            // The certificate-required and certificate-not-found events share one message type and
            // one conversion and differ only in the channel used.
            HandleEvent(eventId, () => events.StorageEndpointCertificateRequired.Publish(ThriftTypeConverter.ToClientType(message)));
        }

        public void E_StorageEndpointCertificateNotFound(long eventId, Generated.CertificateRequiredMessage message)
        {
            HandleEvent(eventId, () => events.StorageEndpointCertificateNotFound.Publish(ThriftTypeConverter.ToClientType(message)));
        }

        public void E_MigrateNestedSyncPoints(long eventId, Generated.MigrateNestedSyncPoints migrateNestedSyncPoints)
        {
            HandleEvent(eventId,
                () =>
                events.MigrateNestedSyncPoints.Publish(ThriftTypeConverter.ToClientMigrateNestedSyncPoints(migrateNestedSyncPoints)));
        }

        /// <summary>
        /// Closing the transport makes the pending Process call in Run fail, which sends Run down
        /// its reconnect path. It does nothing when transport is null.
        /// </summary>
        public void CloseSocketForTestingReconnect()
        {
            // Takes the same lock that Run holds while reconnecting, so it waits if a reconnect is
            // already under way.
            lock (sync)
            {
                if (transport != null)
                {
                    try
                    {
                        // Close errors are ignored because the only goal is to break the current
                        // connection.
                        transport.Close();
                    }
                    catch
                    {
                    }
                }
            }
        }

        public void E_IsOverQuota(long eventId, Generated.OverQuotaEventArgs overQuotaEventArgs)
        {
            HandleEvent(eventId, () => events.IsOverQuota.Publish(ThriftTypeConverter.ToClientOverQuotaEventArgs(overQuotaEventArgs)));
        }

        public void E_UploadFailed(long eventId, Generated.UploadFailedEventArgs uploadFailedEventArgs)
        {
            HandleEvent(eventId, () => events.UploadFailed.Publish(ThriftTypeConverter.ToClientUploadFailedEventArgs(uploadFailedEventArgs)));
        }

        public void E_SyncpointsOnExternalDrive(long eventId, List<Generated.SyncPoint> syncpointsOnExternalDrives)
        {
            // Publishes a List rather than an array, with each sync point converted the same way
            // as in the single sync point events.
            HandleEvent(eventId,
                () => events.SyncPointsOnExternalDrive.Publish(syncpointsOnExternalDrives.Select(e => ThriftTypeConverter.ToClientSyncPoint(e)).ToList()));
        }

        public void E_UpgradeToPolicyExclusions(long eventId)
        {
            HandleEvent(eventId,
                () => events.UpgradeToPolicyExclusions.Publish(null));
        }

        public void E_DisplayExcludedByAdminPolicy(long eventId)
        {
            HandleEvent(eventId,
                () => events.DisplayExcludedByAdminPolicy.Publish(null));
        }

        public void E_DisplayManage(long eventId, string path)
        {
            HandleEvent(eventId,
                () => events.DisplayManage.Publish(path));
        }

        public void E_DisplayIncludeFile(long eventId, Generated.IncludePathMessage message)
        {
            // Include-path conversions also need the service locator, for both the file and folder
            // variants.
            HandleEvent(eventId,
                () => events.DisplayIncludeFile.Publish(ThriftTypeConverter.ToClientIncludePathMessage(message, serviceLocator)));
        }

        public void E_DisplayExcludeFolder(long eventId, string path)
        {
            HandleEvent(eventId,
                () => events.DisplayExcludeFolder.Publish(path));
        }

        public void E_DisplayIncludeFolder(long eventId, Generated.IncludePathMessage message)
        {
            HandleEvent(eventId,
                () => events.DisplayIncludeFolder.Publish(ThriftTypeConverter.ToClientIncludePathMessage(message, serviceLocator)));
        }

        public void E_DisplayHelpUrl(long eventId)
        {
            HandleEvent(eventId,
                () => events.DisplayHelpUrl.Publish(null));
        }

        public void E_FileSystemItemStatesChanged(long eventId, List<Generated.FileSystemItemChangedEventArgs> itemChangedEventArgs)
        {
            // Publishes one array holding every changed item from the call, so a single event
            // carries the whole batch.
            HandleEvent(eventId,
                () => events.FileSystemItemStateChanged.Publish(itemChangedEventArgs.Select(args => ThriftTypeConverter.ToClientSystemItemChangedEventArgs(args)).ToArray()));
        }

        public void E_ClientStarted(long eventId, Generated.ClientStartedMessage clientStartedMessage)
        {
            HandleEvent(eventId,
                () => events.ClientStarted.Publish(ThriftTypeConverter.ToClientClientStartedMessage(clientStartedMessage)));
        }

        public void E_DisplayUI(long eventId)
        {
            HandleEvent(eventId,
                () => events.DisplayUI.Publish(null));
        }

        public void E_DisplayCanNotFavorite(long eventId,
            Generated.CanNotFavoriteEventArgs canNotFavoriteEventArgs)
        {
            // The payload is converted and published on the DisplayCanNotFaforite channel.
            HandleEvent(eventId,
                () => events.DisplayCanNotFaforite.Publish(ThriftTypeConverter.ToClientCanNotFavoriteEventArgs(canNotFavoriteEventArgs)));
        }

        public void E_DisplayFavoriteLowFreeSpace(long eventId, string path)
        {
            HandleEvent(eventId,
                () => events.DisplayFavoriteLowFreeSpace.Publish(path));
        }

        public void E_DisplayNotPartOfASyncPoint(long eventId, string path)
        {
            HandleEvent(eventId,
                () => events.DisplayNotPartOfASyncPoint.Publish(path));
        }

        public void E_BrowseSyncPointOnline(long eventId, Generated.BrowseSyncpointDetails browseSyncpointDetails)
        {
            HandleEvent(eventId,
                () => events.BrowseSyncPointOnline.Publish(ThriftTypeConverter.ToBrowseSyncpointDetails(browseSyncpointDetails)));
        }

        public void E_DisplayDeleteSyncPointUI(long eventId, Generated.SyncPoint syncPoint)
        {
            HandleEvent(eventId, () => events.DisplayDeleteSyncPointUI.Publish(ThriftTypeConverter.ToClientSyncPoint(syncPoint)));
        }

        public void E_UnMapSyncPointWithConfirmation(long eventId, Generated.SyncPoint syncPoint)
        {
            HandleEvent(eventId, () => events.UnMapSyncPointWithConfirmation.Publish(ThriftTypeConverter.ToClientSyncPoint(syncPoint)));
        }

        public void E_DisplayNotConnectedToNetwork(long eventId)
        {
            HandleEvent(eventId,
                () => events.DisplayNotConnectedToNetwork.Publish(null));
        }

        public void E_BandwidthProfileChanged(long eventId, Generated.BandwidthProfile bandwidthProfile)
        {
            HandleEvent(eventId, () => events.BandwidthProfileChanged.Publish(ThriftTypeConverter.ToClientType(bandwidthProfile)));
        }

        public void E_OpenFileInOfficeOnline(long eventId, Generated.OpenFileInOfficeOnlineEventArgs args)
        {
            HandleEvent(eventId, () => events.OpenFileInOfficeOnline.Publish(ThriftTypeConverter.ToClientType(args)));
        }

        public void E_DisplayManageParticipants(long eventId, Generated.SyncPoint syncPoint)
        {
            HandleEvent(eventId, () => events.DisplayManageParticipants.Publish(ThriftTypeConverter.ToClientSyncPoint(syncPoint)));
        }

        public void E_FileLocked(long eventId, Generated.FileLockEventArgs fileLockEventArgs)
        {
            // The locked, lock-updated and unlocked events share one payload type and ToClient
            // overload and differ only in the channel.
            HandleEvent(eventId, () => events.FileLocked.Publish(ThriftTypeConverter.ToClient(fileLockEventArgs)));
        }

        public void E_FileLockUpdated(long eventId, Generated.FileLockEventArgs fileLockEventArgs)
        {
            HandleEvent(eventId, () => events.FileLockUpdated.Publish(ThriftTypeConverter.ToClient(fileLockEventArgs)));
        }

        public void E_FileUnlocked(long eventId, Generated.FileLockEventArgs fileLockEventArgs)
        {
            HandleEvent(eventId, () => events.FileUnlocked.Publish(ThriftTypeConverter.ToClient(fileLockEventArgs)));
        }

        public void E_FileUnlockRequested(long eventId, Generated.FileLockRequestEventArgs fileLockRequestEventArgs)
        {
            HandleEvent(eventId, () => events.FileUnlockRequested.Publish(ThriftTypeConverter.ToClient(fileLockRequestEventArgs)));
        }

        public void E_MachineTimeChanged(long eventId)
        {
            HandleEvent(eventId, () => events.MachineTimeChanged.Publish(null));
        }

        public void E_SystemSettingsChanged(long eventId, Generated.SystemSettingsChangedEventArgs systemSettingsChangedEventArgs)
        {
            // Follows the same id check and convert-then-publish pattern as the other handlers.
            HandleEvent(eventId, () => events.SystemSettingsChanged.Publish(ThriftTypeConverter.ToClient(systemSettingsChangedEventArgs)));
        }
    }
}
