/*
 * Connects the local client to its websocket event servers, in both directions. Local file-in-use
 * changes, file locks and file-status subscription requests enter through the public methods. They
 * are queued on Retlang channels and handled on the fiber that Initialize creates, where they
 * become JSON messages. Incoming bytes from the websocket client manager are deserialized and
 * checked, then published onto the matching serviceLocator.Events channels. The route tables and
 * per-server file-in-use sequencers are only touched from that fiber. Initialize must run before
 * any other call, because Retlang channels drop messages that have no subscriber yet.
 */
using Newtonsoft.Json;
using Retlang.Fibers;
using Retlang.Channels;
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using Dordalor.Client.Cache;
using Dordalor.Client.InUseNotifications;
using Dordalor.Client.NewsFeed;
using Dordalor.Client.Storage;
using Dordalor.Client.Sync;
using Dordalor.Client.EntryPoint;
using Dordalor.Client.Network;
using Dordalor.Client.Startup;
using Retlang.Core;
using Dordalor.Client.Hash;
using System.Globalization;

namespace Dordalor.Client.Events
{
    /// <summary>
    /// Until Initialize runs, fiber and serviceLocator are null, so Disconnect would throw
    /// NullReferenceException and queued work would never be handled.
    /// </summary>
    public sealed class EventConnection : IEventConnection, IInitializable
    {
        /// <summary>
        /// Carries one local file-in-use change from PublishFileInUse over to HandleFileInUseEvent
        /// on the fiber; the status has already been converted to the wire-level FileInUseEvent.
        /// </summary>
        private sealed class FileInUseEventData
        {
            public FileInUseEventData(SyncPointId syncPointId,
                long cloudFileId,
                FileInUseEvent @event,
                DateTime eventTimeStamp)
            {
                SyncPointId = syncPointId;
                CloudFileId = cloudFileId;
                Event = @event;
                EventTimestamp = eventTimeStamp;
            }

            public long CloudFileId { get; private set; }
            public SyncPointId SyncPointId { get; private set; }
            public FileInUseEvent Event { get; private set; }
            public DateTime EventTimestamp { get; private set; }
        }

        /// <summary>
        /// Mapped to MessageType.Subscribe or MessageType.Unsubscribe by ConvertToMessageType when
        /// the subscription message is built.
        /// </summary>
        private enum SubscriptionAction
        {
            Subscribe,
            Unsubscribe
        }

        /// <summary>
        /// Queued by SubscribeFileInUse and EndSubscribeFileInUse and consumed by
        /// HandleFileInUseSubscription on the fiber.
        /// </summary>
        private sealed class FileInUseSubscriptionData
        {
            public FileInUseSubscriptionData(SyncPointId syncPointId, long cloudFileId, SubscriptionAction action)
            {
                SyncPointId = syncPointId;
                CloudFileId = cloudFileId;
                Action = action;
            }

            public long CloudFileId { get; private set; }
            public SyncPointId SyncPointId { get; private set; }
            public SubscriptionAction Action { get; private set; }
        }

        /// <summary>
        /// Holds the PublishFileLock arguments until the fiber sends them; CreateFileLockMessage
        /// reads only StartDateUtc and ExpiresAtUtc from FileLock.
        /// </summary>
        private sealed class OutgoingFileLockEventArgs
        {
            public OutgoingFileLockEventArgs(SyncPointId syncPointId, long cloudFileId, FileLockEvent @event, FileLock fileLock, DateTime eventTimeUtc)
            {
                SyncPointId = syncPointId;
                CloudFileId = cloudFileId;
                Event = @event;
                FileLock = fileLock;
                EventTimeUtc = eventTimeUtc;
            }

            public long CloudFileId { get; }
            public SyncPointId SyncPointId { get; }
            public FileLockEvent Event { get; }
            public FileLock FileLock { get; }
            public DateTime EventTimeUtc { get; }
        }

        private readonly IMessageSerializer messageSerializer;
        private readonly Func<string> messageIdentifierFactory;
        /// <summary>
        /// One sequencer per event server id, created on first use by GetSequencerForEventServerId;
        /// on connection close a sequencer is cleared but stays in this dictionary.
        /// </summary>
        private readonly IDictionary<Guid, FileInUseSequencer> fileInUseSequencers = new Dictionary<Guid, FileInUseSequencer>();
        /// <summary>
        /// Route cache from sync point to event server, filled by TryGetEventServerId and by
        /// approved subscription responses, and emptied by Disconnect. It lets a sync point that
        /// has left SyncPointSet still reach its server.
        /// </summary>
        private readonly Dictionary<SyncPointId, Guid> syncpointIdToEventServerIds = new Dictionary<SyncPointId, Guid>();
        /// <summary>
        /// These channels move calls from any thread onto the fiber, so the dictionaries above are
        /// only read and written there.
        /// </summary>
        private readonly IChannel<FileInUseEventData> fileInUseEventChannel = new Channel<FileInUseEventData>();
        private readonly IChannel<FileInUseSubscriptionData> fileInUseSubscriptionChannel = new Channel<FileInUseSubscriptionData>();
        private readonly IChannel<OutgoingFileLockEventArgs> outgoingFileLockEventChannel = new Channel<OutgoingFileLockEventArgs>();

