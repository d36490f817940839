/*
 * Pushes client events to a connected peer over Thrift, and lets a peer that reconnects carry on
 * where a broken connection stopped. RunProtocol first asks the peer for a reconnect id. If that
 * id names a live sender in the shared registry, the new transport is handed to that sender
 * through ResumeWith and this connection ends. Otherwise this sender registers itself and
 * subscribes to every event channel on its own fiber. Each event goes out through SendEvent, which
 * numbers it, bounds the call with the timeout, and after a failure waits on sync for a resume
 * pulse before retrying; a sender that gets no resume in time tears itself down and raises
 * RecieverTimedOut.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;
using log4net;
using Retlang.Channels;
using Thrift.Protocol;
using Thrift.Transport;
using Dordalor.Client.Bandwidth;
using Dordalor.Client.Exclude;
using Dordalor.Client.Events;
using Dordalor.Client.OS;
using Dordalor.Client.Service.Thrift.Generated;
using Dordalor.Client.Sync;

#pragma warning disable 1591

namespace Dordalor.Client.Service.Thrift
{
    [SuppressMessage("Microsoft.Reliability", "CA2006:UseSafeHandleToEncapsulateNativeResources", Justification = "Rolling upgrade project adds Open SSL object so this cant have the internal handle. We can remove this suppression at the end of that project.")]
    public class ThriftEventsSender : ThriftIncomingConnection
    {
        /// <summary>
        /// Used twice: as the limit on each Thrift call in SendEvent, and as the time SendEvent
        /// waits for a resume pulse after a failed send.
        /// </summary>
        readonly TimeSpan timeout;
        /// <summary>
        /// Source of every channel that RunProtocol subscribes to; the sender only forwards what
        /// these channels publish.
        /// </summary>
        readonly Events events;
        /// <summary>
        /// Counts failed attempts for one event within a single SendEvent call, so a peer that
        /// keeps reconnecting and failing cannot hold that call in its retry loop for more than
        /// five failures.
        /// </summary>
        const int MAX_SEND_EVENT_TRIES = 5;

        public ThriftEventsSender(ServiceLocator serviceLocator, Events events,
            string token, TcpClient tcpClient, Action connectionClosedCallback, TimeSpan timeout)
            : base(serviceLocator, token, tcpClient, connectionClosedCallback)
        {
            log = LogManager.GetLogger(typeof(ThriftEventsSender));
            this.timeout = timeout;
            this.events = events;
            // Each sender gets its own fiber, so its subscription callbacks run one at a time and
            // in publish order.
            fiber = serviceLocator.Threading.CreateNewFiber(this);
        }

        /// <summary>
        /// Every use of disposables and every SendEvent call runs on this fiber: the subscriptions
        /// deliver here, RunProtocol and Dispose_Int enqueue their work here, and SendEvent's
        /// teardown runs inside a callback. That is why the list needs no lock.
        /// </summary>
        readonly Retlang.Fibers.IFiber fiber;
        /// <summary>
        /// Replaced by ResumeWith. The send lambdas read this field when they run, so a retry after
        /// a resume goes to the new peer's client.
        /// </summary>
        Dordalor.Client.Service.Thrift.Generated.Events.Iface client;
        List<IDisposable> disposables = new List<IDisposable>();
        /// <summary>
        /// Shared by every sender. Entries are added once a new connection is set up, and removed
        /// after a sender gives up waiting for a resume or is disposed.
        /// </summary>
        static readonly Dictionary<Guid, ThriftEventsSender> existingSenders = new Dictionary<Guid, ThriftEventsSender>();
        /// <summary>
        /// Random per sender. It is sent to the peer in EventsRunning, and a later connection that
        /// returns it through E_GetReconnectId is routed to this sender.
        /// </summary>
        readonly Guid reconnectId = Guid.NewGuid();
        public Guid ReconnectId { get { return reconnectId; } }
        /// <summary>
        /// Read by every send lambda when it runs and incremented once per SendEvent call, so
        /// retries of one event reuse its number. The first event sent, EventsRunning, carries
        /// long.MinValue + 1.
        /// </summary>
        long eventId = long.MinValue;

        protected override void RunProtocol(TProtocol protocol)
        {
            // The client is built before the registry lock is taken because the reconnect check
            // below needs a round trip to the peer.
            client = new Dordalor.Client.Service.Thrift.Generated.Events.Client(protocol);
            // The lookup and the registration at the end of this block happen under the same lock,
            // so two connections cannot interleave them.
            lock (existingSenders)
            {
                Guid newReconnectId;
                try
                {
                    // A null reply becomes an empty array. Any length other than 16 skips resuming
                    // and treats the peer as new, which also keeps the Guid constructor from
                    // receiving a wrong-sized array.
                    var bytes = client.E_GetReconnectId() ?? new byte[] { };
                    if (bytes.Length == 16)
                    {
                        newReconnectId = new Guid(bytes);
                        if (existingSenders.TryGetValue(newReconnectId, out var existingSender))
                        {
                            log.DebugFormat("Resuming: {0} from {1}", newReconnectId, remoteEndPointName);
                            // The existing sender takes over the transport, socket, TCP client and
                            // Thrift client, and any SendEvent it has blocked in Monitor.Wait is
                            // woken to retry on them.
                            existingSender.ResumeWith(transport, tcpClient, socket, client);
                            // This connection drops its references to the handed-over objects,
                            // which now belong to the resumed sender.
                            transport = null;
                            socket = null;
                            tcpClient = null;
                            remoteEndPointName = "Resuming: " + remoteEndPointName;
                            // This connection object ends here. It never registers or subscribes;
                            // only the resumed sender keeps serving the peer.
                            connectionClosedCallback();
                            lock (sync)
                            {
                                running = false;
                                Thread.MemoryBarrier();
                            }
                            return;
                        }
                        log.WarnFormat("Could not resume: {0} from {1}", newReconnectId, remoteEndPointName);
                    }
                }
                catch (Exception ex)
                {
                    // Any failure during the reconnect exchange ends this connection without
                    // registering it.
                    log.Warn("Exception attempting to resend events from a broken socket", ex);
                    lock (sync)
                    {
                        connectionClosedCallback();
                        running = false;
                        Thread.MemoryBarrier();
                    }
                    return;
                }
                log.InfoFormat("New connection: {0} from {1}", reconnectId, remoteEndPointName);
                // Reached when the peer sent no usable id, or an id that matches no live sender.
                // In both cases this sender becomes resumable under its own reconnectId.
                existingSenders[ReconnectId] = this;
            }

            // Subscribing on the fiber means events published while this block runs queue behind
            // it, so EventsRunning is always the first event this sender delivers.
            fiber.Enqueue(() =>
            {
                disposables.Add(events.ApplicationStateChanged.Subscribe(fiber, _ => 
                    SendEvent("ApplicationStateChanged", () => client.E_ApplicationStateChanged(eventId))
                    ));
                disposables.Add(events.CredentialsExpired.Subscribe(fiber, _ => 
                    SendEvent("CredentialsExpired", () => client.E_CredentialsExpired(eventId))
                    ));
                disposables.Add(events.MachineUnlinked.Subscribe(fiber, invalidMachineMessage =>
                    SendEvent("MachineUnlinked", () => client.E_MachineUnlinked(
                            eventId,
                            invalidMachineMessage.ToThriftInvalidMachineMessage()))));
                disposables.Add(events.Quitting.Subscribe(fiber, _ => 
                    SendEvent("Quitting", () => client.E_Quitting(eventId))
                    ));
                disposables.Add(events.SyncPointAdded.Subscribe(fiber, syncPoint => SendEvent("SyncPointAdded",
                    () => client.E_SyncPointAdded(eventId,
                        syncPoint.ToThriftSyncPoint()))));
                disposables.Add(events.SyncPointDeleted.Subscribe(fiber, syncPoint => SendEvent("SyncPointDeleted",
                    () => client.E_SyncPointDeleted(eventId,
                        syncPoint.ToThriftSyncPoint()))));
                disposables.Add(events.SyncPointMapped.Subscribe(fiber, syncPoint => SendEvent("SyncPointMapped",
                    () => client.E_SyncPointMapped(eventId,
                        syncPoint.ToThriftSyncPoint()))));
                disposables.Add(events.SyncPointModified.Subscribe(fiber, syncPointModified => SendEvent(
                    "SyncPointModified",
                    () => client.E_SyncPointModified(eventId,
                        syncPointModified.ToThriftPointModified()))));
                disposables.Add(events.SyncPointUnMapped.Subscribe(fiber, syncPoint => SendEvent("SyncPointUnMapped",
                    () => client.E_SyncPointUnMapped(eventId,
                        syncPoint.ToThriftSyncPoint()))));
                disposables.Add(events.SyncPointImplicitlyMapped.Subscribe(fiber,
                    syncPoint => SendEvent("SyncPointImplicitlyMapped",
                        () => client.E_SyncPointImplicitlyMapped(eventId,
                            syncPoint.ToThriftSyncPoint()))));
                disposables.Add(events.SyncPointImplicitlyUnmapped.Subscribe(fiber,
                    syncPoint => SendEvent("SyncPointImplicitlyUnmapped",
                        () => client.E_SyncPointImplicitlyUnMapped(eventId,
                            syncPoint.ToThriftSyncPoint()))));
                disposables.Add(events.DisplayAdd.Subscribe(fiber, path => SendEvent("DisplayAdd",
                    () => client.E_DisplayAdd(eventId, path))));
                disposables.Add(events.DisplayShareFolder.Subscribe(fiber, path => SendEvent("DisplayShareFolder",
                    () => client.E_DisplayShareFolder(eventId, path))));
                disposables.Add(events.DisplaySharableLink.Subscribe(fiber, path => SendEvent("DisplaySharableLink",
                    () => client.E_DisplaySharableLink(eventId, path))));
                disposables.Add(events.DisplayExcludeFile.Subscribe(fiber, path => SendEvent("DisplayExcludeFile",
                    () => client.E_DisplayExcludeFile(eventId, path))));
                // The paths are copied into a list when the call runs, so a retry builds a new
                // list.
                disposables.Add(events.PathsExcludedStateChanged.Subscribe(fiber, paths => SendEvent("PathsExcluded",
                    () => client.E_PathsExcludedStateChanged(eventId, paths.ToList()))));
                disposables.Add(events.ExclusionAdded.Subscribe(fiber, exclusion =>
                    SendEvent("ExclusionAdded", () => client.E_ExclusionAdded(eventId, exclusion.ToThriftExclusion()))
                        ));
                disposables.Add(events.ExclusionsRemoved.Subscribe(fiber,
                    exclusions =>
                        SendEvent("ExclusionsRemoved",
                            () =>
                            client.E_ExclusionsRemoved(eventId,
                                exclusions.Select(e => e.ToThriftExclusion()).ToList()))));

                disposables.Add(events.DisplayAlertMessage.Subscribe(fiber,
                    alertMessage =>
                        SendEvent("DisplayAlertMessage", () => client.E_DisplayAlertMessage(eventId, alertMessage.ToThriftAlertMessage()))
                        ));
                disposables.Add(events.FileDownloaded.Subscribe(fiber,
                    downloadedFile =>
                        SendEvent("FileDownloaded", () => client.E_FileDownloaded(eventId, downloadedFile.ToThriftDownloadedFile()))
                        ));
                disposables.Add(events.FileDeleted.Subscribe(fiber,
                    deletedFile =>
                        SendEvent("FileDeleted", () => client.E_FileDeleted(eventId, deletedFile.ToThriftDeletedFile()))
                        ));
                disposables.Add(events.UpdateAvailable.Subscribe(fiber,
                    updateAvailable =>
                        SendEvent("UpdateAvailable", () => client.E_UpdateAvailable(eventId, updateAvailable.ToThriftUpdateAvailable()))
                        ));
                disposables.Add(events.StorageEndpointTokenRequired.Subscribe(fiber,
                    (storageEndpointTokenRequiredMessage) =>
                        SendEvent("StorageEndpointTokenRequired",
                            () => client.E_StorageEndpointTokenRequired(eventId, storageEndpointTokenRequiredMessage.ToThriftStorageEndpointTokenRequiredMessage()))
                        ));
                disposables.Add(events.StorageEndpointCertificateRequired.Subscribe(fiber,
                    msg =>
                        SendEvent("StorageEndpointCertificateRequired", () => client.E_StorageEndpointCertificateRequired(eventId, msg.ToThriftType()))
                        ));
                disposables.Add(events.StorageEndpointCertificateNotFound.Subscribe(fiber,
                    msg =>
                        SendEvent("StorageEndpointCertificateNotFound", () => client.E_StorageEndpointCertificateNotFound(eventId, msg.ToThriftType()))
                        ));
                disposables.Add(events.MigrateNestedSyncPoints.Subscribe(fiber,
                    migrateNestedSyncPoints =>
                        SendEvent("MigrateNestedSyncPoints",
                            () => client.E_MigrateNestedSyncPoints(eventId, migrateNestedSyncPoints.ToThrifMigrateNestedSyncPoints()))
                    ));
                disposables.Add(events.IsOverQuota.Subscribe(fiber,
                    overQuotaEventArgs =>
                        SendEvent("IsOverQuota", () => client.E_IsOverQuota(eventId, overQuotaEventArgs.ToThriftOverQuotaEventArgs()))
                    ));
                disposables.Add(events.UploadFailed.Subscribe(fiber,
                    uploadFailedEventArgs =>
                        SendEvent("UploadFailed", () => client.E_UploadFailed(eventId, uploadFailedEventArgs.ToThriftUploadFailedEventArgs()))
                    ));
                disposables.Add(events.SyncPointsOnExternalDrive.Subscribe(fiber,
                    syncpointsOnExternalDrive =>
                        SendEvent("SyncpointsOnExternalDrive",
                            () => client.E_SyncpointsOnExternalDrive(eventId, syncpointsOnExternalDrive.Select(e => e.ToThriftSyncPoint()).ToList()))
                    ));

                disposables.Add(events.UpgradeToPolicyExclusions.Subscribe(fiber,
                        _ =>
                            SendEvent("UpgradeToPolicyExclusions", () => client.E_UpgradeToPolicyExclusions(eventId))
                    ));
                disposables.Add(events.DisplayManage.Subscribe(fiber, path => SendEvent("DisplayManage",
                    () => client.E_DisplayManage(eventId, path))));
                disposables.Add(events.DisplayIncludeFile.Subscribe(fiber,
                    (message) =>
                    SendEvent("DisplayIncludeFile",
                        () => client.E_DisplayIncludeFile(eventId, message.ToThriftIncludePathMessage()))));
                disposables.Add(events.DisplayExcludeFolder.Subscribe(fiber,
                    (path) =>
                    SendEvent("DisplayExcludeFolder",
                        () => client.E_DisplayExcludeFolder(eventId, path))));
                disposables.Add(events.DisplayIncludeFolder.Subscribe(fiber,
                    (message) =>
                    SendEvent("DisplayIncludeFolder",
                        () => client.E_DisplayIncludeFolder(eventId, message.ToThriftIncludePathMessage()))));
                // The path argument is ignored; the peer receives only the event number.
                disposables.Add(events.DisplayHelpUrl.Subscribe(fiber,
                    (path) =>
                    SendEvent("DisplayHelpUrl",
                        () => client.E_DisplayHelpUrl(eventId))));
                disposables.Add(events.FileSystemItemStateChanged.Subscribe(fiber,
                    itemsChangedEventArgs =>
                            {
                                // Unlike the other handlers, the conversion runs once, before
                                // SendEvent, so retries resend the same converted list instead of
                                // converting again.
                                var thriftItemsChangedEventArgs = itemsChangedEventArgs
                                    .Select(args => args.ToThriftFileSystemItemChangedEventArgs()).ToList();
                                SendEvent("FileSystemItemStatesChanged",
                                          () => client.E_FileSystemItemStatesChanged(eventId,thriftItemsChangedEventArgs));
                            }
                    ));
                // As with DisplayHelpUrl, the payload is not forwarded.
                disposables.Add(events.DisplayUI.Subscribe(fiber,
                (path) =>
                SendEvent("DisplayUI",
                    () => client.E_DisplayUI(eventId))));
                disposables.Add(events.DisplayCanNotFaforite.Subscribe(fiber,
                    (canNotFavoriteEventArgs) =>
                        SendEvent("DisplayCanNotFaforite",
                            () =>
                                client.E_DisplayCanNotFavorite(eventId,
                                    canNotFavoriteEventArgs.ToThriftCanNotFavoriteEventArgs()))));
                disposables.Add(events.DisplayCanNotExcludeDefaultSyncpointLocation.Subscribe(fiber, (_) =>
                    SendEvent("DisplayCanNotExcludeDefaultSyncpointLocation", () => client.E_DisplayCanNotExcludeDefaultSyncpointLocation(eventId))));
                disposables.Add(events.DisplayExcludedByAdminPolicy.Subscribe(fiber, (_) =>
                    SendEvent("DisplayExcludedByAdminPolicy", () => client.E_DisplayExcludedByAdminPolicy(eventId))));
                disposables.Add(events.DisplayFavoriteLowFreeSpace.Subscribe(fiber, (path) =>
                    SendEvent("DisplayFavoriteLowFreeSpace", () => client.E_DisplayFavoriteLowFreeSpace(eventId, path))));
                disposables.Add(events.DisplayNotPartOfASyncPoint.Subscribe(fiber, (path) =>
                    SendEvent("DisplayNotPartOfASyncPoint", () => client.E_DisplayNotPartOfASyncPoint(eventId, path))));
                disposables.Add(events.UnMapSyncPointWithConfirmation.Subscribe(fiber,
                    (syncPoint) =>
                        SendEvent("DisplayUnmapConfirmation",
                            () =>
                                client.E_UnMapSyncPointWithConfirmation(eventId, syncPoint.ToThriftSyncPoint()))));
                disposables.Add(events.DisplayNotConnectedToNetwork.Subscribe(fiber,
                    (_) =>
                        SendEvent("DisplayNotConnectedToNetwork",
                            () => client.E_DisplayNotConnectedToNetwork(eventId))));
                disposables.Add(events.ClientStarted.Subscribe(fiber,
                    (m) =>
                        SendEvent("ClientStarted",
                            () => client.E_ClientStarted(eventId, m.ToThriftClientStartedMessage()))));
                disposables.Add(events.BrowseSyncPointOnline.Subscribe(fiber, (browseSyncpointDetails) =>
                    SendEvent("BrowseSyncPointOnline",
                        () => client.E_BrowseSyncPointOnline(eventId, browseSyncpointDetails.ToThriftBrowseSyncpointDetails()))));
                disposables.Add(events.DisplayDeleteSyncPointUI.Subscribe(fiber, (syncPoint) =>
                    SendEvent("DisplayDeleteSyncPointUI", () => client.E_DisplayDeleteSyncPointUI(eventId, syncPoint.ToThriftSyncPoint()))));
                // A null profile is passed on as null instead of being converted.
                disposables.Add(events.BandwidthProfileChanged.Subscribe(fiber, (profile) =>
                    SendEvent("BandwidthProfileChanged", () => client.E_BandwidthProfileChanged(eventId, profile?.ToThriftType()))));
                disposables.Add(events.OpenFileInOfficeOnline.Subscribe(fiber, (args) =>
                    SendEvent("OpenFileInOfficeOnline", () => client.E_OpenFileInOfficeOnline(eventId, args.ToThriftType()))));
                disposables.Add(events.DisplayManageParticipants.Subscribe(fiber,
                    (syncPoint) =>
                        SendEvent("DisplayManageParticipants",
                            () => client.E_DisplayManageParticipants(eventId, syncPoint.ToThriftSyncPoint()))));
                disposables.Add(events.FileLocked.Subscribe(fiber,
                    (fileLockEventArgs) =>
                        SendEvent("FileLocked",
                            () => client.E_FileLocked(eventId, fileLockEventArgs.ToThrift()))));
                disposables.Add(events.FileLockUpdated.Subscribe(fiber,
                    (fileLockEventArgs) =>
                        SendEvent("FileLockUpdated",
                            () => client.E_FileLockUpdated(eventId, fileLockEventArgs.ToThrift()))));
                disposables.Add(events.FileUnlocked.Subscribe(fiber,
                    (fileLockEventArgs) =>
                        SendEvent("FileUnlocked",
                            () => client.E_FileUnlocked(eventId, fileLockEventArgs.ToThrift()))));
                disposables.Add(events.FileUnlockRequested.Subscribe(fiber,
                    (fileLockRequestEventArgs) =>
                        SendEvent("FileUnlockRequested",
                            () => client.E_FileUnlockRequested(eventId, fileLockRequestEventArgs.ToThrift()))));
                disposables.Add(events.MachineTimeChanged.Subscribe(fiber, (_) => SendEvent("MachineTimeChanged",
                    () => client.E_MachineTimeChanged(eventId))));
                disposables.Add(events.SystemSettingsChanged.Subscribe(fiber,
                    (systemSettingsChangedEventArgs) =>
                        SendEvent("SystemSettingsChanged",
                            () => client.E_SystemSettingsChanged(eventId, systemSettingsChangedEventArgs.ToThrift()))));

                // Gives the peer the reconnect id it must present through E_GetReconnectId to
                // resume this sender after a broken connection.
                SendEvent("EventsRunning", () => client.E_EventsRunning(eventId, ReconnectId.ToByteArray()));
            });
        }

        /// <summary>
        /// Delivers one event, retrying after failures. A failure closes the connection and waits
        /// up to timeout for ResumeWith or Dispose_Int to pulse sync before the next try. A
        /// timed-out call, or a wait that ends with no pulse, leads to teardown. Example with a 10
        /// s timeout: a call throws, and a resume arrives after 3 s, so the call is retried on the
        /// new client with the same event number. If nothing arrives within 10 s, the sender
        /// disposes its subscriptions and unregisters.
        /// </summary>
        void SendEvent(string eventName, Action action)
        {
            // Incremented outside the lock but read by the lambda inside it. Both happen on the
            // fiber, so no other send can change the number between tries.
            Interlocked.Increment(ref eventId);
            // Holding sync keeps ResumeWith from swapping the transport and client mid-send.
            // Monitor.Wait below releases it so that ResumeWith can enter.
            lock (sync)
            {
                var sendEventTries = 0;
                do
                {
                    Exception exception;
                    try
                    {
                        // When the connection is no longer running, the event is dropped and the
                        // method returns without sending.
                        if (running)
                        {
                            // The call runs as a task so that a blocking Thrift call can be
                            // bounded by Wait(timeout). A task that times out is not cancelled and
                            // may still finish later.
                            var task = new System.Threading.Tasks.Task(action);
                            task.Start();
                            // A timeout leaves the loop at once, skipping the wait for a resume,
                            // and goes straight to teardown.
                            if (!task.Wait(timeout))
                            {
                                log.WarnFormat("Timeout sending event: {0} ({1})", eventName, reconnectId);
                                break;
                            }
                        }
                        return;
                    }
                    catch (Exception ex)
                    {
                        // An exception thrown by the action reaches here through task.Wait,
                        // wrapped in an AggregateException.
                        log.Warn(string.Format("Error sending event: {0} ({1})", eventName, reconnectId), ex);
                        exception = ex;
                    }
                    // The only way to reach this point is through the catch block, so the
                    // connection is closed only after an exception.
                    CloseConnections();
                    sendEventTries++;
                    // After the fifth exception the method logs and returns for this event alone.
                    // The teardown after the loop does not run on this path, so the subscriptions
                    // stay in place.
                    if (sendEventTries >= MAX_SEND_EVENT_TRIES)
                    {
                        var errorMessage = string.Format("Too many errors trying to send event: {0}", eventName);
                        if (exception != null)
                            log.Error(errorMessage, exception);
                        else
                            log.Error(errorMessage);
                        return;
                    }
                } while (Monitor.Wait(sync, timeout));

                // Reached after a send timeout, or when Monitor.Wait returned false because no
                // pulse came within timeout.
                foreach (var disposable in disposables)
                {
                    disposable.Dispose();
                }
                //we didnt get a resume in time...
                if (transport != null)
                {
                    try
                    {
                        transport.Close();
                    }
                    catch (Exception ex)
                    {
                        log.Warn("Exception closing a dead transport", ex);
                    }
                    transport = null;
                }
                // Runs while sync is still held, so no resume can slip in between teardown and
                // running becoming false.
                connectionClosedCallback();
                running = false;
                Thread.MemoryBarrier();

                // The handler is copied to a local first, so a concurrent unsubscribe cannot null
                // it between the check and the call.
                var handler = RecieverTimedOut;
                if (handler != null)
                    handler(this);
            }
            // Taken only after sync is released. RunProtocol holds this lock and then takes a
            // sender's sync inside ResumeWith, so taking both here in the reverse order could
            // deadlock.
            lock (existingSenders)
                existingSenders.Remove(ReconnectId);
        }

        /// <summary>
        /// Raised only from SendEvent's teardown path, while sync is held, when no resume arrived
        /// in time.
        /// </summary>
        public event Action<ThriftEventsSender> RecieverTimedOut;

        /// <summary>
        /// Called from another connection's RunProtocol while that call holds the registry lock. It
        /// replaces this sender's connection objects with the new peer's.
        /// </summary>
        void ResumeWith(TTransport transport, TcpClient tcpClient, TSocket socket, Dordalor.Client.Service.Thrift.Generated.Events.Iface client)
        {
            lock (sync)
            {
                // The old connection is closed before its fields are overwritten.
                CloseConnections();
                this.transport = transport;
                this.tcpClient = tcpClient;
                remoteEndPointName = tcpClient.Client.RemoteEndPoint.ToString();
                this.socket = socket;
                this.client = client;
                // Wakes a SendEvent blocked in Monitor.Wait, which then retries its event on the
                // new client. If no send is waiting, the pulse has no effect and the next event
                // simply uses the new connection.
                Monitor.Pulse(sync);
                log.DebugFormat("Resumed with {0}", remoteEndPointName);
            }
        }
        protected override void Dispose_Int()
        {
            // Wakes any SendEvent blocked in Monitor.Wait, so it does not sit out the full
            // timeout.
            Monitor.Pulse(sync);
            // Queued on the fiber so the subscriptions are disposed on the thread that owns
            // disposables, after any callbacks already queued there.
            fiber.Enqueue(() =>
            {
                foreach (var disposable in disposables)
                {
                    disposable.Dispose();
                }
                lock (existingSenders)
                    existingSenders.Remove(ReconnectId);
            });
        }
    }
}
