/*
 * Acts as the client-side proxy for ISyncService over a Thrift connection. Each operation converts
 * its client-side arguments (sync point ids, Guids, enums, participants, file locks) into
 * generated Thrift types, calls the matching S_ method on the generated SyncService client, and
 * converts the reply back into client types. The generated client is held in the client field:
 * SetupConnection fills it from the protocol supplied by the ThriftOutgoingConnection base, and
 * Dispose clears it. The public operations send their remote calls through CallThriftMethod, which
 * holds the inherited sync lock, reconnects and retries once on a transport or IO failure, and
 * rethrows remote exceptions as client exception types. A few methods convert the reply after
 * CallThriftMethod has returned, so that conversion runs outside the lock and outside the
 * exception translation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using log4net;
using Dordalor.Client.Bandwidth;
using Dordalor.Client.Cache;
using Dordalor.Client.Drive;
using Dordalor.Client.Exclude;
using Dordalor.Client.Events;
using Dordalor.Client.InUseNotifications;
using Dordalor.Client.OS;
using Dordalor.Client.Rest;
using Dordalor.Client.Rest.Error;
using Dordalor.Client.Sync;
using Dordalor.Client.Threading;
using Dordalor.Client.WOPI;
using CanDeleteLocalFolderResult = Dordalor.Client.Sync.CanDeleteLocalFolderResult;
using ConcurrencyException = Dordalor.Client.Service.ConcurrencyException;
using Group = Dordalor.Client.Sync.Group;
using InvalidPathException = Dordalor.Client.Sync.InvalidPathException;
using SyncPoint = Dordalor.Client.Sync.SyncPoint;
using PolicyProtectionStatus = Dordalor.Client.Sync.PolicyProtectionStatus;
using Exclusion = Dordalor.Client.Exclude.Exclusion;
using ExclusionType = Dordalor.Client.Exclude.ExclusionType;
using ThriftGroup = Dordalor.Client.Service.Thrift.Generated.Group;
using ThriftUser = Dordalor.Client.Service.Thrift.Generated.User;
using Policy = Dordalor.Client.Policy;
using Dordalor.Client.Service.Thrift;
using System.IO;
using Thrift.Transport;
using Thrift.Protocol;
using CantLoadSyncPointParticipantsException = Dordalor.Client.Sync.CantLoadSyncPointParticipantsException;
using CantShareException = Dordalor.Client.CantShareException;
using CanAcceptFolderShareStatus = Dordalor.Client.Sync.CanAcceptFolderShareStatus;
using CanChangeFileLock = Dordalor.Client.Sync.CanChangeFileLock;
using CanMapAtPathStatus = Dordalor.Client.Sync.CanMapAtPathStatus;
using CanShareSyncPathStatus = Dordalor.Client.Sync.CanShareSyncPathStatus;
using Participant = Dordalor.Client.Sync.Participant;
using PathAlreadyMappedException = Dordalor.Client.Sync.PathAlreadyMappedException;
using SyncPointNotFoundException = Dordalor.Client.Service.SyncPointNotFoundException;
using FileLock = Dordalor.Client.Cache.FileLock;
using InvalidStorageEndpointToken = Dordalor.Client.Sync.StorageEndpointWebServicesClient.InvalidStorageEndpointToken;
using RegionalOrchestrationLayer = Dordalor.Client.Sync.RegionalOrchestrationLayer;
using User = Dordalor.Client.Rest.User;

namespace Dordalor.Client.Service.Thrift
{
    using Quota = Dordalor.Client.Sync.Quota;
    /// <summary>
    /// Implements ISyncService by forwarding each operation to a remote Thrift SyncService.
    /// Connection handling, Connect and the sync lock object come from ThriftOutgoingConnection.
    /// </summary>
    public class ThriftSyncClient : ThriftOutgoingConnection, ISyncService
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(ThriftSyncClient));
        /// <summary>
        /// Generated stub used by every remote call. It is replaced each time SetupConnection runs
        /// and set to null by Dispose, so a call made after Dispose and before a new setup fails
        /// inside its lambda with a NullReferenceException, which CallThriftMethod does not
        /// translate.
        /// </summary>
        private Generated.SyncService.Client client;
        /// <summary>
        /// Only used by GetExclusions, which passes it to the exclusion converter. Its
        /// Settings.RegistrySettings also go to the base constructor.
        /// </summary>
        private readonly ServiceLocator serviceLocator;

        /// <summary>
        /// getPort is handed to the base unchanged, together with the registry settings read from
        /// the service locator. The constructor itself makes no remote call.
        /// </summary>
        public ThriftSyncClient(ServiceLocator serviceLocator, Func<int> getPort) : base(getPort, serviceLocator.Settings.RegistrySettings)
        {
            this.serviceLocator = serviceLocator;
        }

        /// <summary>
        /// Hook that receives the protocol of a connection and wraps it in a new generated
        /// SyncService client. Each call replaces the previous stub, so later calls go through the
        /// newest protocol.
        /// </summary>
        protected override void SetupConnection(TProtocol protocol)
        {
            client = new Generated.SyncService.Client(protocol);
        }

        /// <summary>
        /// Ends the remote session and then the connection, holding the same lock that
        /// CallThriftMethod takes. This stops Dispose from running in the middle of a remote call
        /// made through that wrapper.
        /// </summary>
        public override void Dispose()
        {
            lock (sync)
            {
                if (client != null)
                {
                    // Any failure of the remote S_Dispose is swallowed, including a broken
                    // transport, so the local cleanup below still runs.
                    try
                    {
                        client.S_Dispose();
                    }
                    catch
                    {
                    }

                    // Cleared so that a second Dispose skips the remote call and goes straight to
                    // the base cleanup.
                    client = null;
                }
                // Base cleanup runs whether or not a client existed, and it runs while the lock is
                // still held.
                base.Dispose();
            }
        }

        /// <summary>
        /// Runs one remote call under the connection lock and returns its result. If the first
        /// attempt throws a TTransportException or IOException, the failure is logged, Connect is
        /// called, and func runs a second time; there is no third attempt. Remote exceptions from
        /// either attempt, and connection-level failures from Connect or from the retry, reach the
        /// outer catches and are rethrown as client types. Exceptions of any other type pass
        /// through unchanged. The method is virtual, so a subclass can replace the whole policy.
        /// </summary>
        protected virtual T CallThriftMethod<T>(Func<T> func)
        {
            // Serializes every wrapped call on this connection. One thread's request and response
            // cannot interleave with another's on the shared protocol, and a reconnect cannot swap
            // the stub under a call that is still running.
            lock (sync)
            {
                try
                {
                    // The inner try covers only connection failures of the first attempt. The
                    // remote-exception catches sit on the outer try, so they apply to both the
                    // first and the retried call.
                    try
                    {
                        return func();
                    }
                    catch (TTransportException e)
                    {
                        // The whole func is replayed after Connect, including any argument
                        // conversion inside it. A request that already reached the service before
                        // the transport broke is therefore sent a second time.
                        log.Warn("Attempting reconnect", e);
                        Connect();
                        return func();
                    }
                    catch (IOException e)
                    {
                        // IO errors on the stream get the same single reconnect-and-retry as
                        // transport errors.
                        log.Warn("Attempting reconnect", e);
                        Connect();
                        return func();
                    }
                }
                catch (Generated.SyncPointNotFoundException e)
                {
                    // Remote exceptions arrive as generated Thrift classes. Each catch from here
                    // down builds the matching client exception from their fields, converting ids,
                    // paths and enums, so callers see only client types for the cases listed.
                    throw new SyncPointNotFoundException(
                       ThriftTypeConverter.ToClientSyncPointId(e.SyncPointId));
                }
                catch (Generated.InvalidPathException e)
                {
                    throw new InvalidPathException(e.Path, e.Reason);
                }
                catch (Generated.ConcurrencyException e)
                {
                    throw new ConcurrencyException(e.Message);
                }
                catch (Generated.FileUploadingException e)
                {
                    throw new FileUploadingException(e.Path);
                }
                catch (Generated.NotPartOfASyncPointException e)
                {
                    throw new NotPartOfASyncPointException(e.Path);
                }
                catch (Generated.ThriftException te)
                {
                    // A general remote ThriftException carries only its error details, and it is
                    // reported as the service being unavailable.
                    throw new ServiceUnavailableException(te.ErrorDetails);
                }
                catch (Generated.CanNotExcludeDefaultSyncpointLocationException)
                {
                    // These exceptions carry no fields, so they are recreated empty on the client
                    // side.
                    throw new CanNotExcludeDefaultSyncpointLocationException();
                }
                catch (Generated.CanNotExcludeInFoldersToMapLocationException)
                {
                    throw new CanNotExcludeInFoldersToMapLocationException();
                }
                catch (Generated.CantLoadSyncPointParticipantsException)
                {
                    throw new CantLoadSyncPointParticipantsException();
                }
                catch (Generated.InvalidPasswordException e)
                {
                    throw new InvalidPasswordException(e.Message);
                }
                catch (Generated.NoConnectionException e)
                {
                    throw new NoConnectionException(e.Message);
                }
                catch (Generated.InvalidStorageEndpointToken e)
                {
                    // The target type is the one nested in StorageEndpointWebServicesClient,
                    // selected by the using alias at the top, not the generated class caught here.
                    throw new InvalidStorageEndpointToken(e.Reason);
                }
                catch (Generated.CantCreateSyncpointException e)
                {
                    // Every field of the remote exception is converted here, and a null
                    // ConflictingSyncPoints list becomes an empty list.
                    throw new Sync.CantCreateSyncpointException(
                        EnumConverter<Generated.CanMapAtPathStatus, CanMapAtPathStatus>.Convert(e.Reason),
                        ThriftTypeConverter.ToClientSyncPoint(e.CurrentSyncPoint),
                        new SyncPath(e.Path),
                        e.ConflictingSyncPoints == null
                            ? new List<SyncPoint>()
                            : e.ConflictingSyncPoints.Select(sp => ThriftTypeConverter.ToClientSyncPoint(sp)).ToList());
                }
                catch (Generated.PathAlreadyMappedException e)
                {
                    // The conflicting sync point is converted before the client exception is
                    // built, so the exception holds no generated types.
                    throw new PathAlreadyMappedException(
                        ThriftTypeConverter.ToClientSyncPoint(e.SyncPoint), e.Message);
                }
                catch (Generated.CantShareException e)
                {
                    // The path is wrapped in a SyncPath, the reason is mapped by EnumConverter,
                    // and the conflicting sync point goes through ToClientSyncPoint.
                    throw new CantShareException(new SyncPath(e.Path), 
                        EnumConverter<Generated.CanShareSyncPathStatus, CanShareSyncPathStatus>.Convert(e.Reason),
                    ThriftTypeConverter.ToClientSyncPoint(
                        e.ConflictingSyncPoint));
                }
                catch (Generated.CanNotDeleteSyncPointException e)
                {
                    // The generated reason is mapped onto the CanNotDeleteReason enum nested in
                    // the client exception, and the id is converted back to a client SyncPointId.
                    throw new Rest.Error.CanNotDeleteSyncPointException(
                        ThriftTypeConverter.ToClientSyncPointId(e.SyncPointId),
                        EnumConverter<Generated.CanNotDeleteReason, Rest.Error.CanNotDeleteSyncPointException.CanNotDeleteReason>.Convert(
                            e.Reason));
                }
                catch (Generated.CanNotFavoriteException e)
                {
                    // The reason enum and the path are converted, and the Rules value is passed on
                    // exactly as received.
                    throw new Drive.CanNotFavoriteException(
                        EnumConverter<Generated.CanNotFavoriteReason, Drive.CanNotFavoriteReason>.Convert(e.Reason),
                        new SyncPath(e.Path),
                        e.Rules);
                }
                catch (Generated.PolicyProtectedShareException e)
                {
                    // Only the reason is carried over to the client exception.
                    throw new PolicyProtectedShareException(e.Reason);
                }
                catch (TTransportException ex)
                {
                    // Reached when Connect or the retried call fails at the connection level. The
                    // caller gets ServiceUnavailableException, with the second failure kept as the
                    // inner exception.
                    throw new ServiceUnavailableException(
                       "Could not connect via Thrift in client", ex);
                }
                catch (IOException ex)
                {
                    // An IO failure during the reconnect or the retried call has the same outcome.
                    throw new ServiceUnavailableException(
                       "Could not connect via Thrift in client", ex);
                }
                catch (Generated.ArgumentNullException aex)
                {
                    // A null-argument error reported by the service surfaces locally as a
                    // NullReferenceException that carries the remote message.
                    throw new NullReferenceException(aex.Message);
                }
            }
        }

        /// <summary>
        /// Adapts a call with no result to the generic wrapper by returning a placeholder byte.
        /// Void operations therefore get the same lock, single retry and exception translation as
        /// the others.
        /// </summary>
        private void CallThriftMethod(Action action)
        {
            CallThriftMethod<byte>(() =>
            {
                action();
                // The 0 is thrown away by the caller. byte is only a small placeholder type.
                return 0;
            });
        }

        public RegionalOrchestrationLayer GetHomeRegionalOrchestrationLayer()
        {
            // As in most getters here, both the remote call and the conversion run inside the
            // lambda. A retried call therefore converts the new reply again, and the conversion
            // happens while the lock is held.
            return CallThriftMethod<RegionalOrchestrationLayer>(() =>
            {
                return
                    ThriftTypeConverter.ToClientRegionalOrchestrationLayer(
                        client.S_GetHomeRegionalOrchestrationLayer());
            });
        }

        public void UpdateCredentials(Guid machineId, SecureString machineToken, DateTime machineTokenValidUntilUtc)
        {
            // Formatting happens once, before the lock is taken. The "o" round-trip format keeps
            // the full tick precision and the Kind marker (a trailing Z for a UTC value), so the
            // value can be parsed back exactly.
            var machineTokenValidUntilUtcString = machineTokenValidUntilUtc.ToString("o");
            // The Guid is sent as its 16-byte array, and the SecureString goes through
            // ThriftTypeConverter. Both conversions sit inside the lambda, so a retry converts the
            // token again.
            CallThriftMethod(() => client.S_UpdateCredentials(
                machineId.ToByteArray(),
                ThriftTypeConverter.ToThriftSecureString(machineToken),
                machineTokenValidUntilUtcString));
        }

        public CancelExitResult Quit(bool forceQuit)
        {
            // forceQuit is forwarded unchanged, and the generated CancelExitResult is converted
            // back to the client type.
            return CallThriftMethod<CancelExitResult>(() =>
            {
                return ThriftTypeConverter.ToClientCancelExitResult(
                    client.S_Quit(forceQuit));
            });
        }

        /// <summary>
        /// default(PauseReason) is the member with value zero. EnumConverter maps the client enum
        /// onto the generated one, and Resume below does the same.
        /// </summary>
        public void Pause(PauseReason reason = default(PauseReason))
        {
            CallThriftMethod(() => client.S_Pause(EnumConverter<PauseReason, Generated.PauseReason>.Convert(reason)));
        }

        public void Resume(PauseReason reason = default(PauseReason))
        {
            CallThriftMethod(() => client.S_Resume(EnumConverter<PauseReason, Generated.PauseReason>.Convert(reason)));
        }

        public SyncPoint GetSyncPoint(SyncPointId syncPointId)
        {
            // Sync point ids are sent in their generated form through ToThriftSyncPointId, as in
            // the other id-based calls in this class.
            return CallThriftMethod<SyncPoint>(() =>
            {
                return ThriftTypeConverter.ToClientSyncPoint(
                    client.S_GetSyncPoint(ThriftTypeConverter.ToThriftSyncPointId(syncPointId)));
            });
        }

        public SyncPoint Map(SyncPointId syncPointId, string path)
        {
            // Returns the sync point as the service reports it after mapping. A rejected mapping
            // arrives as one of the client exceptions translated in CallThriftMethod, for example
            // PathAlreadyMappedException or InvalidPathException.
            return CallThriftMethod<SyncPoint>(() =>
            {
                return ThriftTypeConverter.ToClientSyncPoint(
                    client.S_Map(ThriftTypeConverter.ToThriftSyncPointId(syncPointId), path));
            });
        }

        public SyncPoint UnMap(SyncPointId syncPointId)
        {
            return CallThriftMethod<SyncPoint>(() =>
            {
                return ThriftTypeConverter.ToClientSyncPoint(
                client.S_UnMap(ThriftTypeConverter.ToThriftSyncPointId(syncPointId)));
            });
        }

        public void Delete(SyncPointId syncPointId, bool alsoDeleteLocalFolder)
        {
            // The alsoDeleteLocalFolder flag is only forwarded. Whether the local folder is
            // removed is decided by the remote side.
            CallThriftMethod(() =>
                client.S_Delete(ThriftTypeConverter.ToThriftSyncPointId(syncPointId), alsoDeleteLocalFolder));
        }

        public bool ShouldShowDataLossNotification(SyncPointId syncPointId)
        {
            return CallThriftMethod<bool>(() => client.S_ShouldShowDataLossNotification(ThriftTypeConverter.ToThriftSyncPointId(syncPointId)));
        }

        public SyncPoint Rename(SyncPointId syncPointId, string newName)
        {
            return CallThriftMethod<SyncPoint>(() =>
            {
                return ThriftTypeConverter.ToClientSyncPoint(
                client.S_Rename(ThriftTypeConverter.ToThriftSyncPointId(syncPointId), newName));
            });}

        public SyncPoint Add(string path)
        {
            // The path is sent as a raw string. The new sync point comes back converted, or the
            // call fails with a translated exception such as CantCreateSyncpointException.
            return CallThriftMethod<SyncPoint>(() =>
            {
                return ThriftTypeConverter.ToClientSyncPoint(
                client.S_Add(path));
            });
        }

        public void DisplayAdd(string path)
        {
            // Like the other Display methods here, this sends only a path, or nothing, and returns
            // no value, so the caller learns of a failure only through a thrown exception.
            CallThriftMethod(() => client.S_DisplayAdd(path));
        }

        public IEnumerable<SyncPoint> GetSyncPoints()
        {
            return CallThriftMethod(() =>
            {
                // ToArray builds the converted list while the lock is held. Enumerating the result
                // later does no further conversion or remote work.
                return client.S_GetSyncPoints().Select(s => ThriftTypeConverter.ToClientSyncPoint(s)).ToArray();
            });
        }

        public void RefreshSyncPoints()
        {
            CallThriftMethod(() => client.S_RefreshSyncPoints());
        }

        public void ScheduleRefreshSyncPoints(int regionalOrchestrationLayerId)
        {
            // The orchestration layer id is forwarded as a plain int, with no check on this side.
            CallThriftMethod(() => client.S_ScheduleRefreshSyncPoints(regionalOrchestrationLayerId));
        }

        public IEnumerable<Sync.StorageEndpoint> GetStorageEndpoints()
        {
            return CallThriftMethod(() =>
            {
                return client.S_GetStorageEndpoints().Select(s => ThriftTypeConverter.ToClientStorageEndpoint(s)).ToArray();
            });
        }

        public IEnumerable<RegionalOrchestrationLayer> GetRegionalOrchestrationLayers()
        {
            return CallThriftMethod(() =>
            {
                return client.S_GetRegionalOrchestrationLayers().Select(s => ThriftTypeConverter.ToClientRegionalOrchestrationLayer(s)).ToArray();
            });
        }

        public string GetMyDordalorUrl()
        {
            return CallThriftMethod(() =>
                client.S_GetMyDordalorUrl());
        }

        public string GetOnlineFileBrowserUrl()
        {
            return CallThriftMethod(() =>
                client.S_GetOnlineFileBrowserUrl());
        }

        public string GetHelpUrl()
        {
            return CallThriftMethod(() =>
                client.S_GetHelpUrl());
        }

        public string GetFeedbackUrl()
        {
            return CallThriftMethod(() =>
                client.S_GetFeedbackUrl());
        }

        public void DisplayShareFolder(string path)
        {
            CallThriftMethod(() => client.S_DisplayShareFolder(path));
        }

        public void DisplayManageParticipants(string path)
        {
            CallThriftMethod(() => client.S_DisplayManageParticipants(path));
        }

        public CanShareSyncPathStatus CheckCanManageParticipants(string shortcutOrFolderPath)
        {
            // Both participant checks map the generated CanShareSyncPathStatus onto the client
            // enum. One takes a shortcut or folder path, the other a sync point id.
            return CallThriftMethod(() => EnumConverter<Generated.CanShareSyncPathStatus, CanShareSyncPathStatus>.Convert(client.S_CheckCanManageParticipants(shortcutOrFolderPath)));
        }

        public CanShareSyncPathStatus CheckCanManageSyncPointParticipants(SyncPointId syncPointId)
        {
            return CallThriftMethod(() => EnumConverter<Generated.CanShareSyncPathStatus, CanShareSyncPathStatus>.Convert(client.S_CheckCanManageSyncPointParticipants(ThriftTypeConverter.ToThriftSyncPointId(syncPointId))));
        }

        public void DisplayShareFileUrl(string path)
        {
            CallThriftMethod(() => client.S_DisplayShareFileUrl(path));
        }

        public IEnumerable<Exclusion> GetExclusions()
        {
            return CallThriftMethod(() =>
            {
                // Each exclusion is converted with access to the service locator, and the whole
                // list is copied into an array before the lock is released.
                return client.S_GetExclusions().Select(s => ThriftTypeConverter.ToClientExclusion(s, serviceLocator)).ToArray();
            });
        }

        /// <summary>
        /// isDirectory defaults to false, so a caller checking a folder must pass true itself.
        /// </summary>
        public bool IsExcluded(string path, bool isDirectory = false)
        { 
            return CallThriftMethod<bool>(() =>
                {
                     return client.S_IsExcluded(path, isDirectory);
                 });
        }

        public void Exclude(ExclusionType type, string path)
        {
            // The client ExclusionType is mapped to the generated enum before the path is sent.
            CallThriftMethod(() =>
                client.S_Exclude(EnumConverter<ExclusionType, Generated.ExclusionType>.Convert(type), path));
        }

        public void ExcludeWithErrorNotification(Exclude.ExclusionType exclusionType, string path)
        {
            CallThriftMethod(() => client.S_ExcludeWithErrorNotification(EnumConverter<ExclusionType, Generated.ExclusionType>.Convert(exclusionType), path));
        }

        public CanExcludePath CanExclude(string path, Exclude.ExclusionType exclusionType)
        {
            // Maps the exclusion type outward and the generated CanExcludePath verdict back
            // inward, both through EnumConverter.
            return CallThriftMethod(() => EnumConverter<Generated.CanExcludePath, CanExcludePath>.Convert(client.S_CanExclude(path, EnumConverter<ExclusionType, Generated.ExclusionType>.Convert(exclusionType))));
        }

        public void DisplayExcludeFile(string path)
        {
            CallThriftMethod(() => client.S_DisplayExcludeFile(path));
        }

        public void DisplayCanNotExcludeDefaultSyncpointLocation()
        {
            CallThriftMethod(() => client.S_DisplayCanNotExcludeDefaultSyncpointLocation());
        }

        public void DisplayCanNotExcludeInFoldersToMapLocation(string path)
        {
            CallThriftMethod(() => client.S_DisplayCanNotExcludeInFoldersToMapLocation(path));
        }

        public void RemoveExclusions(IEnumerable<int> exclusionIdsToRemove, IEnumerable<int> expectedRemainingExclusionIds)
        {
            // Both sequences become lists inside the lambda. They are enumerated while the lock is
            // held, and again if the call is retried.
            CallThriftMethod(() => client.S_RemoveExclusions(exclusionIdsToRemove.ToList(), expectedRemainingExclusionIds.ToList()));
        }

        public FileSystemItemState GetStatus(string path, bool isDirectory)
        {
            // The generated item state is converted with ToClientItemState inside the wrapper.
            return CallThriftMethod(() =>
                ThriftTypeConverter.ToClientItemState(client.S_GetStatus(path, isDirectory)));
        }

        public TransferInformation GetTransferInformation()
        {
            return CallThriftMethod(() =>
                ThriftTypeConverter.ToClientType(client.S_GetTransferInformation()));
        }

        public IEnumerable<PathAndSize> GetUploadQueue()
        {
            return CallThriftMethod(() =>
            {
                // The upload queue and the download queue below are both copied into arrays of
                // PathAndSize before the lock is released.
                return client.S_GetUploadQueue().Select(s => ThriftTypeConverter.ToClientPathAndSize(s)).ToArray();
            });
        }

        public IEnumerable<PathAndSize> GetDownloadQueue()
        {
            return CallThriftMethod(() =>
            {
                return client.S_GetDownloadQueue().Select(s => ThriftTypeConverter.ToClientPathAndSize(s)).ToArray();
            });
        }

        public Quota GetQuota()
        {
            return CallThriftMethod(() =>
                ThriftTypeConverter.ToClientQuota(client.S_GetQuota()));
        }

        public void UnlinkAccount(bool skipUnlinkMachineWhenNetworkOff=false)
        {
            // skipUnlinkMachineWhenNetworkOff defaults to false and is forwarded unchanged.
            CallThriftMethod(() => client.S_UnlinkAccount(skipUnlinkMachineWhenNetworkOff));
        }

        public void ResetDataStore(string logMessage)
        {
            // The log message is forwarded as given, with no formatting on this side.
            CallThriftMethod(() => client.S_ResetDataStore(logMessage));
        }

        public Policy GetCompanyPolicy()
        {
            return CallThriftMethod(() =>
                ThriftTypeConverter.ToClientPolicy(client.S_GetCompanyPolicy()));
        }

        public String GetBrowseSyncPointUrl(BrowseSyncpointDetails syncpointDetails)
        {
            return CallThriftMethod(() =>
                client.S_GetBrowseSyncPointUrl(ThriftTypeConverter.ToThriftBrowseSyncpointDetails(syncpointDetails)));
        }

        public string GetSelectInOnlineBrowserUrl(String folderPath)
        {
            return CallThriftMethod(() =>
                client.S_GetSelectInOnlineBrowserUrl(folderPath));
        }

        public void SetStorageEndpointToken(Guid storageEndpointId, String token)
        {
            // The endpoint Guid goes as its 16-byte array, as in every storage endpoint call that
            // follows. The token string is sent as is.
            CallThriftMethod(()=> client.S_SetStorageEndpointToken(storageEndpointId.ToByteArray(), token));
        }

        public string GetStorageEndpointToken(Guid storageEndpointId)
        {
            return CallThriftMethod(() => client.S_GetStorageEndpointToken(storageEndpointId.ToByteArray()));
        }

        public void SendExternalUserConfirmationCodeEmail(Guid storageEndpointId, SyncPointId syncPointId)
        {
            CallThriftMethod(() => client.S_SendExternalUserConfirmationCodeEmail(storageEndpointId.ToByteArray(), ThriftTypeConverter.ToThriftSyncPointId(syncPointId)));
        }

        public void ObtainAndSetStorageEndpointTokenViaConfirmationCode(Guid storageEndpointId, String confirmationCode,
                                                                   string password)
        {
            // The confirmation code and the password are forwarded as plain strings, together with
            // the endpoint id bytes.
            CallThriftMethod(() => client.S_ObtainAndSetStorageEndpointTokenViaConfirmationCode(storageEndpointId.ToByteArray(), confirmationCode, password));
        }

        public string ObtainStorageEndpointCookie(Guid storageEndpointId)
        {
            return CallThriftMethod(() => client.S_ObtainStorageEndpointCookie(storageEndpointId.ToByteArray()));
        }

        public bool ValidateConfirmationCode(Guid storageEndpointId, string confirmationCode)
        {
            return CallThriftMethod(()=> client.S_ValidateConfirmationCode(storageEndpointId.ToByteArray(), confirmationCode));
        }

        public void ObtainAndSetStorageEndpointTokenViaPassword(Guid storageEndpointId, string password)
        {
            CallThriftMethod(() => client.S_ObtainAndSetStorageEndpointTokenViaPassword(storageEndpointId.ToByteArray(), password)); 
        }

        public IEnumerable<string> GetCompanyUsersEmail()
        {
            // Returns the remote list of strings as received, with no conversion step.
            return CallThriftMethod(() => client.S_GetCompanyUsersEmail());
        }

        public IEnumerable<Group> GetCompanyGroups()
        {
            // The ToClientType method group picks the overload for generated groups. ToList
            // finishes the conversion while the lock is held.
            return CallThriftMethod( () => client.S_GetCompanyGroups()
                                            .Select(ThriftTypeConverter.ToClientType)
                                            .ToList());
        }

        public IEnumerable<Group> GetCompanyGroupSuggestions(string keyword, int count)
        {
            return CallThriftMethod(() => client.S_GetCompanyGroupSuggestions(keyword, count)
                                            .Select(ThriftTypeConverter.ToClientType)
                                            .ToList());
        }

        public Sync.CanMapAtPathStatus CanAdd(string path, out SyncPoint conflictingSyncPoint)
        {
            // The starting values only satisfy definite assignment for the locals the lambda
            // captures. A lambda that completes always overwrites result, and if the call throws,
            // the exception leaves this method before either value is read.
            SyncPoint conflictingSyncPointParm = null;
            var result = Sync.CanMapAtPathStatus.True;

            CallThriftMethod(() =>
            {
                var r = client.S_CanAdd(path);
                // Only the first conflicting sync point is kept. A null list gives null, and an
                // empty list passes FirstOrDefault's null to ToClientSyncPoint.
                conflictingSyncPointParm = r.ConflictingSyncPoints == null
                    ? null
                    : ThriftTypeConverter.ToClientSyncPoint(r.ConflictingSyncPoints.FirstOrDefault());
                result = EnumConverter<Generated.CanMapAtPathStatus, Sync.CanMapAtPathStatus>.Convert(r.Result);
            });

            // A lambda cannot assign an out parameter, so the captured local is copied into it
            // once the wrapper returns.
            conflictingSyncPoint = conflictingSyncPointParm;
            return result;
        }

        public CanShareSyncPathStatus CanShare(string path, bool isDirectory, out SyncPoint conflictingSyncPoint)
        {
            SyncPoint conflictingSyncPointParam = null;
            var result = CanShareSyncPathStatus.True;

            CallThriftMethod(() =>
            {
                var r = client.S_CanShare(path, isDirectory);
                // Unlike CanAdd, there is no null check here, so the converter gets whatever
                // ConflictingSyncPoint the reply holds.
                conflictingSyncPointParam = ThriftTypeConverter.ToClientSyncPoint(r.ConflictingSyncPoint);
                result = EnumConverter<Generated.CanShareSyncPathStatus, CanShareSyncPathStatus>.Convert(r.Result);
            });

            conflictingSyncPoint = conflictingSyncPointParam;

            
            return result;
        }

        public CanShareSyncPathStatus CanShare(SyncPointId id, out SyncPoint conflictingSyncPoint)
        {
            SyncPoint conflictingSyncPointParm = null;
            var result = CanShareSyncPathStatus.True;

            CallThriftMethod(() =>
            {
                // The id-based variant uses S_CanShareById and the same capture-then-copy pattern
                // for its out parameter.
                var r = client.S_CanShareById(ThriftTypeConverter.ToThriftSyncPointId(id));
                     conflictingSyncPointParm = ThriftTypeConverter.ToClientSyncPoint(r.ConflictingSyncPoint);
                     result = EnumConverter<Generated.CanShareSyncPathStatus, CanShareSyncPathStatus>.Convert(r.Result);
                 });

            conflictingSyncPoint = conflictingSyncPointParm;
            return result;
        }

        public CanMapAtPathStatus CanMap(SyncPointId syncPointId, string path, out IEnumerable<SyncPoint> conflictingSyncPoints)
        {
            IEnumerable<SyncPoint> conflictingSyncPointsParm = null;
            var result = CanMapAtPathStatus.True;
            CallThriftMethod(() =>
                {
                    var r = client.S_CanMap(ThriftTypeConverter.ToThriftSyncPointId(syncPointId), path);
                    // The Select here is not materialised, so the conversion runs lazily each time
                    // the caller enumerates the result, outside the lock and outside the exception
                    // translation. A null ConflictingSyncPoints list gives an empty sequence.
                    conflictingSyncPointsParm = r.ConflictingSyncPoints == null
                        ? Enumerable.Empty<SyncPoint>()
                        : r.ConflictingSyncPoints.Select(
                                                                e => ThriftTypeConverter.ToClientSyncPoint(e));
                    result =
                        EnumConverter<Generated.CanMapAtPathStatus, CanMapAtPathStatus>.Convert(r.Result);
                });
            // The sequence copied out here is the lazy one built inside the lambda, not a finished
            // list.
            conflictingSyncPoints = conflictingSyncPointsParm;
            return result;
        }
        
        public Quota GetDefaultStorageEndpointQuota()
        {
            // Converts the single default endpoint quota inside the wrapper.
            return CallThriftMethod<Quota>(
                () => ThriftTypeConverter.ToClientQuota(client.S_GetDefaultStorageEndpointQuota()));
        }
        
        public IEnumerable<Quota> GetOwnedStorageEndpointsQuota()
        {
            // The owned and shared quota lists are converted through the ToClientQuota method
            // group and copied with ToList before the lock is released.
            return CallThriftMethod(()=>client.S_GetOwnedStorageEndpointsQuota().Select(ThriftTypeConverter.ToClientQuota).ToList());
        }

        public IEnumerable<Quota> GetSharedStorageEndpointsQuota()
        {
            return CallThriftMethod(() => client.S_GetSharedStorageEndpointsQuota().Select(ThriftTypeConverter.ToClientQuota).ToList());
        }

        public void DisplayExcludedByAdminPolicy()
        {
            CallThriftMethod(() => client.S_DisplayExcludedByAdminPolicy());
        }
        
        public void DisplayCanNotIncludeInsideExcludedFolder(string path, bool mandatory)
        {
            // mandatory is forwarded unchanged alongside the path.
            CallThriftMethod(() => client.S_DisplayCanNotIncludeInsideExcludedFolder(path, mandatory));
        }

        public void DisplayManage(string path)
        {
            CallThriftMethod(() => client.S_DisplayManage(path));
        }

        public void DisplayIncludeFile(string path)
        {
            CallThriftMethod(() => client.S_DisplayIncludeFile(path));
        }

        public void DisplayExcludeFolder(string path)
        {
            CallThriftMethod(() => client.S_DisplayExcludeFolder(path));
        }

        public void DisplayIncludeFolder(string path)
        {
            CallThriftMethod(() => client.S_DisplayIncludeFolder(path));
        }

        public void DisplayHelpUrl()
        {
            CallThriftMethod(() => client.S_DisplayHelpUrl());
        }

        public bool HasWritePermissionAtPath(string path)
        {
            // Returns the remote boolean directly, with no conversion.
            return CallThriftMethod(() => client.S_HasWritePermissionAtPath(path));
        }

        public IEnumerable<User> GetCompanyUsers()
        {
            // Users, and the user suggestion results below, are converted through ToClientType
            // overloads and copied into lists while the lock is held.
            return CallThriftMethod(() => client.S_GetCompanyUsers()
                                            .Select(ThriftTypeConverter.ToClientType)
                                            .ToList());
        }

        public IEnumerable<UserSuggestResult> GetCompanyUserSuggestions(string keyword, int count)
        {
            // keyword and count are forwarded unchanged. Any limit on count is applied remotely,
            // not here.
            return CallThriftMethod(() => client.S_GetCompanyUserSuggestions(keyword, count)
                                            .Select(ThriftTypeConverter.ToClientType)
                                            .ToList());
        }

        public SyncPoint GetSyncPointForPath(string path)
        {
            // The three path lookups that follow differ only in the remote method they call. Each
            // converts the single sync point reply with ToClientSyncPoint.
            return CallThriftMethod(
                () => ThriftTypeConverter.ToClientSyncPoint(client.S_GetSyncPointForPath(path)));
        }

        public SyncPoint GetSyncPointByShortcutPath(string path)
        {
            return CallThriftMethod(
                () => ThriftTypeConverter.ToClientSyncPoint(client.S_GetSyncPointByShortcutPath(path)));
        }

        public SyncPoint GetSyncPointFromMappedPath(string path)
        {
            return CallThriftMethod(
                () => ThriftTypeConverter.ToClientSyncPoint(client.S_GetSyncPointFromMappedPath(path)));
        }

        public CanUnmap CanUnmapSyncPoint(SyncPointId syncPointId)
        {
            // The generated CanUnmap value is mapped onto the client enum of the same name.
            return CallThriftMethod(
                () => EnumConverter<Generated.CanUnmap, CanUnmap>.Convert(
                    client.S_CanUnmapSyncPoint(ThriftTypeConverter.ToThriftSyncPointId(syncPointId))));
        }

        public void DisplayStartupUI()
        {
            CallThriftMethod(() => client.S_DisplayStartupUI());
        }

        public IEnumerable<SyncPoint> GetDescendentsForSyncPoint(SyncPointId parentSyncPointId)
        {
            return CallThriftMethod(() =>
            {
                // The descendant lists here and in the next method are copied into arrays inside
                // the wrapper.
                return client.S_GetDescendentsForSyncPoint(ThriftTypeConverter.ToThriftSyncPointId(parentSyncPointId)).Select(s => ThriftTypeConverter.ToClientSyncPoint(s)).ToArray();
            });
        }

        public IEnumerable<SyncPoint> GetExplicitlyMappedDescendentsForSyncPoint(SyncPointId parentSyncPointId)
        {
            return CallThriftMethod(() =>
            {
                return client.S_GetExplicitlyMappedDescendentsForSyncPoint(ThriftTypeConverter.ToThriftSyncPointId(parentSyncPointId)).Select(s => ThriftTypeConverter.ToClientSyncPoint(s)).ToArray();
            });
        }

        public InUseState GetInUseState(string path)
        {
            return CallThriftMethod(() =>
            {
                // The in-use state goes through EnumConverter inside the wrapper.
                return EnumConverter<Generated.InUseState, InUseState>.Convert(client.S_GetInUseState(path));
            });
        }

        public string GetDordalorDrivePath()
        {
            // The drive path reply passes through ToClientType, while the entry folder path below
            // is returned exactly as received.
            return CallThriftMethod(() => ThriftTypeConverter.ToClientType(client.S_GetDordalorDrivePath()));
        }

        public DriveState GetDordalorDriveState()
        {
            return CallThriftMethod(
                () => EnumConverter<Generated.DriveState, DriveState>.Convert(client.S_GetDordalorDriveState()));
        }

        public string GetDordalorEntryFolderPath()
        {
            return CallThriftMethod(
                () => client.S_GetDordalorEntryFolderPath());
        }

        public bool IsSyncPointUploading(SyncPointId syncPointId)
        {
            return CallThriftMethod(() => client.S_IsSyncPointUploading(ThriftTypeConverter.ToThriftSyncPointId(syncPointId)));
        }

        public void SetDriveCacheSize(long cacheSizeInBytes)
        {
            // The size in bytes is sent as a long, with no range check on this side.
            CallThriftMethod(() => client.S_SetDriveCacheSize(cacheSizeInBytes));
        }

        public string GetSyncPointPath(SyncPointId syncPointId, string parentPath, string userSelectedName)
        {
            return CallThriftMethod(() => client.S_GetSyncPointPath(ThriftTypeConverter.ToThriftSyncPointId(syncPointId), parentPath, userSelectedName));
        }

        public void SetFavorite(string path, bool enabled, bool isDirectory)
        {
            // The path and both flags are forwarded unchanged.
            CallThriftMethod(() => client.S_SetFavorite(path, enabled, isDirectory));
        }

        public void SetAvailableOfflineWithConfirmation(string path, bool enabled, bool isDirectory)
        {
            CallThriftMethod(() => client.S_SetAvailableOfflineWithConfirmation(path, enabled, isDirectory));
        }

        public void DisplayCanNotFavorite(string path, Drive.CanNotFavoriteReason reason)
        {
            // The client CanNotFavoriteReason is mapped outward to the generated enum. This is the
            // opposite direction from the mapping in the CanNotFavoriteException catch.
            CallThriftMethod(() => client.S_DisplayCanNotFavorite(path, EnumConverter<Drive.CanNotFavoriteReason, Generated.CanNotFavoriteReason>.Convert(reason)));
        }

        public void DisplayFavoriteLowFreeSpace(string path)
        {
            CallThriftMethod(() => client.S_DisplayFavoriteLowFreeSpace(path));
        }

        public void DisplayNotPartOfASyncPoint(string path)
        {
            CallThriftMethod(() => client.S_DisplayNotPartOfASyncPoint(path));
        }

        public void LoadRegionalOrchestrationLayersDuringInstallation(string email)
        {
            CallThriftMethod(() => client.S_LoadRegionalOrchestrationLayersDuringInstallation(email));
        }

        public bool GetSyncPointsInitializedStatus()
        {
            return CallThriftMethod(() => client.S_GetSyncPointsInitializedStatus());
        }

        public LocalStorageSpaceInfo GetLocalStorageSpaceInfo()
        {
            return CallThriftMethod(() =>
            {
                // The storage space reply is converted with ToClientLocalStorageSpaceInfo inside
                // the wrapper.
                return ThriftTypeConverter.ToClientLocalStorageSpaceInfo(client.S_GetLocalStorageSpaceInfo());
            });
        }

        public void ClearFavorites()
        {
            CallThriftMethod(() => client.S_ClearFavorites());
        }

        public void ClearDriveCache()
        {
            CallThriftMethod(() => client.S_ClearDriveCache());
        }

        public long GetTrackedItemSize(string path)
        {
            // Returns the remote long as is, with no unit conversion here.
            return CallThriftMethod(() => client.S_GetTrackedItemSize(path));
        }

        public void RetryConnecting()
        {
            CallThriftMethod(() => client.S_RetryConnecting());
        }

        public IEnumerable<PolicyProtectionStatus> GetFolderProtectionStatusForSharing(string shortcutOrFolderPath)
        {
            // This method and the next two return a Select that is never materialised.
            // CallThriftMethod returns as soon as the remote list arrives, and ToClient runs
            // later, each time the caller enumerates, outside the lock and outside the exception
            // translation.
            return CallThriftMethod(() => client.S_GetFolderProtectionStatusForSharing(shortcutOrFolderPath).Select(pps => ThriftTypeConverter.ToClient(pps)));
        }

        public IEnumerable<PolicyProtectionStatus> GetSyncPointProtectionStatusForSharing(SyncPointId syncPointId)
        {
            return CallThriftMethod(() => client.S_GetSyncPointProtectionStatusForSharing(ThriftTypeConverter.ToThriftSyncPointId(syncPointId)).Select(pps => ThriftTypeConverter.ToClient(pps)));
        }
        
        public IEnumerable<PolicyProtectionStatus> GetProtectionStatus(string path)
        {
            return CallThriftMethod(() => client.S_GetProtectionStatus(path).Select(pps => ThriftTypeConverter.ToClient(pps)));
        }

        public CanAcceptFolderShareStatus CanAcceptFolderShare(string path, String recipientEmail)
        {
            return CallThriftMethod(
               () => EnumConverter<Generated.CanAcceptFolderShareStatus, CanAcceptFolderShareStatus>.Convert(client.S_CanAcceptFolderShare(path, recipientEmail)));
        }

        public CanAcceptFolderShareStatus CanAcceptSyncPointShare(SyncPointId syncPointId, string recipientEmail)
        {
            return CallThriftMethod(() => EnumConverter<Generated.CanAcceptFolderShareStatus, CanAcceptFolderShareStatus>.Convert(client.S_CanAcceptSyncPointShare(ThriftTypeConverter.ToThriftSyncPointId(syncPointId), recipientEmail)));
        }

        public bool CanAcceptLinkShare(string path, string recipientEmail)
        {
            // The link-share check returns the remote boolean directly, unlike the folder and sync
            // point checks above.
            return CallThriftMethod(() => client.S_CanAcceptLinkShare(path, recipientEmail));
        }
        
        public void RefreshStorageEndpointSet(bool getNow)
        {
            // getNow is forwarded unchanged.
            CallThriftMethod(() => client.S_RefreshStorageEndpointSet(getNow));
        }

        public void SetStorageEndpointCertificate(Guid storageEndpointId, string certificateThumbprint)
        {
            // The thumbprint string is sent as given, with the endpoint id as bytes.
            CallThriftMethod(() => client.S_SetStorageEndpointCertificate(storageEndpointId.ToByteArray(), certificateThumbprint));
        }

        public void UnMapSyncPointWithConfirmation(SyncPointId syncPointId)
        {
            CallThriftMethod(() => client.S_UnMapSyncPointWithConfirmation(ThriftTypeConverter.ToThriftSyncPointId(syncPointId)));
        }

        public void BrowseSyncPointOnlineById(SyncPointId syncPointId)
        {
            CallThriftMethod(() => client.S_BrowseSyncPointOnlineById(ThriftTypeConverter.ToThriftSyncPointId(syncPointId)));
        }

        public bool BrowseSyncPointOnlineByPath(string shortcutOrFolderPath)
        {
            // Returns whatever boolean the service reports for the path.
            return CallThriftMethod(() => client.S_BrowseSyncPointOnlineByPath(shortcutOrFolderPath));
        }

        public void DisplayMapSyncPointUI(SyncPointId syncPointId)
        {
            CallThriftMethod(() => client.S_DisplayMapSyncPointUI(ThriftTypeConverter.ToThriftSyncPointId(syncPointId)));
        }

        public void DisplayDeleteSyncPointUI(string shortcutOrFolderPath)
        {
            CallThriftMethod(() => client.S_DisplayDeleteSyncPointUI(shortcutOrFolderPath));
        }

        public bool CanDeleteSyncPoint(SyncPointId syncPointId)
        {
            return CallThriftMethod(() => client.S_CanDeleteSyncPoint(ThriftTypeConverter.ToThriftSyncPointId(syncPointId)));
        }

        public bool CanDeleteSyncPointByPath(string shortcutOrFolderPath)
        {
            return CallThriftMethod(() => client.S_CanDeleteSyncPointByPath(shortcutOrFolderPath));
        }

        public CanDeleteLocalFolderResult CanDeleteLocalFolder(SyncPointId syncPointId)
        {
            // The generated CanDeleteLocalFolderResult is mapped onto the client enum aliased at
            // the top.
            return CallThriftMethod(() => 
                EnumConverter<Generated.CanDeleteLocalFolderResult, CanDeleteLocalFolderResult>.Convert(
                    client.S_CanDeleteLocalFolder(ThriftTypeConverter.ToThriftSyncPointId(syncPointId))));
        }

        public bool IsSyncPointMappingAllowed(SyncPointId syncPointId)
        {
            return CallThriftMethod(() => client.S_IsSyncPointMappingAllowed(ThriftTypeConverter.ToThriftSyncPointId(syncPointId)));
        }

        public void EndObservingFolderInShell(string path)
        {
            CallThriftMethod(() => client.S_EndObservingFolderInShell(path));
        }

        public CanViewParticipantsResult TryGetSyncPointParticipants(SyncPointId syncPointId, out IEnumerable<Participant> participants)
        {
            // Only the remote call runs inside the wrapper. Converting the participants and the
            // result happens afterwards, outside the lock, and a null Participants list would make
            // Select throw ArgumentNullException here, untranslated.
            var r = CallThriftMethod(()=>client.S_TryGetSyncPointParticipants(ThriftTypeConverter.ToThriftSyncPointId(syncPointId)));
            // ToArray gives the caller a finished copy, so enumerating the out value does no
            // further conversion.
            participants = r.Participants.Select(p => ThriftTypeConverter.ToClientType(p)).ToArray();
            return EnumConverter<Generated.CanViewParticipantsResult, CanViewParticipantsResult>.Convert(r.Result);
        }

        public BandwidthProfile GetBandwidthProfile()
        {
            return CallThriftMethod(() => ThriftTypeConverter.ToClientType(client.S_GetBandwidthProfile()));
        }

        public SyncPoint UpdateSyncPointResharingSettings(
            SyncPointId syncPointId, 
            Dordalor.Client.Rest.SyncPointResharingPermission syncPointResharingPermission, 
            bool notifyOnResharing)
        {
            // The resharing permission enum is mapped to the generated enum, and the updated sync
            // point comes back converted.
            return CallThriftMethod(() => 
                ThriftTypeConverter.ToClientSyncPoint(
                    client.S_UpdateSyncPointResharingSettings(
                        ThriftTypeConverter.ToThriftSyncPointId(syncPointId),
                        EnumConverter<Dordalor.Client.Rest.SyncPointResharingPermission, Generated.SyncPointResharingPermission>.Convert(syncPointResharingPermission),
                        notifyOnResharing)));
        }

        public string GetOpenFileInOfficeOnlineUrl(string path, WopiOpenFileAction action, WopiFileLockCase fileLockCase)
        {
            // Both WOPI enums are mapped to their generated forms, and the URL string is returned
            // as received.
            return CallThriftMethod(() => 
                client.S_GetOpenFileInOfficeOnlineUrl(
                    path, 
                    EnumConverter<WOPI.WopiOpenFileAction, Generated.WopiOpenFileAction>.Convert(action), 
                    EnumConverter<WOPI.WopiFileLockCase, Generated.WopiFileLockCase>.Convert(fileLockCase)));
        }

        public void OpenFileInOfficeOnline(string path, WopiOpenFileAction action, WopiFileLockCase wopiFileLockCase)
        {
            CallThriftMethod(() => client.S_OpenFileInOfficeOnline(
                path,
                EnumConverter<WOPI.WopiOpenFileAction, Generated.WopiOpenFileAction>.Convert(action),
                EnumConverter<WOPI.WopiFileLockCase, Generated.WopiFileLockCase>.Convert(wopiFileLockCase)));
        }
        public void RequestOpenFileInOfficeOnline(string path, WopiOpenFileAction action)
        {
            // Only the open action is sent. No file lock case is sent with this request.
            CallThriftMethod(() => client.S_RequestOpenFileInOfficeOnline(
                path,
                EnumConverter<WOPI.WopiOpenFileAction, Generated.WopiOpenFileAction>.Convert(action)));
        }

        public CanOpenFileInOfficeOnlineResult CanOpenFileInOfficeOnline(string path)
        {
            return CallThriftMethod(() => 
                EnumConverter<Generated.CanOpenFileInOfficeOnlineResult, CanOpenFileInOfficeOnlineResult>.Convert(
                    client.S_CanOpenFileInOfficeOnline(path)));
        }

        public void CloseFileInOffice(string path, bool closeAppIfNoOpenFiles)
        {
            CallThriftMethod(() => client.S_CloseFileInOffice(path, closeAppIfNoOpenFiles));
        }

        public SyncPoint ShareFolder(string folderPath, IEnumerable<Participant> participants)
        {
            // The participants are converted and listed inside the lambda, so the sequence is
            // enumerated under the lock and again on a retry. ShareSyncPoint below does the same.
            return CallThriftMethod(() => 
                ThriftTypeConverter.ToClientSyncPoint(client.S_ShareFolder(folderPath,
                    participants.Select(x => ThriftTypeConverter.ToThriftType(x)).ToList())));
        }

        public SyncPoint ShareSyncPoint(SyncPointId syncPointId, IEnumerable<Participant> participants)
        {
            return CallThriftMethod(() =>
                ThriftTypeConverter.ToClientSyncPoint(
                    client.S_ShareSyncPoint(
                        ThriftTypeConverter.ToThriftSyncPointId(syncPointId),
                        participants.Select(x => ThriftTypeConverter.ToThriftType(x)).ToList())));
        }

        public SyncPoint GetImmediateSyncPointForPath(string path)
        {
            return CallThriftMethod(() =>
                ThriftTypeConverter.ToClientSyncPoint(client.S_GetImmediateSyncPointForPath(path)));
        }

        public CanChangeFileLock CanLockFile(string path)
        {
            // The three lock checks share one generated CanChangeFileLock result, which is mapped
            // to the client enum.
            return CallThriftMethod(() => 
                EnumConverter<Generated.CanChangeFileLock, CanChangeFileLock>
                    .Convert(client.S_CanLockFile(path)));
        }

        public CanChangeFileLock CanUnlockFile(string path)
        {
            return CallThriftMethod(() =>
                EnumConverter<Generated.CanChangeFileLock, CanChangeFileLock>
                    .Convert(client.S_CanUnlockFile(path)));
        }

        public CanChangeFileLock CanUpdateFileLock(string path)
        {
            return CallThriftMethod(() =>
                EnumConverter<Generated.CanChangeFileLock, CanChangeFileLock>
                    .Convert(client.S_CanUpdateFileLock(path)));
        }

        public void DisplayLockFileDialog(string path)
        {
            CallThriftMethod(() => client.S_DisplayLockFileDialog(path));
        }

        public void RequestUnlockFile(string path, FileLockTriggeringAction triggeringAction)
        {
            // The triggering action is mapped to the generated enum. UnlockFile below does the
            // same.
            CallThriftMethod(() =>
                client.S_RequestUnlockFile(path,
                    EnumConverter<FileLockTriggeringAction, Generated.FileLockTriggeringAction>.Convert(
                        triggeringAction)));
        }

        public void DisplayLockSettingsDialog(string path, FileLock fileLock)
        {
            // The client FileLock is converted with ToThrift before it is sent.
            CallThriftMethod(() =>
                client.S_DisplayLockSettingsDialog(path, ThriftTypeConverter.ToThrift(fileLock)));
        }

        public FileLock LockFile(string path, TimeSpan lockDuration, FileLockTriggeringAction triggeringAction)
        {
            // The duration is sent as TimeSpan ticks of 100 nanoseconds each. For example, 15
            // minutes is 15 × 60 × 10,000,000 = 9,000,000,000 ticks, which needs a long.
            return CallThriftMethod(() =>
                ThriftTypeConverter.ToClient(client.S_LockFile(path, lockDuration.Ticks,
                    EnumConverter<FileLockTriggeringAction, Generated.FileLockTriggeringAction>.Convert(
                        triggeringAction))));
        }

        public FileLock UpdateFileLock(string path, TimeSpan lockDuration, FileLockTriggeringAction triggeringAction)
        {
            // Uses the same tick encoding as LockFile, and returns the updated lock converted to
            // the client type.
            return CallThriftMethod(() =>
                ThriftTypeConverter.ToClient(client.S_UpdateFileLock(path, lockDuration.Ticks, 
                    EnumConverter<FileLockTriggeringAction, Generated.FileLockTriggeringAction>.Convert(
                        triggeringAction))));
        }

        public void UnlockFile(string path, FileLockTriggeringAction triggeringAction)
        {
            CallThriftMethod(() =>
                client.S_UnlockFile(path,
                    EnumConverter<FileLockTriggeringAction, Generated.FileLockTriggeringAction>.Convert(
                        triggeringAction)));
        }

        public FileLock GetFileLock(string path)
        {
            return CallThriftMethod(() =>
                ThriftTypeConverter.ToClient(client.S_GetFileLock(path)));
        }

        public bool TryGetCachedFileLock(string path, out FileLock fileLock)
        {
            // fileLock stays null unless the reply carries a lock. The returned flag is read from
            // the reply separately, and the conversion runs after the lock is released.
            fileLock = null;
            var result = 
                CallThriftMethod(() => client.S_TryGetCachedFileLock(path));
            if (result.FileLock != null)
            {
                fileLock = ThriftTypeConverter.ToClient(result.FileLock);
            }

            return result.Result;
        }

        public FileLockOrigin GetFileLockOrigin(FileLock fileLock)
        {
            // The lock is converted outward with ToThrift, and the origin comes back through
            // EnumConverter.
            return CallThriftMethod(() => 
                EnumConverter<Generated.FileLockOrigin, FileLockOrigin>.Convert(
                    client.S_GetFileLockOrigin(ThriftTypeConverter.ToThrift(fileLock))));
        }

        public void SetShowLinksToSubFolderSharesInDriveSetting(bool showLinksToSubFolderSharesInDrive)
        {
            CallThriftMethod(() => client.S_SetShowLinksToSubFolderSharesInDriveSetting(showLinksToSubFolderSharesInDrive));
        }

        public void SwitchToLatestVersion(string path, bool shouldSaveLocalChanges)
        {
            CallThriftMethod(() => client.S_SwitchToLatestVersion(path, shouldSaveLocalChanges));
        }

        public FileInUse FindLocalFileInUse(string path)
        {
            return CallThriftMethod(() =>
            {
                var file = client.S_FindLocalFileInUse(path);
                // A null reply is passed through as null instead of being handed to the converter.
                return file == null ? null : ThriftTypeConverter.ToClient(file);
            });
        }

        public IEnumerable<FileInUse> GetFileInUseInformation(string path)
        {
            // Null entries in the list stay null and the rest are converted. ToList runs inside
            // the lock.
            return CallThriftMethod(() => client.S_GetFileInUseInformation(path)
                .Select(file => file == null ? null : ThriftTypeConverter.ToClient(file)).ToList());
        }

        public bool TryGetUserById(int regionalOrchestrationLayerId, Guid userId, out User user)
        {
            var result = CallThriftMethod(() =>
                    client.S_TryGetUserById(regionalOrchestrationLayerId, userId.ToByteArray()));

            // user is converted only when Result is true, and is null otherwise, whatever the User
            // field holds. This conversion also runs outside the wrapper.
            user = result.Result ? ThriftTypeConverter.ToClientType(result.User) : null;
            
            return result.Result;
        }

        public IEnumerable<User> GetUsersById(Guid[] userIds, string path)
        {
            // The ids are turned into 16-byte arrays once, before the lock. The reply is converted
            // after the wrapper returns, so a conversion failure is not translated.
            var ids = userIds.Select(id => id.ToByteArray()).ToList();
            return CallThriftMethod(() =>
                client.S_GetUsersById(ids, path)).Select(u => ThriftTypeConverter.ToClientType(u)).ToList();
        }

        public IDictionary<string, byte[]> GetAvatars(IEnumerable<string> emails, uint size = 80)
        {
            // size defaults to 80 and is cast to int for the call. The dictionary is built after
            // the lock is released, and ToDictionary throws ArgumentException if the reply holds
            // the same email twice.
            return CallThriftMethod(() => client.S_GetAvatars(emails.ToList(), (int)size))
                .ToDictionary(avatar => avatar.Email, avatar => avatar.AvatarBytes);
        }
        
        public bool IsFileInCache(string path)
        {
            return CallThriftMethod(() => client.S_IsFileInCache(path));
        }

        public bool FileHasRemoteEdits(string path, long? fileinUseVersionId)
        {
            // The nullable version id goes through ToThriftType before it is sent.
            return CallThriftMethod(() => client.S_FileHasRemoteEdits(path, ThriftTypeConverter.ToThriftType(fileinUseVersionId)));
        }

        public FileInUse GetFileInUseToSwitchVersion(string path)
        {
            // Only the remote call is wrapped. A null reply gives null, and any other reply is
            // converted outside the lock.
            var file = CallThriftMethod(() => client.S_GetFileInUseToSwitchVersion(path));
            return file == null ? null : ThriftTypeConverter.ToClient(file);
        }


        public void DisplayMigrateLocalFolderToSyncDriveDialog(string path)
        {
            CallThriftMethod(() => client.S_DisplayMigrateLocalFolderToSyncDriveDialog(path));
        }

        public bool TryGetSyncPointByShortcutOrFolderPath(string path, out SyncPoint syncPoint)
        {
            syncPoint = null;
            // Same shape as TryGetCachedFileLock: syncPoint stays null unless the reply carries
            // one, and the flag comes straight from Result.
            var r = CallThriftMethod(() => client.S_TryGetSyncPointByShortcutOrFolderPath(path));
            if (r.SyncPoint != null)
            {
                syncPoint = ThriftTypeConverter.ToClientSyncPoint(r.SyncPoint);
            }
            return r.Result;
        }

        public void MigrateFolderToSyncDrive(string path)
        {
            CallThriftMethod(() => client.S_MigrateFolderToSyncDrive(path));
        }

        public IEnumerable<SyncPoint> GetSyncPointsWithOpenedFiles(IEnumerable<SyncPoint> syncPoints)
        {
            // The input sync points are converted once, before the lock, so a retry sends the same
            // converted list again.
            List<Generated.SyncPoint> thriftSyncPoints = new List<Generated.SyncPoint>();
            foreach(var syncPoint in syncPoints)
            {
                thriftSyncPoints.Add(Service.Thrift.ThriftTypeConverter.ToThriftSyncPoint(syncPoint));
            }
            return CallThriftMethod(() =>
            {
                // The reply is converted and listed inside the wrapper, so the caller receives
                // finished client objects.
                return
                    client.S_GetSyncPointsWithOpenedFiles(thriftSyncPoints)
                        .Select(s => ThriftTypeConverter.ToClientSyncPoint(s)).ToList();
            });
        }

        public bool HasDirectoryExcludedFiles(string path)
        {
            // Both directory checks return the remote boolean with no conversion.
            return CallThriftMethod(() => client.S_HasDirectoryExcludedFiles(path));
        }

        public bool HasDirectoryOpenFiles(string path)
        {
            return CallThriftMethod(() => client.S_HasDirectoryOpenFiles(path));
        }
    }
}