        private IFiber fiber;
        private ServiceLocator serviceLocator;

        private static readonly ILog log = LogManager.GetLogger(typeof(EventConnection));

        /// <summary>
        /// Throws ArgumentException for any value outside the two enum members, for example an
        /// integer cast to SubscriptionAction.
        /// </summary>
        private static MessageType ConvertToMessageType(SubscriptionAction subscriptionAction)
        {
            switch (subscriptionAction)
            {
                case SubscriptionAction.Subscribe:
                    return MessageType.Subscribe;
                case SubscriptionAction.Unsubscribe:
                    return MessageType.Unsubscribe;
                default:
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Unrecognized subscription action: {0}", subscriptionAction), "subscriptionAction");
            }
        }

        /// <summary>
        /// Runs on the caller's thread inside PublishFileInUse, so an unknown status throws to that
        /// caller and nothing is queued.
        /// </summary>
        private static FileInUseEvent ConvertToFileInUseEvent(FileInUseStatus value)
        {            
            switch (value)
            {
                case FileInUseStatus.Opened:
                    return FileInUseEvent.Open;

                case FileInUseStatus.Edited:
                    return FileInUseEvent.Edit;

                case FileInUseStatus.Closed:
                    return FileInUseEvent.Close;

                default:
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Unrecognized file in use status: {0}", value));
            }
        }

        /// <summary>
        /// Message identifiers default to fresh GUID strings from CreateMessageIdentifier.
        /// </summary>
        public EventConnection() : this(CreateMessageIdentifier, new MessageSerializer())
        {
        }

        /// <summary>
        /// Neither argument is checked for null; a null factory or serializer fails only when a
        /// message is first built, sent or parsed.
        /// </summary>
        public EventConnection(Func<string> messageIdentifierFactory, IMessageSerializer messageSerializer)
        {
            this.messageIdentifierFactory = messageIdentifierFactory;
            this.messageSerializer = messageSerializer;
        }

        public void Initialize(ServiceLocator serviceLocator)
        {
            // The fiber has to exist before the subscriptions below, since each of them delivers
            // onto it.
            fiber = serviceLocator.Threading.CreateNewFiber(this);
            this.serviceLocator = serviceLocator;

            // SubscribeOnce means only the first SessionStarted opens the connections or updates
            // the tokens; later sessions don't trigger it from here.
            serviceLocator.Sync.SessionStarted.SubscribeOnce(fiber, _ => serviceLocator.Events.WebSocketClientManager.OpenAllConnectionsOrUpdateTokens());

            // Incoming raw frames and connection-close notices from every event server connection
            // arrive on the fiber through these two subscriptions.
            serviceLocator.Events.WebSocketClientManager.PublicMessageChannel.Subscribe(fiber, HandleConnectionMessageEvent);
            serviceLocator.Events.WebSocketClientManager.PublicConnectionCloseEventChannel.Subscribe(fiber, HandleConnectionCloseEvent);

            // Local requests published by the public methods are handled from here on, in the
            // order they were queued.
            fileInUseEventChannel.Subscribe(fiber, HandleFileInUseEvent);
            fileInUseSubscriptionChannel.Subscribe(fiber, HandleFileInUseSubscription);
            outgoingFileLockEventChannel.Subscribe(fiber, HandleOutgoingFileLockEvent);

            log.DebugFormat(CultureInfo.InvariantCulture, "Local client identification: Machine = '{0}', User = '{1}'",
                this.serviceLocator.Settings.RegistrySettings.MachineId, this.serviceLocator.Settings.RegistrySettings.UserId);
        }

        /// <summary>
        /// Returns at once; the request is sent, or cancelled with the mediator, later on the fiber
        /// by HandleFileInUseSubscription.
        /// </summary>
        public void SubscribeFileInUse(SyncPointId syncPointId, long cloudFileId)
        {
            fileInUseSubscriptionChannel.Publish(new FileInUseSubscriptionData(syncPointId, cloudFileId, SubscriptionAction.Subscribe));
        }

        /// <summary>
        /// Enqueued rather than run inline, so work already queued on the fiber still runs first.
        /// After the route cache is cleared, routing depends only on SyncPointSet until new
        /// responses refill it.
        /// </summary>
        public void Disconnect()
        {
            fiber.Enqueue(() =>
            {
                serviceLocator.Events.WebSocketClientManager.Disconnect();
                syncpointIdToEventServerIds.Clear();
            });            
        }

        /// <summary>
        /// Queues an Unsubscribe; if no live connection exists when it is handled, the mediator
        /// gets CancelSubscription just as for a Subscribe.
        /// </summary>
        public void EndSubscribeFileInUse(SyncPointId syncPointId, long cloudFileId)
        {
            fileInUseSubscriptionChannel.Publish(new FileInUseSubscriptionData(syncPointId, cloudFileId, SubscriptionAction.Unsubscribe));
        }

        /// <summary>
        /// The status conversion happens here, on the calling thread, before the event is queued.
        /// </summary>
        public void PublishFileInUse(SyncPointId syncPointId, long cloudFileId, FileInUseStatus status, DateTime eventTimestamp)
        {
            fileInUseEventChannel.Publish(new FileInUseEventData(syncPointId, cloudFileId, ConvertToFileInUseEvent(status), eventTimestamp));
        }

        /// <summary>
        /// The bool payload is ignored. When a connection closes, that server's sequence state and
        /// the in-use mediator's state for it are cleared, so numbering starts again after a
        /// reconnect. A sequencer is created first if none existed.
        /// </summary>
        private void HandleConnectionCloseEvent(ChannelMessage<bool> channelMessage)
        {
            var eventServerId = channelMessage.Client.EventServer.Id;
            GetSequencerForEventServerId(eventServerId).Clear();
            serviceLocator.InUseNotifications.InUseMediator.Clear(eventServerId);
        }

        /// <summary>
        /// Sends a local file-in-use change. The event server comes from the sync point, the next
        /// outgoing sequence number from that server's sequencer, and the message then goes over
        /// that server's websocket.
        /// </summary>
        private void HandleFileInUseEvent(FileInUseEventData data)
        {
            var webSocketClient = GetWebSocketClientBySynpointId(data.SyncPointId);
            if (webSocketClient == null)
            {
                log.ErrorFormat("Websocket connection does not exist for syncpointId: {0}", data.SyncPointId);
                return;
            }

            var sequencer = GetSequencerForEventServerId(webSocketClient.EventServer.Id);

            // The key uses this machine's id, in the same shape that incoming FileStatus messages
            // use with the sender's Machine.Id.
            var key = new FileInUseSequenceKey(data.CloudFileId, data.SyncPointId, serviceLocator.Settings.RegistrySettings.MachineId);

            long outgoingSequence;
            // If no sequence number can be produced, the change is logged and dropped instead of
            // sent.
            if (sequencer.TryGenerateOutgoingSequence(key, out outgoingSequence))
                SendMessage(webSocketClient, CreateFileStatusMessage(data, outgoingSequence));
            else
                log.ErrorFormat("Too many updates on the same instance of a file. No new message will be sent for {0}", key);
        }

        /// <summary>
        /// The receipt time is taken before deserialization and passed down as the fallback
        /// timestamp for messages that carry none.
        /// </summary>
        private void HandleConnectionMessageEvent(ChannelMessage<byte[]> msg)
        {
            var now = serviceLocator.GetUtcNow();

            try
            {
                // Only serialization and not-supported failures are caught and logged; any other
                // exception propagates out of the handler.
                var message = messageSerializer.DeserializeFromBytes(msg.Data);
                HandleConnectionMessageEvent(msg.Client.EventServer.Id, msg.Client.RegionalOrchestrationLayerId, message, now);
            }
            catch (MessageSerializationException e)
            {
                log.Error("Invalid message received", e);
            }
            catch (NotSupportedException e)
            {
                log.Warn("Unsupported feature or message received", e);
            }
        }

        /// <summary>
        /// Dispatches on message type. Ping and Pong are ignored on purpose, and any type not
        /// listed falls through the switch with nothing done beyond the debug log.
        /// </summary>
        private void HandleConnectionMessageEvent(Guid eventServerId, int regionalOrchestrationLayerId, Message message, DateTime timestamp)
        {
            log.DebugFormat(CultureInfo.InvariantCulture, "Message {0} {1} received", message.Uuid, message.Type);
            switch (message.Type)
            {
                case MessageType.Error:
                    HandleErrorMessage(message);
                    break;

                case MessageType.FileStatusSubscriptionResponse:
                    HandleFileStatusSubscriptionResponse(eventServerId, regionalOrchestrationLayerId, message, timestamp);
                    break;

                case MessageType.FileStatus:
                    PublishRemoteFileInUseEvent(eventServerId, regionalOrchestrationLayerId, message, timestamp);
                    break;

                case MessageType.FileLock:
                    PublishRemoteFileLockEvent(eventServerId, regionalOrchestrationLayerId, message, timestamp);
                    break;
                    
                case MessageType.NewsFeedEvent:
                    PublishNewsFeedEvent(message, regionalOrchestrationLayerId);
                    break;

                case MessageType.Acknowledgement:
                    log.DebugFormat(CultureInfo.InvariantCulture, "Message {0} acknowledgment received", message.Uuid);
                    break;
                case MessageType.Ping:
                case MessageType.Pong:
                    break;
            }
        }

        private void HandleErrorMessage(Message errorMessage)
        {
            // Body is expected to have been deserialized as ErrorInfo, the class at the end of
            // this file; the cast throws if it is another type.
            var error = (ErrorInfo) errorMessage.Body;
            log.ErrorFormat(CultureInfo.InvariantCulture,"Error received for message {0}: {1} {2}", errorMessage.Uuid,
                error.ErrorCode, error.Message);
        }

        /// <summary>
        /// Turns the server's answer to a FileStatus subscription into either a denial sent to the
        /// in-use mediator or sequencer seeding, a route entry and a FileInUse_Subscribed event.
        /// </summary>
        private void HandleFileStatusSubscriptionResponse(Guid eventServerId, int regionalOrchestrationLayerId,
            Message subscriptionResponseMessage, DateTime timestamp)
        {
            if (subscriptionResponseMessage.Uuid == null)
            {
                log.Error("Subscription message response can't have empty UUID");
                return;
            }

            var subscriptionInfo = (SubscriptionResponseInfo)subscriptionResponseMessage.Body;

            // Only Denied and Approved are handled; any other status is ignored.
            switch (subscriptionInfo.Status)
            {
                case SubscriptionStatus.Denied:
                    log.WarnFormat(CultureInfo.InvariantCulture, "Subscription has been denied for message {0}: {1}", 
                        subscriptionResponseMessage.Uuid, subscriptionInfo.Message);
                    
                    // Sync point ids are only unique together with a regional orchestration layer
                    // id, so the layer of the connection the reply came on is attached.
                    var syncPointIdD = new SyncPointId(subscriptionInfo.SyncPointId, regionalOrchestrationLayerId);
                    serviceLocator.InUseNotifications.InUseMediator.DenySubscription(syncPointIdD, subscriptionInfo.CloudFileId);
                    break;

                case SubscriptionStatus.Approved:
                    // Ids of zero or less make the whole approval be discarded after logging, with
                    // nothing published and no route recorded.
                    if (subscriptionInfo.SyncPointId <= 0)
                    {
                        log.ErrorFormat(CultureInfo.InvariantCulture, "{0} ({1}) operation did not return valid SyncPoint ID {2}", 
                            subscriptionResponseMessage.Uuid, subscriptionResponseMessage.Type, subscriptionInfo.SyncPointId);
                        return;
                    }

                    if (subscriptionInfo.CloudFileId <= 0)
                    {
                        log.ErrorFormat(CultureInfo.InvariantCulture, "{0} ({1}) operation did not return valid file ID {2}", 
                            subscriptionResponseMessage.Uuid, subscriptionResponseMessage.Type, subscriptionInfo.CloudFileId);
                        return;
                    }

                    var sequencer = GetSequencerForEventServerId(eventServerId);
                    var states = subscriptionInfo.States.ToList();
                    
                    // If the server sent no state for this machine, a Close entry with Sequence 0
                    // and the receipt time is added. The sequencer and the subscribers then always
                    // get an entry for the local machine.
                    if (states.FirstOrDefault(status => status.Machine != null && status.Machine.Id == serviceLocator.Settings.RegistrySettings.MachineId) == null)
                    {
                        log.WarnFormat("{0} ({1}) operation did not return status for this machine, adding a default Close status for file ID {2} in sync point ID {3}",
                            subscriptionResponseMessage.Uuid, subscriptionResponseMessage.Type, subscriptionInfo.CloudFileId, subscriptionInfo.SyncPointId);
                    
                        states.Add(new SubscriptionFileStatus
                            {
                                FileStatus = FileInUseEvent.Close,
                                Machine = new Message.Machine { Id = serviceLocator.Settings.RegistrySettings.MachineId},
                                User = new Message.User {Id = serviceLocator.Settings.RegistrySettings.UserId},
                                Sequence = 0,
                                TimestampUtc = timestamp
                            });
                    }
                    
                    var syncPointIdA = new SyncPointId(subscriptionInfo.SyncPointId, regionalOrchestrationLayerId);
                    // Recording the route here lets later outgoing messages for this sync point
                    // find this server even if it is missing from SyncPointSet.
                    syncpointIdToEventServerIds[syncPointIdA] = eventServerId;
                    // The sequencer is seeded before FileInUse_Subscribed is published, so
                    // FileStatus messages handled later are checked against these states.
                    sequencer.SetFileSequences(syncPointIdA, subscriptionInfo.CloudFileId, states);

                    var message = new FileInUseSubscriptionMessage(subscriptionInfo.CloudFileId, syncPointIdA, states.AsReadOnly());
                    serviceLocator.Events.FileInUse_Subscribed.Publish(message);
                    break;
            }
        }

        /// <summary>
        /// Converts a news feed message into a NewsFeedEventMessage. Messages without Machine or
        /// User are logged and dropped, and the file hash string is converted with
        /// Sha256Hash.FromStringToNullable.
        /// </summary>
        private void PublishNewsFeedEvent(Message newsFeedMessage, int regionalOrchestrationLayerId)
        {        
            if (newsFeedMessage == null)
            {
                throw new ArgumentNullException("newsFeedMessage");                
            }
            
            var messageNewsFeedInfo = (NewsFeedInfo)newsFeedMessage.Body;     
            if (messageNewsFeedInfo.Machine == null)
            {
                log.ErrorFormat(CultureInfo.InvariantCulture, "Message {0} type {1} has invalid content: no Machine field",
                                          newsFeedMessage.Uuid, newsFeedMessage.Type);

                return;    
            }

            if (messageNewsFeedInfo.User == null)
            {
                log.ErrorFormat(CultureInfo.InvariantCulture, "Message {0} type {1} has invalid content: no User field",
                                        newsFeedMessage.Uuid, newsFeedMessage.Type);

                return;
            }
                       
            var eventMessage = new NewsFeedEventMessage(
                messageNewsFeedInfo.Type,
                 new SyncPointId(messageNewsFeedInfo.SyncPointId, regionalOrchestrationLayerId),
                messageNewsFeedInfo.EventId,  
                new NewsFeedEventMessage.FileInfo(
                    messageNewsFeedInfo.File.CloudFileId,
                    messageNewsFeedInfo.File.VersionId,
                    messageNewsFeedInfo.File.FolderId,
                    messageNewsFeedInfo.File.Name,
                    messageNewsFeedInfo.File.Length,
                    Sha256Hash.FromStringToNullable(messageNewsFeedInfo.File.Hash),
                    messageNewsFeedInfo.File.CreationTimeUtc,
                    messageNewsFeedInfo.File.LastWriteTimeUtc,
                    messageNewsFeedInfo.File.DateAddedUtc),  
                new NewsFeedEventMessage.FolderInfo(messageNewsFeedInfo.Folder.Id),
                messageNewsFeedInfo.User.Id,
                messageNewsFeedInfo.Machine.Id);

            serviceLocator.Events.NewsFeedEvent.Publish(eventMessage);
        }

        /// <summary>
        /// Checks a remote FileStatus message, drops it if its sequence fails validation, and
        /// publishes it on the open, edit or close channel.
        /// </summary>
        private void PublishRemoteFileInUseEvent(Guid eventServerId, int regionalOrchestrationLayerId, Message fileStatusMessage, DateTime timestamp)
        {
            if (fileStatusMessage == null)
            {
                throw new ArgumentNullException("fileStatusMessage");
            }

            var messageFileStatus = (FileInUseEventInfo)fileStatusMessage.Body;            
            if (messageFileStatus.Machine == null)
            {                
                log.ErrorFormat(CultureInfo.InvariantCulture, "Message {0} type {1} has invalid content: no Machine field",
                                          fileStatusMessage.Uuid, fileStatusMessage.Type);

                return;    
            }

            if (messageFileStatus.User == null)
            {                
                log.ErrorFormat(CultureInfo.InvariantCulture, "Message {0} type {1} has invalid content: no User field",
                                        fileStatusMessage.Uuid, fileStatusMessage.Type);

                return;
            }

            // The key combines the file id, the sync point qualified by the receiving connection's
            // layer, and the sender's machine id. Each sending machine's sequence is therefore
            // tracked on its own.
            var key = new FileInUseSequenceKey(
                messageFileStatus.CloudFileId,
                new SyncPointId(messageFileStatus.SyncPointId, regionalOrchestrationLayerId),
                messageFileStatus.Machine.Id);

            var sequencer = GetSequencerForEventServerId(eventServerId);
            // When the sequencer rejects the sequence number for this key, the message is treated
            // as out of order and dropped, with a debug log only.
            if (!sequencer.ValidateAndUpdateSequence(key, messageFileStatus.Sequence))
            {
                log.DebugFormat(CultureInfo.InvariantCulture, "Message {0} type FileStatus: out of order event from {1}/{2}: {3} #{4}",
                                fileStatusMessage.Uuid, messageFileStatus.Machine.Id, messageFileStatus.User, messageFileStatus.Event, messageFileStatus.Sequence);

                return;
            }

            // A missing TimestampUtc is not an error; the receipt time captured in
            // HandleConnectionMessageEvent is used instead.
            if (messageFileStatus.TimestampUtc == null)
            {
                log.DebugFormat(CultureInfo.InvariantCulture, "Message {0} type {1} has no timestamp using local timestamp",
                              fileStatusMessage.Uuid, fileStatusMessage.Type);
            }

            var fileInUseMessage = new FileInUseEventMessage(
                messageFileStatus.CloudFileId,
                new SyncPointId(messageFileStatus.SyncPointId, regionalOrchestrationLayerId),
                messageFileStatus.Machine,
                messageFileStatus.User,
                messageFileStatus.TimestampUtc ?? timestamp);

            // Each known event goes to its own channel; any other value is only logged.
            switch (messageFileStatus.Event)
            {
                case FileInUseEvent.Open:
                    serviceLocator.Events.FileInUse_FileOpenedOnRemoteComputer.Publish(fileInUseMessage);
                    break;
                case FileInUseEvent.Edit:
                    serviceLocator.Events.FileInUse_FileEditingOnRemoteComputer.Publish(fileInUseMessage);
                    break;
                case FileInUseEvent.Close:
                    serviceLocator.Events.FileInUse_FileClosedOnRemoteComputer.Publish(fileInUseMessage);
                    break;
                default:
                    log.DebugFormat(CultureInfo.InvariantCulture, "Message {0} type FileStatus: unused event type {1}", fileStatusMessage.Uuid, messageFileStatus.Event);
                    break;
            }
        }

        /// <summary>
        /// Checks a remote FileLock message and publishes it by event kind. The lock must have
        /// exactly one owner, a device or an application; a device lock needs an owner user id and
        /// an application lock a non-empty name. For example, OwnerDevice.Id set with OwnerApp null
        /// passes only if OwnerUser.Id is present.
        /// </summary>
        private void PublishRemoteFileLockEvent(Guid eventServerId, int regionalOrchestrationLayerId, Message fileLockMessage, DateTime eventTimeUtc)
        {
            if (fileLockMessage == null)
            {
                throw new ArgumentNullException("fileLockMessage");
            }

            var messageFileLock = (FileLockEventInfo)fileLockMessage.Body;
            if (messageFileLock.Lock == null)
            {
                log.Error(string.Format("Message {0} type {1} has invalid content: no Lock field",
                    fileLockMessage.Uuid, fileLockMessage.Type));
                return;
            }

            // The null-conditional operator makes a missing OwnerDevice or OwnerApp object count
            // the same as a missing Id.
            bool hasOwnerDevice = messageFileLock.Lock.OwnerDevice?.Id != null;
            bool hasOwnerApp = messageFileLock.Lock.OwnerApp?.Id != null;

            if (!hasOwnerDevice && !hasOwnerApp)
            {
                log.Error(string.Format("Message {0} type {1} has invalid content: no device or application found in the lock",
                    fileLockMessage.Uuid, fileLockMessage.Type));
                return;
            }

            if (hasOwnerDevice && hasOwnerApp)
            {
                log.Error(string.Format("Message {0} type {1} has invalid content: lock contains both device and application information",
                    fileLockMessage.Uuid, fileLockMessage.Type));
                return;
            }

            if (hasOwnerDevice)
            {
                if (messageFileLock.Lock.OwnerUser?.Id == null)
                {
                    log.Error(string.Format(
                        "Message {0} type {1} has invalid content: no User field, which is required if the lock was placed by a device",
                        fileLockMessage.Uuid, fileLockMessage.Type));
                    return;
                }
            }

            if (hasOwnerApp)
            {
                if (string.IsNullOrEmpty(messageFileLock.Lock.OwnerApp?.Name))
                {
                    log.Error(string.Format(
                        "Message {0} type {1} has invalid content: no application name, which is required if the lock was placed by an application",
                        fileLockMessage.Uuid, fileLockMessage.Type));
                    return;
                }
            }

            // As with file status, a missing EventTimeUtc falls back to the receipt time.
            if (messageFileLock.EventTimeUtc == null)
            {
                log.DebugFormat(CultureInfo.InvariantCulture, "Message {0} type {1} has no timestamp using local timestamp",
                    fileLockMessage.Uuid, fileLockMessage.Type);
            }

            // The whole wire payload is handed on together with the connection's layer id, so the
            // consumer can qualify the sync point id.
            var fileLockMsg =
                new FileLockEventMessage(messageFileLock, regionalOrchestrationLayerId, messageFileLock.EventTimeUtc ?? eventTimeUtc);

            switch (messageFileLock.Event)
            {
                case FileLockEvent.FileLockAdded:
                    serviceLocator.Events.FileLock_LockAddedOnRemoteComputer.Publish(fileLockMsg);
                    break;
                case FileLockEvent.FileLockUpdated:
                    serviceLocator.Events.FileLock_LockUpdatedOnRemoteComputer.Publish(fileLockMsg);
                    break;
                case FileLockEvent.FileLockRemoved:
                    serviceLocator.Events.FileLock_LockRemovedOnRemoteComputer.Publish(fileLockMsg);
                    break;
                default:
                    log.DebugFormat(CultureInfo.InvariantCulture, "Message {0} type FileLock: unused event type {1}", fileLockMessage.Uuid, messageFileLock.Event);
                    break;
            }
        }

        /// <summary>
        /// Returns at once; the lock event is sent later on the fiber.
        /// </summary>
        public void PublishFileLock(SyncPointId syncPointId, long cloudFileId, FileLockEvent fileLockEvent,
            FileLock fileLock, DateTime eventTimeUtc)
        {
            var args = new OutgoingFileLockEventArgs(
                syncPointId, 
                cloudFileId,
                fileLockEvent,
                fileLock,
                eventTimeUtc);
            
            outgoingFileLockEventChannel.Publish(args);
        }

        /// <summary>
        /// An unknown route is logged and dropped. A route to a connection that is not alive is
        /// dropped quietly by SendMessage.
        /// </summary>
        private void HandleOutgoingFileLockEvent(OutgoingFileLockEventArgs args)
        {
            var webSocketClient = GetWebSocketClientBySynpointId(args.SyncPointId);
            if (webSocketClient == null)
            {
                log.Error(string.Format("No {0} for SyncPointId {1}", nameof(IWebSocketClient), args.SyncPointId));
                return;
            }

            SendMessage(webSocketClient, CreateFileLockMessage(args));
        }

        /// <summary>
        /// Only the start and expiry times of the lock are copied into the outgoing message; its
        /// other fields are not sent.
        /// </summary>
        private Message CreateFileLockMessage(OutgoingFileLockEventArgs args)
        {
            var fileLockInfo = new FileLockEventInfo
            {
                SyncPointId = args.SyncPointId.Id,
                CloudFileId = args.CloudFileId,
                Event = args.Event,
                EventTimeUtc = args.EventTimeUtc,
                Lock = new FileLockEventInfo.FileLock
                {
                    StartDateUtc = args.FileLock.StartDateUtc,
                    ExpiresAtUtc = args.FileLock.ExpiresAtUtc,
                }
            };

            var message = new Message
            {
                Type = MessageType.FileLock,
                Uuid = messageIdentifierFactory(),
                Body = fileLockInfo
            };

            return message;
        }

        /// <summary>
        /// Sends a subscribe or unsubscribe only over a live connection. In every other case the
        /// mediator receives CancelSubscription, and an error is logged only when no connection
        /// exists at all.
        /// </summary>
        private void HandleFileInUseSubscription(FileInUseSubscriptionData data)
        {
            var webSocketClient = GetWebSocketClientBySynpointId(data.SyncPointId);

            bool cancelSubscription = true;
            if (webSocketClient != null && webSocketClient.IsAlive)
            {
                var message = CreateSubscriptionMessage(data);
                this.SendMessage(webSocketClient, message);
                cancelSubscription = false;
            }

            if (webSocketClient == null)
            {
                log.ErrorFormat("Websocket connection does not exist for syncpointId: {0}", data.SyncPointId);
            }

            if (cancelSubscription)
            {
                this.serviceLocator.InUseNotifications.InUseMediator.CancelSubscription(data.SyncPointId, data.CloudFileId);
            }
        }

        /// <summary>
        /// FileVersionId is always 0 here, and the subscription type is always FileStatus.
        /// </summary>
        private Message CreateSubscriptionMessage(FileInUseSubscriptionData data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            var m = new Message {
                Uuid = messageIdentifierFactory(),
                Type = ConvertToMessageType(data.Action),
                Body = new SubscriptionInfo {
                    Type = SubscriptionType.FileStatus,
                    SyncPointId = data.SyncPointId.Id,
                    CloudFileId = data.CloudFileId,
                    FileVersionId = 0
                }
            };

            return m;
        }

        /// <summary>
        /// The sequence number comes from the sequencer in HandleFileInUseEvent, and the timestamp
        /// is the one the caller passed to PublishFileInUse.
        /// </summary>
        private Message CreateFileStatusMessage(FileInUseEventData data, long sequence)
        {
            var m = new Message {
                Type = MessageType.FileStatus,
                Uuid = messageIdentifierFactory(),
                Body = new FileInUseEventInfo {
                    SyncPointId = data.SyncPointId.Id,
                    CloudFileId = data.CloudFileId,
                    Event = data.Event,
                    Sequence = sequence,
                    TimestampUtc = data.EventTimestamp
                }
            };

            return m;
        }

        /// <summary>
        /// Checks liveness again, so every caller gets a quiet drop for a missing or closed
        /// connection. The full serialized JSON is written to the debug log after sending.
        /// </summary>
        private void SendMessage(IWebSocketClient webSocketClient, Message message)
        {                    
            if (webSocketClient == null || !webSocketClient.IsAlive)
            {
                log.DebugFormat(CultureInfo.InvariantCulture, "Message {0} type {1} not sent: websocket is closed", message.Uuid, message.Type);
                return;
            }

            var messageJson = messageSerializer.Serialize(message);
            webSocketClient.Send(messageJson);
            log.DebugFormat(CultureInfo.InvariantCulture, "Message {0} type {1} sent: {2}", message.Uuid, message.Type, messageJson);
        }

        /// <summary>
        /// Creates and stores a sequencer on the first request for a server id, so every later
        /// caller for that server shares the same instance.
        /// </summary>
        private FileInUseSequencer GetSequencerForEventServerId(Guid eventServerId)
        {
            FileInUseSequencer sequencer;
            if (!fileInUseSequencers.TryGetValue(eventServerId, out sequencer))
            {
                sequencer = new FileInUseSequencer(eventServerId);
                fileInUseSequencers[eventServerId] = sequencer;
            }

            return sequencer;
        }

        /// <summary>
        /// Returns null only when no event server id can be found for the sync point; otherwise the
        /// manager is asked for the client of that layer and server.
        /// </summary>
        private IWebSocketClient GetWebSocketClientBySynpointId(SyncPointId syncpointId)
        {            
            Guid eventServerId;
            if (TryGetEventServerId(syncpointId, out eventServerId))
            {
                return serviceLocator.Events.WebSocketClientManager.GetOrCreateWebSocketClient(syncpointId.RegionalOrchestrationLayerId, eventServerId);
            }            

            return null;
        }

        /// <summary>
        /// SyncPointSet comes first and refreshes the cache on each hit; the cache is only a
        /// fallback. For example, a sync point removed from SyncPointSet after an approved
        /// subscription still resolves through the cache until Disconnect clears it.
        /// </summary>
        private bool TryGetEventServerId(SyncPointId syncpointId, out Guid eventServerId)
        {
            SyncPoint syncPoint;
            if (serviceLocator.Sync.SyncPointSet.TryGetById(syncpointId, out syncPoint))
            {
                eventServerId = syncPoint.EventServerId;
                syncpointIdToEventServerIds[syncpointId] = eventServerId;

                return true;
            }

            if (syncpointIdToEventServerIds.TryGetValue(syncpointId, out eventServerId))
            {
                return true;
            }

            return false;
        }        

        private static string CreateMessageIdentifier()
        {
            // Each call returns a new random GUID in its default hyphenated text form.
            return Guid.NewGuid().ToString();
        }
    }

    /// <summary>
    /// Opt-in serialization maps only the JSON fields "id" and "message", into ErrorCode and
    /// Message.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    internal sealed class ErrorInfo
    {
        [JsonProperty("id")]
        public int ErrorCode { get; set; }

        [JsonProperty("message")]            
        public string Message { get; set; }            
    }
}
