using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Dordalor.Client.Service.Thrift.Generated;
using SyncPointNotFoundException = Dordalor.Client.Service.SyncPointNotFoundException;
using PauseReasonThrift = Dordalor.Client.Service.Thrift.Generated.PauseReason;
using PauseReason = Dordalor.Client.Threading.PauseReason;
using ThriftException = Dordalor.Client.Service.Thrift.Generated.ThriftException;
using CantCreateSyncpointException = Dordalor.Client.Service.Thrift.Generated.CantCreateSyncpointException;
using CantCreateSyncpointExceptionInternal = Dordalor.Client.Sync.CantCreateSyncpointException;
using CantLoadSyncPointParticipantsException = Dordalor.Client.Sync.CantLoadSyncPointParticipantsException;
using CantShareException = Dordalor.Client.CantShareException;
using CantUnmapException = Dordalor.Client.Service.Thrift.Generated.CantUnmapException;
using CantUploadFile = Dordalor.Client.Service.FileUploadingException;
using CanShareSyncPathStatus = Dordalor.Client.Service.Thrift.Generated.CanShareSyncPathStatus;
using PathAlreadyMappedException = Dordalor.Client.Service.Thrift.Generated.PathAlreadyMappedException;
using PathAlreadyMappedExceptionInternal = Dordalor.Client.Sync.PathAlreadyMappedException;
using CanNotExcludeDefaultSyncpointLocationException = Dordalor.Client.Service.Thrift.Generated.CanNotExcludeDefaultSyncpointLocationException;
using CanNotExcludeInFoldersToMapLocationException = Dordalor.Client.Service.Thrift.Generated.CanNotExcludeInFoldersToMapLocationException;

namespace Dordalor.Client.Service.Thrift
{
    // The generated types, not the client's of the same names in the enclosing namespaces.
    using BrowseSyncpointDetails = Dordalor.Client.Service.Thrift.Generated.BrowseSyncpointDetails;
    using InUseState = Dordalor.Client.Service.Thrift.Generated.InUseState;
    using LocalStorageSpaceInfo = Dordalor.Client.Service.Thrift.Generated.LocalStorageSpaceInfo;
    using Policy = Dordalor.Client.Service.Thrift.Generated.Policy;
    using Quota = Dordalor.Client.Service.Thrift.Generated.Quota;
    using TransferInformation = Dordalor.Client.Service.Thrift.Generated.TransferInformation;
    /// <summary>
    /// Object of this class is instantiated when new connection is received on the TCP socket.
    /// It sets up the reader and writer streams (see base class for details) and runs the protocol
    /// with Thrift processor, calling the appropriate functions on the synchronization service.
    /// </summary>
    public class ThriftSyncService : ThriftIncomingConnection, Generated.SyncService.Iface, Generated.SyncService.ISync
    {
        /// <summary>
        /// All engine calls from this connection go through CallServiceMethod, which takes the lock
        /// on sync before calling this service.
        /// </summary>
        private readonly ISyncService syncService;

        /// <summary>
        /// Creates a new ThriftSyncService object for the supplied TCP client.
        /// </summary>
        /// <param name="serviceLocator"></param>
        /// <param name="syncService"></param>
        /// <param name="token"></param>
        /// <param name="tcpClient"></param>
        /// <param name="connectionClosedCallback"></param>
        public ThriftSyncService(ServiceLocator serviceLocator, ISyncService syncService, string token, System.Net.Sockets.TcpClient tcpClient, Action connectionClosedCallback)
            :base(serviceLocator, token, tcpClient, connectionClosedCallback)
        {
            // The log field is set here so that the wrapper's catch-all can record any exception
            // not mapped to a protocol exception.
            log = log4net.LogManager.GetLogger(typeof (ThriftSyncService));
            this.syncService = syncService;
        }

        /// <summary>
        /// Hooks up Thrift processor to the synchronization service and runs the protocol. This will continue till protocol is finished.
        /// </summary>
        /// <param name="protocol">Protocol returned from <see cref="ThriftIncomingConnection.SetupReaderWriter"/></param>
        protected override void RunProtocol(global::Thrift.Protocol.TProtocol protocol)
        {
            // The finally block always closes the transport and raises the closed callback,
            // whether the loop ended normally or through an exception.
            try
            {
                Generated.SyncService.Processor processor = new Generated.SyncService.Processor(this);
                do
                {
                    // Process returns false when the peer closes the stream or the protocol ends.
                    // The loop also stops when S_Dispose clears running from another thread.
                    if (!processor.Process(protocol, protocol))
                        running = false;
                } while (running);
            }
            finally
            {
                // make sure we close out stream in any case
                if (transport != null)
                {
                    // The transport is set to null after it is closed, so a second pass through
                    // this code does not close it twice.
                    transport.Close();
                    transport = null;
                }
                // The callback is raised only after the transport is closed, so the owner never
                // sees the connection as finished while its socket is still open.
                connectionClosedCallback();
            }
        }

        /// <summary>
        /// Called after object had finished and is being disposed.
        /// </summary>
        protected override void Dispose_Int()
        {
            // nothing to do
        }

        #region SyncService.ISync methods

        /// <summary>
        /// Disposes of this interface
        /// </summary>
        public void S_Dispose()
        {
            // we don't Dispose in any case
            running = false;

            // this is to prevent race condition when external thread may not see updated value for boolean member variable
            Thread.MemoryBarrier();
        }
        #endregion

        /// <summary>
        /// Runs one engine call under the connection's lock, so calls from this connection never
        /// overlap, and turns every engine exception into a protocol exception the client can
        /// receive. The order of the catch clauses matters: a specific type placed below a type it
        /// derives from would never be reached, and anything not listed falls through to the
        /// generic ThriftException at the end.
        /// </summary>
        private T CallServiceMethod<T>(Func<T> func)
        {
            lock (sync)
            {
                // While the engine call runs, the pool thread is made a foreground thread, so
                // process shutdown waits for it instead of cutting it off halfway. The finally
                // block always turns it back into a background thread, even when the call throws.
                Thread.CurrentThread.IsBackground = false;// Making the main synp thread non background 
                try
                {
                    return func();
                }
                catch (SyncPointNotFoundException exp)
                {
                    // The engine's sync point id is turned into the protocol id so the client can
                    // tell which sync point was missing.
                    throw new Generated.SyncPointNotFoundException(exp.SyncPointId.ToThriftSyncPointId());
                }
                catch (Dordalor.Client.Sync.InvalidPathException exp)
                {
                    throw new Dordalor.Client.Service.Thrift.Generated.InvalidPathException(exp.Path, exp.Reason);
                }
                catch (ConcurrencyException exp)
                {
                    throw new Generated.ConcurrencyException(exp.Message);
                }
                catch (CantUploadFile exp)
                {
                    throw new Dordalor.Client.Service.Thrift.Generated.FileUploadingException(exp.Path);
                }
                catch (NotPartOfASyncPointException exp)
                {
                    throw new Dordalor.Client.Service.Thrift.Generated.NotPartOfASyncPointException(exp.Path);
                }
                catch (Service.CanNotExcludeDefaultSyncpointLocationException)
                {
                    throw new Dordalor.Client.Service.Thrift.Generated.CanNotExcludeDefaultSyncpointLocationException();
                }
                catch (Service.CanNotExcludeInFoldersToMapLocationException)
                {
                    throw new Dordalor.Client.Service.Thrift.Generated.CanNotExcludeInFoldersToMapLocationException();
                }
                catch (CantLoadSyncPointParticipantsException)
                {
                    throw new Dordalor.Client.Service.Thrift.Generated.CantLoadSyncPointParticipantsException();
                }
                catch (InvalidPasswordException)
                {
                    throw new Dordalor.Client.Service.Thrift.Generated.InvalidPasswordException();
                }
                catch (NoConnectionException)
                {
                    throw new Dordalor.Client.Service.Thrift.Generated.NoConnectionException();
                }
                catch (Sync.StorageEndpointWebServicesClient.InvalidStorageEndpointToken exp)
                {
                    throw new Dordalor.Client.Service.Thrift.Generated.InvalidStorageEndpointToken{ Reason = exp.Message };
                }
                catch (Sync.CantCreateSyncpointException exp)
                {
                    // Reason is mapped by EnumConverter, so the engine and protocol enums for this
                    // status must stay in step. Path is the original path of the sync path, not a
                    // normalized form.
                    throw new Generated.CantCreateSyncpointException
                              {
                                  Reason = EnumConverter<Sync.CanMapAtPathStatus, Generated.CanMapAtPathStatus>.Convert(exp.Reason),
                                  Path = exp.SyncPath.CalculateOriginalPath(),
                                  CurrentSyncPoint = exp.SyncPoint.ToThriftSyncPoint(),
                                  ConflictingSyncPoints = exp.ConflictingSyncPoints?.Select(sp => sp.ToThriftSyncPoint()).ToList()
                              };
                }
                catch (Sync.PathAlreadyMappedException exp)
                {
                    throw new PathAlreadyMappedException(exp.Message) { SyncPoint = exp.SyncPoint.ToThriftSyncPoint() };
                }
                catch (CantShareException exp)
                {
                    // Reason goes through EnumConverter between the two CanShareSyncPathStatus
                    // enums, so both must keep matching members.
                    throw new Generated.CantShareException
                    {
                        Path = exp.SyncPath.CalculateOriginalPath(),
                        Reason = EnumConverter<Sync.CanShareSyncPathStatus, CanShareSyncPathStatus>.Convert(exp.Reason),
                        ConflictingSyncPoint = exp.ConflictingSyncPoint.ToThriftSyncPoint()
                    };
                }
                catch (Rest.Error.CanNotDeleteSyncPointException exp)
                {
                    throw new Dordalor.Client.Service.Thrift.Generated.CanNotDeleteSyncPointException
                        {
                          SyncPointId = exp.SyncPointId.ToThriftSyncPointId(), 
                          Reason = EnumConverter<Rest.Error.CanNotDeleteSyncPointException.CanNotDeleteReason, 
                              Generated.CanNotDeleteReason>.Convert(exp.Reason)
                        };
                }
                catch (Drive.CanNotFavoriteException exp)
                {
                    throw new Generated.CanNotFavoriteException
                    {
                        Reason = EnumConverter<Drive.CanNotFavoriteReason, Generated.CanNotFavoriteReason>.Convert(exp.Reason),
                        Path = exp.SyncPath.CalculateOriginalPath(),
                        Rules = exp.Rules.ToList(),
                    };
                }
                catch (PolicyProtectedShareException exp)
                {
                    throw new Generated.PolicyProtectedShareException()
                              {
                                  Reason = exp.Message
                              };
                }
                catch (Exception exp)
                {
                    // Any other exception is logged, then sent to the client as a ThriftException.
                    // Its details hold the full text of the exception and of each inner exception
                    // in turn, outermost first, so the client sees the whole cause chain and the
                    // connection stays usable for the next call.
                    log.Error("Unhandled exception in synchronization service", exp);
                    StringBuilder sb = new StringBuilder("Unhandled exception in synchronization service:\n\n");
                    Exception ex = exp;
                    // A do-while loop is used because exp is never null here, so at least one
                    // entry is always written.
                    do
                    {
                        sb.AppendLine(ex.ToString());
                        ex = ex.InnerException;
                    } while (ex != null);
                    throw new ThriftException
                              {
                                  ErrorDetails = sb.ToString()
                              };
                }
                finally
                {
                    // Thread is from the pool, mark it as background again
                    Thread.CurrentThread.IsBackground = true;
                }
            }
        }

        /// <summary>
        /// A void action is wrapped as a function that returns a throwaway byte, so both kinds of
        /// call share one lock and one exception mapping.
        /// </summary>
        private void CallServiceMethod(Action action)
        {
            // reuse generic method to call action
            CallServiceMethod(() => {action(); return default(byte);});
        }

        #region Thrift SyncService.Iface member functions

        /// <summary>
        /// Updates credentials for this client.
        /// </summary>
        /// <param name="machineIdBytes"></param>
        /// <param name="machineToken"></param>
        /// <param name="machineTokenValidUntilUtcString"></param>
        public void S_UpdateCredentials(byte[] machineIdBytes, SecureString machineToken, string machineTokenValidUntilUtcString)
        {
            // new Guid(byte[]) throws unless the array is exactly 16 bytes. The conversion happens
            // outside CallServiceMethod, so that exception is not mapped and reaches the Thrift
            // processor as it is.
            Guid machineId = new Guid(machineIdBytes);
            DateTime machineTokenValidUntilUtc;
            // The TryParseExact result is ignored. If the string is not a round-trip "o"
            // timestamp, machineTokenValidUntilUtc stays default(DateTime), which is
            // DateTime.MinValue, and that value is passed on. With AdjustToUniversal, a value such
            // as "2000-01-01T02:00:00+02:00" is stored as 00:00 UTC.
            DateTime.TryParseExact(machineTokenValidUntilUtcString, "o", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out machineTokenValidUntilUtc);
            CallServiceMethod(() => syncService.UpdateCredentials(machineId, machineToken.ToClientSecureString(), machineTokenValidUntilUtc));
        }

        /// <summary>
        /// Instructs client to exit the app if possible.
        /// If files are being uploaded and not paused client will refuse to quit and will return CanNotExitReason.
        /// </summary>
        /// <param name="forceQuit">If true, will force to quit retreating from by any means possible, dropping uploads</param>
        /// <returns></returns>
        public CancelExitResult S_Quit(bool forceQuit)
        {
            return CallServiceMethod(() => syncService.Quit(forceQuit).ToThriftCancelExitResult());
        }

        /// <summary>
        /// Pauses all synchronization.
        /// </summary>
        /// <param name="reason"></param>
        public void S_Pause(PauseReasonThrift reason)
        {
            // The protocol pause reason is converted into the threading enum, so the two must keep
            // matching members.
            CallServiceMethod(()=>syncService.Pause(EnumConverter<PauseReasonThrift, PauseReason>.Convert(reason)));
        }

        /// <summary>
        /// Resume all synchronization.
        /// </summary>
        /// <param name="reason">Reason of pause to resume.</param>
        public void S_Resume(PauseReasonThrift reason)
        {
            // Resume is called with a reason, matching the reason used in S_Pause.
            CallServiceMethod(() => syncService.Resume(EnumConverter<PauseReasonThrift, PauseReason>.Convert(reason)));
        }

        /// <summary>
        /// Gets synchronization point (sync mapping) by its id.
        /// </summary>
        /// <param name="syncPointId"></param>
        /// <returns></returns>
        public SyncPoint S_GetSyncPoint(Generated.SyncPointId syncPointId)
        {
            return CallServiceMethod(() => syncService.GetSyncPoint(syncPointId.ToClientSyncPointId()).ToThriftSyncPoint());
        }

        /// <summary>
        /// Maps a local destination to a remote source, creating a new sync point
        /// </summary>
        /// <param name="syncPointId"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        public SyncPoint S_Map(Generated.SyncPointId syncPointId, string path)
        {
            return CallServiceMethod(() => syncService.Map(syncPointId.ToClientSyncPointId(), path).ToThriftSyncPoint());
        }

        /// <summary>
        /// Unmaps specified sync point, deleting it and all files.
        /// </summary>
        /// <param name="syncPointId"></param>
        /// <returns></returns>
        public SyncPoint S_UnMap(Generated.SyncPointId syncPointId)
        {
            return CallServiceMethod(() => syncService.UnMap(syncPointId.ToClientSyncPointId()).ToThriftSyncPoint());
        }

        /// <summary>
        /// Deletes specified sync point, but doesn't unmap it.
        /// </summary>
        /// <param name="syncPointId"></param>
        /// <param name="alsoDeleteLocalFolder">If true, remove the local folder</param>
        /// <returns></returns>
        public void S_Delete(Generated.SyncPointId syncPointId, bool alsoDeleteLocalFolder)
        {
            CallServiceMethod(() => syncService.Delete(syncPointId.ToClientSyncPointId(), alsoDeleteLocalFolder));
        }

        /// <summary>
        /// Translator shell extension needs this method
        /// Renames sync point and returns its new version
        /// </summary>
        /// <param name="syncPointId"></param>
        /// <param name="newName"></param>
        /// <returns></returns>
        public SyncPoint S_Rename(Generated.SyncPointId syncPointId, string newName)
        {
            return CallServiceMethod(() => syncService.Rename(syncPointId.ToClientSyncPointId(), newName).ToThriftSyncPoint());
        }

        /// <summary>
        /// Adds a new sync point for the supplied path.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public SyncPoint S_Add(string path)
        {
            return CallServiceMethod(() => syncService.Add(path).ToThriftSyncPoint());
        }

        /// <summary>
        /// Displays Add UI to the user with supplied path.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public void S_DisplayAdd(string path)
        {
            CallServiceMethod(() => syncService.DisplayAdd(path));
        }

        /// <summary>
        /// Gets all sync points on the client.
        /// </summary>
        /// <returns></returns>
        public List<SyncPoint> S_GetSyncPoints()
        {
            return CallServiceMethod(() => syncService.GetSyncPoints().Select(ThriftTypeConverter.ToThriftSyncPoint).ToList());
        }

        /// <summary>
        /// Refreshes sync points on all connected storage endpoints, which will get sync points removed and added by the company admin shared from outside. Will check availability of the sync points which are not mapped (Eg. No permission, Source Deleted etc.).
        /// </summary>
        public void S_RefreshSyncPoints()
        {
            CallServiceMethod(() => syncService.RefreshSyncPoints());
        }

        /// <summary>
        /// Schedules (with limited frequency) to refresh sync points on all connected storage endpoints
        /// </summary>
        public void S_ScheduleRefreshSyncPoints(int regionalOrchestrationLayerId)
        {
            CallServiceMethod(()=> syncService.ScheduleRefreshSyncPoints(regionalOrchestrationLayerId));
        }

        /// <summary>
        /// Get all storage endpoints known to the client.
        /// </summary>
        /// <returns></returns>
        public List<StorageEndpoint> S_GetStorageEndpoints()
        {
            return CallServiceMethod(() => syncService.GetStorageEndpoints().Select(se=>se.ToThriftStorageEndpoint()).ToList());
        }

        /// <summary>
        /// Get all regional orchestration layers.
        /// </summary>
        /// <returns></returns>
        public List<RegionalOrchestrationLayer> S_GetRegionalOrchestrationLayers()
        {
            return CallServiceMethod(() => syncService.GetRegionalOrchestrationLayers().Select(rol=>rol.ToThriftRegionalOrchestrationLayer()).ToList());
        }

        /// <summary>
        /// Get home regional orchestration layer.
        /// </summary>
        /// <returns></returns>
        public RegionalOrchestrationLayer S_GetHomeRegionalOrchestrationLayer()
        {
            return CallServiceMethod(() => syncService.GetHomeRegionalOrchestrationLayer().ToThriftRegionalOrchestrationLayer());
        }

        /// <summary>
        /// Get URL for My Dordalor page.
        /// </summary>
        /// <returns></returns>
        public string S_GetMyDordalorUrl()
        {
            return CallServiceMethod(() => syncService.GetMyDordalorUrl());
        }

        /// <summary>
        /// Get URL for the online file browser (which defaults to My Dordalor page).
        /// </summary>
        /// <returns></returns>
        public string S_GetOnlineFileBrowserUrl()
        {
            return CallServiceMethod(() => syncService.GetOnlineFileBrowserUrl());
        }

        /// <summary>
        /// Get URL for the built-in help site or other configured URL.
        /// </summary>
        /// <returns></returns>
        public string S_GetHelpUrl()
        {
            return CallServiceMethod(() => syncService.GetHelpUrl());
        }

        /// <summary>
        /// Get URL for providing client feedback (which defaults to built-in PHP app, or may be overridden in client configuration).
        /// </summary>
        /// <returns></returns>
        public string S_GetFeedbackUrl()
        {
            return CallServiceMethod(() => syncService.GetFeedbackUrl());
        }

        /// <summary>
        /// Display UI to share a sync point by its local path
        /// </summary>
        /// <param name="shareFolder"></param>
        /// <returns></returns>
        public void S_DisplayShareFolder(string shareFolder)
        {
            CallServiceMethod(() => syncService.DisplayShareFolder(shareFolder));
        }

        /// <summary>
        /// Get company policy destination protection status for sharing a folder with external people. 
        /// First element of list is source, second destination (if present)
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public List<PolicyProtectionStatus> S_GetFolderProtectionStatusForSharing(string path)
        {
            return CallServiceMethod(() => syncService.GetFolderProtectionStatusForSharing(path).Select(pps=>pps.ToThrift()).ToList());
        }

        /// <summary>
        /// Check that company policy allows sharing a sync point to external users
        /// Null for source and destination filed if we don't have access to detailed policy 
        /// (=> user not in policy group and no sync point with required path access)
        /// First element of list is source, second destination (if present)
        /// </summary>
        /// <param name="syncPointId"></param>
        /// <returns></returns>
        public List<PolicyProtectionStatus> S_GetSyncPointProtectionStatusForSharing(Generated.SyncPointId syncPointId)
        {
            return CallServiceMethod(() => syncService.GetSyncPointProtectionStatusForSharing(syncPointId.ToClientSyncPointId()).Select(pps=>pps.ToThrift()).ToList());
        }

        /// <summary>
        /// Display UI to share a single file by it's local path
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public void S_DisplayShareFileUrl(string path)
        {
            CallServiceMethod(()=>syncService.DisplayShareFileUrl(path));
        }

        /// <summary>
        /// Checks if a synchronized item can be excluded.
        /// </summary>
        /// <param name="path"></param>
        /// <param name="exclusionType"></param>
        /// <returns></returns>
        public CanExcludePath S_CanExclude(string path, ExclusionType exclusionType)
        {
            // The exclusion type is converted into the engine enum, and the engine's
            // CanExcludePath result is converted back into the protocol enum. Both pairs of enums
            // must keep matching members.
            return CallServiceMethod(()=>EnumConverter<Exclude.CanExcludePath, CanExcludePath>.Convert(syncService.CanExclude(path, EnumConverter<ExclusionType, Exclude.ExclusionType>.Convert(exclusionType))));
        }

        /// <summary>
        /// Excludes a file (if any) with a given path from synchronization.
        /// </summary>
        /// <param name="exclusionType"></param>
        /// <returns></returns>
        public void S_Exclude(ExclusionType exclusionType, string path)
        {
            CallServiceMethod(() => syncService.Exclude(EnumConverter<ExclusionType, Exclude.ExclusionType>.Convert(exclusionType), path));
        }

        /// <summary>
        /// Excludes a file (if any) with a given path from synchronization.
        /// </summary>
        /// <param name="exclusionType"></param>
        /// <returns></returns>
        public void S_ExcludeWithErrorNotification(ExclusionType exclusionType, string path)
        {
            CallServiceMethod(() => syncService.ExcludeWithErrorNotification(EnumConverter<ExclusionType, Exclude.ExclusionType>.Convert(exclusionType), path));
        }

        /// <summary>
        /// Displays UI to exclude local file from sync.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public void S_DisplayExcludeFile(string path)
        {
            CallServiceMethod(()=>syncService.DisplayExcludeFile(path));
        }

        /// <summary>
        /// Displays dialog that notifies user that default mapping location should not be excluded.
        /// </summary>
        public void S_DisplayCanNotExcludeDefaultSyncpointLocation()
        {
            // The method group is passed straight in, which uses the Action overload.
            CallServiceMethod(syncService.DisplayCanNotExcludeDefaultSyncpointLocation);
        }

        /// <summary>
        /// Displays dialog that notifies user that parent location of In Folders To Map should not be excluded.
        /// </summary>
        public void S_DisplayCanNotExcludeInFoldersToMapLocation(string path)
        {
            CallServiceMethod(() => syncService.DisplayCanNotExcludeInFoldersToMapLocation(path));
        }

        /// <summary>
        /// Displays dialog that notifies user that included location cannot be included because it itself or its ancestor is excluded by policy.
        /// </summary>
        public void S_DisplayCanNotIncludeInsideExcludedFolder(string path, bool mandatory)
        {
            CallServiceMethod(() => syncService.DisplayCanNotIncludeInsideExcludedFolder(path, mandatory));
        }

        /// <summary>
        /// This function removes "opt-out" (aka "enabled") exclusions with the specified ids.
        /// Note: "Admin-enforced" and "Opt-in" exclusions can not be removed this way.
        /// </summary>
        /// <param name="exclusionIdsToRemove"></param>
        /// <param name="expectedRemainingExclusionIds"></param>
        /// <returns></returns>
        public void S_RemoveExclusions(List<int> exclusionIdsToRemove, List<int> expectedRemainingExclusionIds)
        {
            CallServiceMethod(() => syncService.RemoveExclusions(exclusionIdsToRemove, expectedRemainingExclusionIds));
        }

        /// <summary>
        /// Gets current exclusions (same as rest api).
        /// </summary>
        /// <returns></returns>
        public List<Generated.Exclusion> S_GetExclusions()
        {
            return CallServiceMethod(() => syncService.GetExclusions().Select(e => e.ToThriftExclusion()).ToList());
        }

        /// <summary>
        /// Checks if a path is inside one of exclusions (including subfolders).
        /// </summary>
        /// <param name="path"></param>
        /// <param name="isDirectory"></param>
        /// <returns></returns>
        public bool S_IsExcluded(string path, bool isDirectory)
        {
            return CallServiceMethod(() => syncService.IsExcluded(path, isDirectory));
        }

        /// <summary>
        /// Return status for a file/directory
        /// </summary>
        /// <param name="path"></param>
        /// <param name="isDirectory"></param>
        /// <returns></returns>
        public FileSystemItemState S_GetStatus(string path, bool isDirectory)
        {
            return CallServiceMethod(() => syncService.GetStatus(path, isDirectory).ToThriftItemState());
        }

        /// <summary>
        /// Returns size information about transfers.
        /// </summary>
        /// <returns></returns>
        public TransferInformation S_GetTransferInformation()
        {
            return CallServiceMethod(() => syncService.GetTransferInformation().ToThriftType());
        }

        /// <summary>
        /// Returns information about uploads in progress and queued.
        /// </summary>
        /// <returns></returns>
        public List<Generated.PathAndSize> S_GetUploadQueue()
        {
            return CallServiceMethod(()=>syncService.GetUploadQueue().Select(x => x.ToThriftPathAndSize()).ToList());
        }

        /// <summary>
        /// Returns information about downloads in progress and queued.
        /// </summary>
        /// <returns></returns>
        public List<Generated.PathAndSize> S_GetDownloadQueue()
        {
            return CallServiceMethod(()=>syncService.GetDownloadQueue().Select(x => x.ToThriftPathAndSize()).ToList());
        }

        /// <summary>
        /// Returns information about quota.
        /// </summary>
        /// <returns></returns>
        public Quota S_GetQuota()
        {
            return CallServiceMethod(() => syncService.GetQuota().ToThriftQuota());
        }

        /// <summary>
        /// Unlinks this account.
        /// </summary>
        public void S_UnlinkAccount(bool skipUnlinkMachineWhenNetworkOff)
        {
            CallServiceMethod(() => syncService.UnlinkAccount(skipUnlinkMachineWhenNetworkOff));
        }

        /// <summary>
        /// Resets data store.
        /// </summary>
        public void S_ResetDataStore(string logMessage)
        {
            CallServiceMethod(() => syncService.ResetDataStore(logMessage));
        }

        /// <summary>
        /// Returns company policy
        /// </summary>
        public Policy S_GetCompanyPolicy()
        {
            return CallServiceMethod(() => syncService.GetCompanyPolicy().ToThriftPolicy());
        }

        /// <summary>
        /// Returns URL for shortcut's sync point when user clicks on "Browse Online" in shortcut menu.
        /// It removes any folders from path that do not exist in sync point.
        /// </summary>
        public string S_GetBrowseSyncPointUrl(BrowseSyncpointDetails browseSyncpointDetails)
        {
            return CallServiceMethod(() => syncService.GetBrowseSyncPointUrl(browseSyncpointDetails.ToBrowseSyncpointDetails()));
        }

        /// <summary>
        /// Returns URL for a folder (or shortcut) folder to see it in OSF or My Dordalor
        /// </summary>
        public string S_GetSelectInOnlineBrowserUrl(string folderPath)
        {
            return CallServiceMethod(() => syncService.GetSelectInOnlineBrowserUrl(folderPath));
        }

        /// <summary>
        /// Sets token for this client on the specified storage endpoint.
        /// </summary>
        /// <param name="storageEndpointId"></param>
        /// <param name="token"></param>
        public void S_SetStorageEndpointToken(byte[] storageEndpointId, string token)
        {
            // new Guid throws for any array whose length is not 16. This one runs inside the
            // lambda, so it ends up as a generic ThriftException.
            CallServiceMethod(() => syncService.SetStorageEndpointToken(new Guid(storageEndpointId), token));
        }

        /// <summary>
        /// Returns client token for this client for the specified storage endpoint.
        /// This method may block if this is the first time token is requested and needs to be established.
        /// </summary>
        /// <param name="storageEndpointId"></param>
        /// <returns></returns>
        public string S_GetStorageEndpointToken(byte[] storageEndpointId)
        {
            return CallServiceMethod(() => syncService.GetStorageEndpointToken(new Guid(storageEndpointId)));
        }

        /// <summary>
        /// Sends confirmation code by email.
        /// </summary>
        /// <param name="storageEndpointId"></param>
        /// <param name="syncPointId"></param>
        public void S_SendExternalUserConfirmationCodeEmail(byte[] storageEndpointId, Generated.SyncPointId syncPointId)
        {
            CallServiceMethod(() => syncService.SendExternalUserConfirmationCodeEmail(new Guid(storageEndpointId), syncPointId.ToClientSyncPointId()));
        }

        /// <summary>
        /// Sets external user token on the specified storage endpoint.
        /// </summary>
        /// <param name="storageEndpointId"></param>
        /// <param name="confirmationCode"></param>
        /// <param name="password"></param>
        public void S_ObtainAndSetStorageEndpointTokenViaConfirmationCode(byte[] storageEndpointId, string confirmationCode, string password)
        {
            CallServiceMethod(() => syncService.ObtainAndSetStorageEndpointTokenViaConfirmationCode(new Guid(storageEndpointId), confirmationCode, password));
        }

        /// <summary>
        /// Returns external user storage endpoint cookie for this client on the specified storage endpoint.
        /// </summary>
        /// <param name="storageEndpointId"></param>
        /// <returns></returns>
        public string S_ObtainStorageEndpointCookie(byte[] storageEndpointId)
        {
            return CallServiceMethod(() => syncService.ObtainStorageEndpointCookie(new Guid(storageEndpointId)));
        }

        /// <summary>
        /// Validate confirmation code.
        /// </summary>
        /// <param name="storageEndpointId"></param>
        /// <param name="confirmationCode"></param>
        /// <returns></returns>
        public bool S_ValidateConfirmationCode(byte[] storageEndpointId, string confirmationCode)
        {
            return CallServiceMethod(() => syncService.ValidateConfirmationCode(new Guid(storageEndpointId), confirmationCode));
        }

        /// <summary>
        /// Sets external user token on the specified storage endpoint.
        /// </summary>
        /// <param name="storageEndpointId"></param>
        /// <param name="password"></param>
        public void S_ObtainAndSetStorageEndpointTokenViaPassword(byte[] storageEndpointId, string password)
        {
            CallServiceMethod(() => syncService.ObtainAndSetStorageEndpointTokenViaPassword(new Guid(storageEndpointId), password));
        }

        /// <summary>
        /// Returns all company users.
        /// </summary>
        /// <returns></returns>
        public List<string> S_GetCompanyUsersEmail()
        {
            return CallServiceMethod(() => syncService.GetCompanyUsersEmail().ToList());
        }

        /// <summary>
        /// Returns all company groups.
        /// </summary>
        /// <returns></returns>
        public List<Generated.Group> S_GetCompanyGroups()
        {
            return CallServiceMethod(() => syncService.GetCompanyGroups().Select(x => x.ToThriftType()).ToList());
        }

        /// <summary>
        /// Returns a company's group results for the given keyword (up to the given count).
        /// </summary>
        /// <returns></returns>
        public List<Generated.Group> S_GetCompanyGroupSuggestions(string keyword, int count)
        {
            return CallServiceMethod(() => syncService.GetCompanyGroupSuggestions(keyword,count).Select(x => x.ToThriftType()).ToList());
        }

        /// <summary>
        /// Checks path on what sync point will be created when Map is called, and what existing sync points may conflict.
        /// If conflict would occur, user may call displayConflicts to open Sync tab and see list of conflicting sync points there.
        /// </summary>
        /// <param name="syncPointId"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        public Generated.CanMapAtPathResult S_CanMap(Generated.SyncPointId syncPointId, string path)
        {
            return CallServiceMethod(() =>
            {
                IEnumerable<Sync.SyncPoint> conflictingSyncPoints;
                // The conflicting sync points are read after the call. The Select below assumes
                // the engine always sets a non-null sequence.
                var result = syncService.CanMap(syncPointId.ToClientSyncPointId(), path, out conflictingSyncPoints);
                return new Generated.CanMapAtPathResult
                    {
                        Result = EnumConverter<Sync.CanMapAtPathStatus, Generated.CanMapAtPathStatus>.Convert(result),
                        ConflictingSyncPoints = conflictingSyncPoints.Select(sp => sp.ToThriftSyncPoint()).ToList()
                    };
            });
        }

        /// <summary>
        /// Same as CanMap but can be called by app before actual sync point is created.
        /// </summary>
        /// <returns></returns>
        public Generated.CanMapAtPathResult S_CanAdd(string path)
        {
            return CallServiceMethod(() =>
            {
                Sync.SyncPoint excessSyncPoint;
                var result = syncService.CanAdd(path, out excessSyncPoint);
                return new Generated.CanMapAtPathResult
                {
                    Result = EnumConverter<Sync.CanMapAtPathStatus, Generated.CanMapAtPathStatus>.Convert(result),
                    ConflictingSyncPoints = excessSyncPoint == null
                        ? new List<SyncPoint>()
                        : new List<SyncPoint>
                        {
                            excessSyncPoint.ToThriftSyncPoint()
                        }
                };
            });
        }

        /// <summary>
        /// Checks if Sharing can be performed on the local folder associated with a sync Point
        /// </summary>
        /// <returns></returns>
        public Generated.CanShareSyncPathResult S_CanShare(string path, bool isDirectory)
        {
            return CallServiceMethod(() =>
                                         {
                                             Sync.SyncPoint conflictingSyncPoint;
                                             var result = syncService.CanShare(path, isDirectory, out conflictingSyncPoint);
                                             return
                                                 new Generated.CanShareSyncPathResult
                                                     {
                                                         Result =
                                                             EnumConverter<Sync.CanShareSyncPathStatus, CanShareSyncPathStatus>
                                                             .Convert(result),
                                                         ConflictingSyncPoint =
                                                             conflictingSyncPoint.ToThriftSyncPoint()
                                                     };
                                         });
        }

        /// <summary>
        /// Checks if Sharing can be performed on the local folder associated with a sync Point
        /// </summary>
        /// <returns></returns>
        public Generated.CanShareSyncPathResult S_CanShareById(Generated.SyncPointId id)
        {
            return CallServiceMethod(() =>
            {
                Sync.SyncPoint conflictingSyncPoint;
                var result = syncService.CanShare(id.ToClientSyncPointId(), out conflictingSyncPoint);
                return
                    new Generated.CanShareSyncPathResult
                    {
                        Result =
                            EnumConverter
                                <Sync.CanShareSyncPathStatus, CanShareSyncPathStatus>
                                .Convert(result),
                        ConflictingSyncPoint =
                            conflictingSyncPoint.ToThriftSyncPoint()
                    };
            });
        }

        /// <summary>
        /// Returns quota for default storage endpoint.
        /// </summary>
        /// <returns></returns>
        public Quota S_GetDefaultStorageEndpointQuota()
        {
            return CallServiceMethod(() => syncService.GetDefaultStorageEndpointQuota().ToThriftQuota());
        }

        /// <summary>
        /// Returns quota for all storage endpoints owned by company.
        /// </summary>
        /// <returns></returns>
        public List<Quota> S_GetOwnedStorageEndpointsQuota()
        {
            return CallServiceMethod(() => syncService.GetOwnedStorageEndpointsQuota().Select(x=>x.ToThriftQuota()).ToList());
        }

        /// <summary>
        /// Returns quota for all foreign storage endpoints.
        /// </summary>
        /// <returns></returns>
        public List<Quota> S_GetSharedStorageEndpointsQuota()
        {
            return CallServiceMethod(() => syncService.GetSharedStorageEndpointsQuota().Select(x=>x.ToThriftQuota()).ToList());
        }

        /// <summary>
        /// Displays dialog that explains why user can't add exclude a path.
        /// </summary>
        public void S_DisplayExcludedByAdminPolicy()
        {
            CallServiceMethod(syncService.DisplayExcludedByAdminPolicy);
        }

        /// <summary>
        /// Displays Manage UI with selected path.
        /// </summary>
        public void S_DisplayManage(string path)
        {
            CallServiceMethod(()=>syncService.DisplayManage(path));
        }

        /// <summary>
        /// Displays UI to make file included.
        /// </summary>
        /// <param name="path"></param>
        public void S_DisplayIncludeFile(string path)
        {
            CallServiceMethod(() => syncService.DisplayIncludeFile(path));
        }

        /// <summary>
        /// Displays UI to make folder excluded.
        /// </summary>
        public void S_DisplayExcludeFolder(string path)
        {
            CallServiceMethod(() => syncService.DisplayExcludeFolder(path));
        }

        /// <summary>
        /// Displays UI to make folder included.
        /// </summary>
        public void S_DisplayIncludeFolder(string path)
        {
            CallServiceMethod(() => syncService.DisplayIncludeFolder(path));
        }

        /// <summary>
        /// Returns sync point from mapped path. E.g. For SDE new shortcut sync point will be returned.
        /// </summary>
        /// <param name="path">A path to shortcut or mapped folder</param>
        /// <returns>Matching sync point. Never returns null</returns>
        /// <exception cref="SyncPointNotFoundException">No sync point found for given path</exception>
        public SyncPoint S_GetSyncPointFromMappedPath(string path)
        {
            // ToThriftSyncPoint is applied outside CallServiceMethod, so an exception thrown while
            // converting the result is not mapped or logged by the wrapper.
            return CallServiceMethod(() => syncService.GetSyncPointFromMappedPath(path)).ToThriftSyncPoint();
        }

        /// <summary>
        /// Displays shared help site.
        /// </summary>
        public void S_DisplayHelpUrl()
        {
            CallServiceMethod(syncService.DisplayHelpUrl);
        }

        /// <summary>
        /// Checks whether the path is within an excluded space and whether the current user has any write permission at this path
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public bool S_HasWritePermissionAtPath(string path)
        {
            return CallServiceMethod(()=>syncService.HasWritePermissionAtPath(path));
        }

        /// <summary>
        /// Returns all company users.
        /// </summary>
        /// <returns></returns>
        public List<User> S_GetCompanyUsers()
        {
            return CallServiceMethod(() => syncService.GetCompanyUsers().Select(user => user.ToThriftType()).ToList());
        }

        /// <summary>
        /// Returns a company's user suggestions for the given keyword (up to the given count).
        /// </summary>
        /// <returns></returns>
        public List<UserSuggestion> S_GetCompanyUserSuggestions(string keyword, int count)
        {
            return CallServiceMethod(() => syncService.GetCompanyUserSuggestions(keyword, count).Select(user => user.ToThriftType()).ToList());
        }

        /// <summary>
        /// Gets a SyncPoint entirely contained in or containing the given path
        /// </summary>
        public NullableSyncPoint S_GetSyncPointForPath(string path)
        {
            return CallServiceMethod(()=>syncService.GetSyncPointForPath(path).ToThriftNullableSyncPoint());
        }

        /// <summary>
        /// Gets the SyncPoint associated with a shortcut
        /// </summary>
        public NullableSyncPoint S_GetSyncPointByShortcutPath(string path)
        {
            return CallServiceMethod(()=>syncService.GetSyncPointByShortcutPath(path).ToThriftNullableSyncPoint());
        }

        /// <summary>
        /// Determines if the given SyncPoint may be unmaped
        /// </summary>
        public Generated.CanUnmap S_CanUnmapSyncPoint(Generated.SyncPointId syncPointId)
        {
            return CallServiceMethod(()=>EnumConverter<Dordalor.Client.CanUnmap, Generated.CanUnmap>.Convert(syncService.CanUnmapSyncPoint(syncPointId.ToClientSyncPointId())));
        }

        /// <summary>
        /// Displays the Startup UI, if not already displayed. This is the UI that is typically shown after the client is first installed.
        /// </summary>
        public void S_DisplayStartupUI()
        {
            CallServiceMethod(syncService.DisplayStartupUI);
        }

       /// <summary>
        /// Finds all SyncPoints with paths immediately of for the given parent syncpoint
        /// </summary>
        public List<SyncPoint> S_GetDescendentsForSyncPoint(Generated.SyncPointId parentSyncPointId)
        {
            return CallServiceMethod(() => syncService.GetDescendentsForSyncPoint(parentSyncPointId.ToClientSyncPointId()).Select(sp => sp.ToThriftSyncPoint()).ToList());
        }

       /// <summary>
        /// Finds all SyncPoints with paths immediately of for the given parent syncpoint
        /// </summary>
        public List<SyncPoint> S_GetExplicitlyMappedDescendentsForSyncPoint(Generated.SyncPointId parentSyncPointId)
        {
            return CallServiceMethod(() => syncService.GetExplicitlyMappedDescendentsForSyncPoint(parentSyncPointId.ToClientSyncPointId()).Select(sp => sp.ToThriftSyncPoint()).ToList());
        }

        /// <summary>
        /// Returns information about whether a directory is in use by another process
        /// </summary>
        public InUseState S_GetInUseState(string path)
        {
            return CallServiceMethod(()=>EnumConverter<Dordalor.Client.Service.InUseState, InUseState>.Convert(syncService.GetInUseState(path)));
        }

        /// <summary>
        /// Returns the Dordalor Drive path
        /// </summary>
        public NullableString S_GetDordalorDrivePath()
        {
            return CallServiceMethod(() => syncService.GetDordalorDrivePath().ToThriftType());
        }

        /// <summary>
        /// Retrieves the state of the Dordalor Drive
        /// </summary>
        public DriveState S_GetDordalorDriveState()
        {
            return CallServiceMethod(() => EnumConverter<Drive.DriveState, DriveState>.Convert(syncService.GetDordalorDriveState()));
        }

        /// <summary>
        /// Returns the Dordalor Drive entry folder path
        /// </summary>
        public String S_GetDordalorEntryFolderPath()
        {
            // The method group is passed straight in, which uses the generic Func<string>
            // overload.
            return CallServiceMethod(syncService.GetDordalorEntryFolderPath);
        }

        /// <summary>
        /// Sets the specified Dordalor Drive cache size in bytes
        /// </summary>
        public void S_SetDriveCacheSize(long cacheSizeInBytes)
        {
            CallServiceMethod(() => syncService.SetDriveCacheSize(cacheSizeInBytes));
        }

        /// <summary>
        /// Retrieves the path of a SyncPoint (with a minimum of trimming that may be required). Can work with
        /// respect to a parent path
        /// </summary>
        public String S_GetSyncPointPath(Generated.SyncPointId syncPointId, String parentPath, String userSelectedName)
        {
            return CallServiceMethod(() => syncService.GetSyncPointPath(syncPointId.ToClientSyncPointId(), parentPath, userSelectedName));
        }

        /// <summary>
        /// Sets Favorite flag for a local path of the Dordalor Drive
        /// </summary>
        public void S_SetFavorite(string path, bool enabled, bool isDirectory)
        {
            CallServiceMethod(() => syncService.SetFavorite(path, enabled, isDirectory));
        }

        /// <summary>
        /// Sets AvailableOffline flag for a local path of the Dordalor Drive
        /// </summary>
        public void S_SetAvailableOfflineWithConfirmation(string path, bool enabled, bool isDirectory)
        {
            CallServiceMethod(() => syncService.SetAvailableOfflineWithConfirmation(path, enabled, isDirectory));
        }

        /// <summary>
        /// Displays modal UI notification why an item can't be favorited
        /// </summary>
        public void S_DisplayCanNotFavorite(string path, CanNotFavoriteReason reason)
        {
            // The reason is converted from the protocol enum into the Drive enum before the engine
            // call.
            CallServiceMethod(() => syncService.DisplayCanNotFavorite(path, EnumConverter<CanNotFavoriteReason, Drive.CanNotFavoriteReason>.Convert(reason)));
        }

        /// <summary>
        /// Displays modal UI notification when there is not enough space
        /// </summary>
        public void S_DisplayFavoriteLowFreeSpace(string path)
        {
            CallServiceMethod(() => syncService.DisplayFavoriteLowFreeSpace(path));
        }

        /// <summary>
        /// Displays modal UI notification when the specified path is not a part of a SyncPoint
        /// </summary>
        public void S_DisplayNotPartOfASyncPoint(string path)
        {
            CallServiceMethod(() => syncService.DisplayNotPartOfASyncPoint(path));
        }

        /// <summary>
        /// Loads regional orchestration layers during installation.
        /// </summary>
        public void S_LoadRegionalOrchestrationLayersDuringInstallation(string email)
        {
            CallServiceMethod(()=>syncService.LoadRegionalOrchestrationLayersDuringInstallation(email));
        }

        /// <summary>
        /// Gets a bool indicating whether some initial sync points have been loaded
        /// </summary>
        public bool S_GetSyncPointsInitializedStatus()
        {
            return CallServiceMethod(syncService.GetSyncPointsInitializedStatus);
        }

        /// <summary>
        /// Retrieves a local storage space and space used information
        /// </summary>
        public LocalStorageSpaceInfo S_GetLocalStorageSpaceInfo()
        {
            return CallServiceMethod(() => syncService.GetLocalStorageSpaceInfo().ToThriftLocalStorageSpaceInfo());
        }

        /// <summary>
        /// Clears all favorites
        /// </summary>
        public void S_ClearFavorites()
        {
            CallServiceMethod(syncService.ClearFavorites);
        }

        /// <summary>
        /// Clears the cache
        /// </summary>
        public void S_ClearDriveCache()
        {
            CallServiceMethod(syncService.ClearDriveCache);
        }

        /// <summary>
        /// Retrieves the size (in bytes) of the given local path
        /// </summary>
        public long S_GetTrackedItemSize(string path)
        {
            return CallServiceMethod(() => syncService.GetTrackedItemSize(path));
        }

        /// <summary>
        /// Attempts to re-establish connection
        /// </summary>
        public void S_RetryConnecting()
        {
            CallServiceMethod(()=>syncService.RetryConnecting());
        }

        /// <summary>
        /// Gets all detailed protection status for the given path against all applied sharing policies
        /// </summary>
        public List<PolicyProtectionStatus> S_GetProtectionStatus(string path)
        {
            return CallServiceMethod(()=>syncService.GetProtectionStatus(path).Select(pps=>pps.ToThrift()).ToList());
        }

        /// <summary>
        /// Determines whether or not a share to the folder can be accepted
        /// </summary>
        public CanAcceptFolderShareStatus S_CanAcceptFolderShare(string path, string recipientEmail)
        {
            return CallServiceMethod(
                ()=>EnumConverter<Sync.CanAcceptFolderShareStatus, CanAcceptFolderShareStatus>.Convert(
                       syncService.CanAcceptFolderShare(path,
                                                         recipientEmail)));
        }

        /// <summary>
        /// Determines whether or not a share to the folder can be accepted
        /// </summary>
        public CanAcceptFolderShareStatus S_CanAcceptSyncPointShare(Generated.SyncPointId syncPointId, string recipientEmail)
        {
            return CallServiceMethod(
                ()=>EnumConverter<Sync.CanAcceptFolderShareStatus, CanAcceptFolderShareStatus>.Convert(
                       syncService.CanAcceptSyncPointShare(syncPointId.ToClientSyncPointId(),
                                                         recipientEmail)));
        }

        /// <summary>
        /// Determines whether or not a share link may be accepted
        /// </summary>
        public bool S_CanAcceptLinkShare(string path, string recipientEmail)
        {
            return CallServiceMethod(()=>syncService.CanAcceptLinkShare(path, recipientEmail));
        }

        /// <summary>
        /// Invokes a manual refresh of StorageEndpointSet
        /// </summary>
        public void S_RefreshStorageEndpointSet(bool getNow)
        {
            CallServiceMethod(()=>syncService.RefreshStorageEndpointSet(getNow));
        }

        /// <summary>
        /// Persists a certificate thumbprint for the given storage endpoint with subsequent refresh
        /// </summary>
        public void S_SetStorageEndpointCertificate(byte[] storageEndpointId, string certificateThumbprint)
        {
            // The Guid is built before the call, outside the lock and the exception mapping, so an
            // id that is not 16 bytes fails before the engine is reached.
            var storageEndpointGuid = new Guid(storageEndpointId);
            CallServiceMethod(()=>syncService.SetStorageEndpointCertificate(storageEndpointGuid, certificateThumbprint));
        }

        /// <summary>
        /// Determines whether or not the sync point for the given id is currently uploading items.
        /// </summary>
        public bool S_IsSyncPointUploading(Generated.SyncPointId syncPointId)
        {
            return CallServiceMethod(()=>syncService.IsSyncPointUploading(syncPointId.ToClientSyncPointId()));
        }

        /// <summary>
        /// Unmaps synpoint - this method will display confirmation UI anyway
        /// </summary>
        public void S_UnMapSyncPointWithConfirmation(Generated.SyncPointId syncPointId)
        {
            CallServiceMethod(()=>syncService.UnMapSyncPointWithConfirmation(syncPointId.ToClientSyncPointId()));
        }

        /// <summary>
        /// Browse the SyncPoint online in a browser window
        /// </summary>
        public void S_BrowseSyncPointOnlineById(Generated.SyncPointId syncPointId)
        {
            CallServiceMethod(()=>syncService.BrowseSyncPointOnlineById(syncPointId.ToClientSyncPointId()));
        }

        /// <summary>
        /// Browse the SyncPoint online in a browser window returning a boolean value indicating whether the given path is in a sync point
        /// </summary>
        public bool S_BrowseSyncPointOnlineByPath(string shortcutOrFolderPath)
        {
            return CallServiceMethod(()=>syncService.BrowseSyncPointOnlineByPath(shortcutOrFolderPath));
        }

        /// <summary>
        /// Displays a UI for re-mapping a SyncPoint
        /// </summary>
        public void S_DisplayMapSyncPointUI(Generated.SyncPointId syncPointId)
        {
            CallServiceMethod(()=>syncService.DisplayMapSyncPointUI(syncPointId.ToClientSyncPointId()));
        }

        /// <summary>
        /// Displays a UI for deleting a SyncPoint
        /// </summary>
        public void S_DisplayDeleteSyncPointUI(string shortcutOrFolderPath)
        {
            CallServiceMethod(()=>syncService.DisplayDeleteSyncPointUI(shortcutOrFolderPath));
        }

        /// <summary>
        /// Retrieves a bool indicating whether or not a SyncPoint may be deleted
        /// </summary>
        public bool S_CanDeleteSyncPoint(Generated.SyncPointId syncPointId)
        {
            return CallServiceMethod(()=>syncService.CanDeleteSyncPoint(syncPointId.ToClientSyncPointId()));
        }

        /// <summary>
        /// Retrieves a bool indicating whether or not a SyncPoint may be deleted
        /// </summary>
        public bool S_CanDeleteSyncPointByPath(string shortcutOrFolderPath)
        {
            return CallServiceMethod(()=>syncService.CanDeleteSyncPointByPath(shortcutOrFolderPath));
        }

        /// <summary>
        /// Retrieves a value indicating whether the folder that corresponds to a Sync Point can be deleted locally
        /// </summary>
        public CanDeleteLocalFolderResult S_CanDeleteLocalFolder(Generated.SyncPointId syncPointId)
        {
            return CallServiceMethod(
                ()=>EnumConverter<Sync.CanDeleteLocalFolderResult, Generated.CanDeleteLocalFolderResult>.Convert(
                       syncService.CanDeleteLocalFolder(syncPointId.ToClientSyncPointId())));
        }

        /// <summary>
        /// Determines whether or not the data loss notification needs to be shown
        /// </summary>
        public bool S_ShouldShowDataLossNotification(Generated.SyncPointId syncPointId)
        {
            return CallServiceMethod(()=>syncService.ShouldShowDataLossNotification(syncPointId.ToClientSyncPointId()));
        }

        /// <summary>
        /// Determines whether or not the mapping of the SyncPoint is allowed (respects company policy)
        /// </summary>
        public bool S_IsSyncPointMappingAllowed(Generated.SyncPointId syncPointId)
        {
            return CallServiceMethod(()=>syncService.IsSyncPointMappingAllowed(syncPointId.ToClientSyncPointId()));
        }

        /// <summary>
        /// Ends observing the given folder in the shell
        /// </summary>
        public void S_EndObservingFolderInShell(string path)
        {
            CallServiceMethod(()=>syncService.EndObservingFolderInShell(path));
        }

        /// <summary>
        /// Returns participant visibility status and a list of non-system users that share the given syncpoint
        /// </summary>
        public CanViewParticipantsMessage S_TryGetSyncPointParticipants(Generated.SyncPointId syncPointId)
        {
            return CallServiceMethod(() =>
                                           {
                                               IEnumerable<Sync.Participant> participants;
                                               Sync.CanViewParticipantsResult result =
                                                   syncService.TryGetSyncPointParticipants(syncPointId.ToClientSyncPointId(), out participants);
                                               // Participants are converted after the result, so
                                               // the engine must set a non-null sequence even when
                                               // viewing is not allowed.
                                               return new CanViewParticipantsMessage
                                                          {
                                                              Result = EnumConverter<Sync.CanViewParticipantsResult, CanViewParticipantsResult>.Convert(result),
                                                              Participants = participants.Select(p => p.ToThriftType()).ToList()
                                                          };

                                           });
        }

        /// <summary>
        /// Retrieves the user bandwidth profile
        /// </summary>
        /// <returns></returns>
        public BandwidthProfile S_GetBandwidthProfile()
        {
            return CallServiceMethod(() => syncService.GetBandwidthProfile().ToThriftType());
        }

        /// <summary>
        /// Changes the re-sharing settings of the given sync point
        /// </summary>
        public SyncPoint S_UpdateSyncPointResharingSettings(Generated.SyncPointId syncPointId, SyncPointResharingPermission permission, 
            bool notifyOnReshare)
        {
            // The resharing permission is converted into the Rest enum, so the two enums must keep
            // matching members.
            return CallServiceMethod(() => syncService.UpdateSyncPointResharingSettings(syncPointId.ToClientSyncPointId(), 
                EnumConverter<SyncPointResharingPermission, Rest.SyncPointResharingPermission>.Convert(permission), notifyOnReshare
                ).ToThriftSyncPoint());
        }

        /// <summary>
        /// Constructs a url to open in Office Online
        /// </summary>
        public string S_GetOpenFileInOfficeOnlineUrl(string path, WopiOpenFileAction action, WopiFileLockCase fileLockCase)
        {
            // Both WOPI enums are converted by EnumConverter, so the protocol and engine versions
            // must keep matching members.
            return CallServiceMethod(
                () =>
                syncService.GetOpenFileInOfficeOnlineUrl(path,
                                                             EnumConverter<WopiOpenFileAction, WOPI.WopiOpenFileAction>.Convert(action),
                                                             EnumConverter<WopiFileLockCase, WOPI.WopiFileLockCase>.Convert(fileLockCase)));
        }

        /// <summary>
        /// Determines whether or not given path to the file can be sent to Office Online (also it checks if there is WOPI info for the file)
        /// </summary>
        public CanOpenFileInOfficeOnlineResult S_CanOpenFileInOfficeOnline(string path)
        {
            return CallServiceMethod(()=>EnumConverter<WOPI.CanOpenFileInOfficeOnlineResult, CanOpenFileInOfficeOnlineResult>.Convert(syncService.CanOpenFileInOfficeOnline(path)));
        }

        /// <summary>
        /// Prepared everything to send the file to Office Online for the given path (starts rest call to backend that returns url to Office Online)
        /// </summary>
        public void S_OpenFileInOfficeOnline(string path, WopiOpenFileAction action, WopiFileLockCase wopiFileLockCase)
        {
            CallServiceMethod(()=>syncService.OpenFileInOfficeOnline(path, 
                EnumConverter<WopiOpenFileAction, WOPI.WopiOpenFileAction>.Convert(action),
                EnumConverter<WopiFileLockCase, WOPI.WopiFileLockCase>.Convert(wopiFileLockCase)));
        }

        /// <summary>
        /// Request openning of the file in Office Online (it might show additional dialogs)
        /// </summary>
        public void S_RequestOpenFileInOfficeOnline(string path, WopiOpenFileAction action)
        {
            CallServiceMethod(()=>syncService.RequestOpenFileInOfficeOnline(path,EnumConverter<WopiOpenFileAction, WOPI.WopiOpenFileAction>.Convert(action)));
        }

        /// <summary>
        /// Displays a UI for managing participants
        /// </summary>
        public void S_DisplayManageParticipants(string path)
        {
            CallServiceMethod(()=>syncService.DisplayManageParticipants(path));
        }

        /// <summary>
        /// Checks if there is any possibility to manage participants for a given path
        /// </summary>
        public CanShareSyncPathStatus S_CheckCanManageParticipants(string path)
        {
            return CallServiceMethod(()=>EnumConverter<Sync.CanShareSyncPathStatus, CanShareSyncPathStatus>.Convert(syncService.CheckCanManageParticipants(path)));
        }

        /// <summary>
        /// Checks if there is any possibility to manage participants for a sync point
        /// </summary>
        public CanShareSyncPathStatus S_CheckCanManageSyncPointParticipants(Generated.SyncPointId syncPointId)
        {
            return CallServiceMethod(()=>EnumConverter<Sync.CanShareSyncPathStatus, CanShareSyncPathStatus>.Convert(syncService.CheckCanManageSyncPointParticipants(syncPointId.ToClientSyncPointId())));
        }

        /// <summary>
        /// Closes specified file that is open in Office (coautoring needs it)
        /// </summary>
        public void S_CloseFileInOffice(string path, bool closeAppIfNoOpenFiles)
        {
            CallServiceMethod(()=>syncService.CloseFileInOffice(path, closeAppIfNoOpenFiles));
        }

        /// <summary>
        /// Shares the folder and then maps this path to it's sync point (taken from response)
        /// </summary>
        public SyncPoint S_ShareFolder(string folderPath, List<Generated.Participant> participants)
        {
            return CallServiceMethod(()=>syncService.ShareFolder(folderPath, participants.Select(x=>x.ToClientType())).ToThriftSyncPoint());
        }

        /// <summary>
        /// Shares the sync point from/to external account
        /// </summary>
        public SyncPoint S_ShareSyncPoint(Generated.SyncPointId syncPointId, List<Generated.Participant> participants)
        {
            return CallServiceMethod(()=>syncService.ShareSyncPoint(syncPointId.ToClientSyncPointId(), participants.Select(x=>x.ToClientType())).ToThriftSyncPoint());
        }

        /// <summary>
        /// Retrieves the shallow-most SyncPoint in the tree given a path (will return null if the path does not exist in any SyncPoint)
        /// </summary>
        public NullableSyncPoint S_GetImmediateSyncPointForPath(string path)
        {
            return CallServiceMethod(()=>syncService.GetImmediateSyncPointForPath(path).ToThriftNullableSyncPoint());
        }

        /// <summary>
        /// Checks if it is possible to make a file locked
        /// </summary>
        public CanChangeFileLock S_CanLockFile(string path)
        {
            return CallServiceMethod(()=>EnumConverter<Sync.CanChangeFileLock,CanChangeFileLock>.Convert(syncService.CanLockFile(path)));
        }

        /// <summary>
        /// Checks if it is possible to unlock a file
        /// </summary>
        public CanChangeFileLock S_CanUnlockFile(string path)
        {
            return CallServiceMethod(()=>EnumConverter<Sync.CanChangeFileLock,CanChangeFileLock>.Convert(syncService.CanUnlockFile(path)));
        }

        /// <summary>
        /// Checks if it is possible to update file lock
        /// </summary>
        public CanChangeFileLock S_CanUpdateFileLock(string path)
        {
            return CallServiceMethod(()=>EnumConverter<Sync.CanChangeFileLock, CanChangeFileLock>.Convert(syncService.CanUpdateFileLock(path)));
        }

        /// <summary>
        /// Displays LockFileDialog
        /// </summary>
        public void S_DisplayLockFileDialog(string path)
        {
            CallServiceMethod(()=>syncService.DisplayLockFileDialog(path));
        }

        /// <summary>
        /// Unlocks the file, requesting confirmations if necessary.
        /// </summary>
        public void S_RequestUnlockFile(string path, FileLockTriggeringAction triggeringAction)
        {
            CallServiceMethod(()=>syncService.RequestUnlockFile(path, EnumConverter<FileLockTriggeringAction, Rest.FileLockTriggeringAction>.Convert(triggeringAction)));
        }

        /// <summary>
        /// Display lock settings dialog for the given path
        /// </summary>
        public void S_DisplayLockSettingsDialog(string path, Generated.FileLock fileLock)
        {
            CallServiceMethod(()=>syncService.DisplayLockSettingsDialog(path, fileLock.ToClient()));
        }

        /// <summary>
        /// Sends a request to lock the given path
        /// </summary>
        public Generated.FileLock S_LockFile(string path, long lockDuration, FileLockTriggeringAction triggeringAction)
        {
            // lockDuration is a count of TimeSpan ticks of 100 nanoseconds each. For example,
            // 600000000 ticks is 60 seconds.
            return CallServiceMethod(()=>syncService.LockFile(path, TimeSpan.FromTicks(lockDuration), EnumConverter<FileLockTriggeringAction, Rest.FileLockTriggeringAction>.Convert(triggeringAction)).ToThrift());
        }

        /// <summary>
        /// Sends a request to get file lock for given path
        /// </summary>
        public Generated.FileLock S_GetFileLock(string path)
        {
            return CallServiceMethod(() => syncService.GetFileLock(path).ToThrift());
        }

        /// <summary>
        /// Sends a request to update the given path to be locked for an additional duration
        /// </summary>
        public Generated.FileLock S_UpdateFileLock(string path, long lockDuration, FileLockTriggeringAction triggeringAction)
        {
            // lockDuration is a count of ticks, as in S_LockFile, and is the additional time the
            // lock should be held.
            return CallServiceMethod(()=>syncService.UpdateFileLock(path, TimeSpan.FromTicks(lockDuration), EnumConverter<FileLockTriggeringAction,Rest.FileLockTriggeringAction>.Convert(triggeringAction)).ToThrift());
        }

        /// <summary>
        /// Sends a request to unlock of the given path
        /// </summary>
        public void S_UnlockFile(string path, FileLockTriggeringAction triggeringAction)
        {
            CallServiceMethod(()=>syncService.UnlockFile(path, EnumConverter<FileLockTriggeringAction, Rest.FileLockTriggeringAction>.Convert(triggeringAction)));
        }

        /// <summary>
        /// Checks if a file lock is cached and returns it in positive case
        /// </summary>
        public TryGetFileLockResult S_TryGetCachedFileLock(string path)
        {
            return CallServiceMethod(
                () =>
                    {
                        Cache.FileLock fileLock;
                        bool result = syncService.TryGetCachedFileLock(path, out fileLock);
                        // When no lock is cached, the out value may be null, and then FileLock in
                        // the result is left null rather than converted.
                        return(new TryGetFileLockResult
                                   {
                                       Result = result,
                                       FileLock = fileLock != null ? fileLock.ToThrift() : null
                                   });
                    });
        }

        /// <summary>
        /// Returns file lock origin
        /// </summary>
        public FileLockOrigin S_GetFileLockOrigin(Generated.FileLock fileLock)
        {
            return CallServiceMethod(()=>EnumConverter<Cache.FileLockOrigin, FileLockOrigin>.Convert(syncService.GetFileLockOrigin(fileLock.ToClient())));
        }

        /// <summary>
        /// Configures setting whether or not to show links to subfolder shares in Dordalor Drive
        /// </summary>
        public void S_SetShowLinksToSubFolderSharesInDriveSetting(bool setShowLinksToSubFolderSharesInDrive)
        {
            CallServiceMethod(()=>syncService.SetShowLinksToSubFolderSharesInDriveSetting(setShowLinksToSubFolderSharesInDrive));
        }

        /// <summary>
        /// Switches file to the latest version on the Dordalor Drive
        /// </summary>
        /// <param name="path">Path to the file to be downgraded</param>
        /// <param name="shouldSaveLocalChanges">should save local unsynced version as a new revision</param>
        public void S_SwitchToLatestVersion(string path, bool shouldSaveLocalChanges)
        {
            CallServiceMethod(()=>syncService.SwitchToLatestVersion(path, shouldSaveLocalChanges));
        }

        /// <summary>
        /// Retrieves the FileInUse for a given path
        /// </summary>
        public FileInUse S_FindLocalFileInUse(string path)
        {
            return CallServiceMethod(
                ()=>
                    {
                        Dordalor.Client.InUseNotifications.FileInUse file = syncService.FindLocalFileInUse(path);
                        // A null from the engine is passed back as a null result, not treated as
                        // an error.
                        if (file == null)
                            return null;
                        return file.ToThrift();
                    });
        }

        /// <summary>
        /// Retrieves in-use information for given path
        /// </summary>
        public List<FileInUse> S_GetFileInUseInformation(string path)
        {
            return CallServiceMethod(
                () =>
                syncService.GetFileInUseInformation(path).Select(
                    (Dordalor.Client.InUseNotifications.FileInUse file) => {
                        // Null entries in the list are kept as null in the output, so the output
                        // list has the same length and order as the engine's list.
                        if (file == null)
                            return null;
                        return file.ToThrift();
                    }).ToList());
        }

        /// <summary>
        /// Tries to get user by its id
        /// </summary>
        public TryGetUserResult S_TryGetUserById(int regionalOrchestrationLayerId, byte[] userId)
        {
            return CallServiceMethod(
                () =>
                    {
                        Rest.User user;
                        // The user is converted only when it is not null, so a lookup that fails
                        // still returns a result with Result set and no User.
                        bool result = syncService.TryGetUserById(regionalOrchestrationLayerId, new Guid(userId), out user);
                        return new TryGetUserResult
                                   {
                                       Result = result,
                                       User = user != null ? user.ToThriftType() : null
                                   };
                    });
        }

        /// <summary>
        /// Gets information on a list of users
        /// </summary>
        /// <param name="userIds">List of user ids</param>
        /// <param name="path">Local item path. This is used to determine the valid storage endpoint to use for a request</param>
        public List<User> S_GetUsersById(List<byte[]> userIds, string path)
        {
            // Each id goes through new Guid(byte[]), so every entry must be 16 bytes long. A
            // single bad entry fails the whole call.
            return CallServiceMethod(() => syncService.GetUsersById(userIds.Select(id => new Guid(id)).ToArray(), path).Select(u=>u.ToThriftType()).ToList());
        }

        /// <summary>
        /// Retrieves Avatars associated with the given emails
        /// </summary>
        public List<AvatarResult> S_GetAvatars(List<String> emails, int size)
        {
            // The int size is cast to uint without a range check. A negative size wraps around to
            // a large value; for example, -1 becomes 4294967295.
            return
                CallServiceMethod(
                    () =>
                    syncService.GetAvatars(emails, (uint)size).Select(
                        kvp => new AvatarResult {Email = kvp.Key, AvatarBytes = kvp.Value}).ToList());
        }

        /// <summary>
        /// Determines if a file is in cache
        /// </summary>
        public bool S_IsFileInCache(string path)
        {
            return CallServiceMethod(()=>syncService.IsFileInCache(path));
        }

        /// <summary>
        /// Retrieves the FileInUse for a given path
        /// </summary>
        public FileInUse S_GetFileInUseToSwitchVersion(string path)
        {
            return CallServiceMethod(
                ()=>
                    {
                        Dordalor.Client.InUseNotifications.FileInUse file = syncService.GetFileInUseToSwitchVersion(path);
                        // A null from the engine means there is no in-use file, and the caller
                        // receives null.
                        if (file == null)
                            return null;
                        return file.ToThrift();
                    });
        }

        /// <summary>
        /// Check if file has remote edits
        /// </summary>
        public bool S_FileHasRemoteEdits(string path, NullableI64 fileinUseVersionId)
        {
            return CallServiceMethod(()=>syncService.FileHasRemoteEdits(path, fileinUseVersionId.ToClientType()));
        }

        /// <summary>
        /// Migrates a folder to a new syncpoint pointing to Dordalor Drive
        /// </summary>
        public void S_DisplayMigrateLocalFolderToSyncDriveDialog(string path)
        {
            CallServiceMethod(()=>syncService.DisplayMigrateLocalFolderToSyncDriveDialog(path));
        }

        /// <summary>
        /// Get sync point by shortcut or folder path, as when FileUI requests it.
        /// </summary>
        public TryGetSyncPointByShortcutOrFolderPathResult S_TryGetSyncPointByShortcutOrFolderPath(string path)
        {
            return CallServiceMethod(() =>
                                           {
                                               Sync.SyncPoint syncPoint;
                                               var result = syncService.TryGetSyncPointByShortcutOrFolderPath(path, out syncPoint);
                                               // The out sync point may be null when Result is
                                               // false, and it is passed to ToThriftSyncPoint as it
                                               // is.
                                               return new TryGetSyncPointByShortcutOrFolderPathResult
                                                          {
                                                              Result = result,
                                                              SyncPoint = syncPoint.ToThriftSyncPoint()
                                                          };
                                           });
        }

       public void S_MigrateFolderToSyncDrive(string path)
        {
            CallServiceMethod(() => syncService.MigrateFolderToSyncDrive(path));
        }

        public List<SyncPoint> S_GetSyncPointsWithOpenedFiles(List<SyncPoint> syncPoints)
        {
            List<Sync.SyncPoint> clientSyncPoints = new List<Sync.SyncPoint>();

            // The incoming sync points are converted before the lock is taken, so a conversion
            // failure here is not mapped to a protocol exception.
            foreach (var syncPoint in syncPoints)
            {
                clientSyncPoints.Add(syncPoint.ToClientSyncPoint());
            }

            return CallServiceMethod(() => syncService.GetSyncPointsWithOpenedFiles(clientSyncPoints).Select(sp => sp.ToThriftSyncPoint()).ToList());
        }

        public bool S_HasDirectoryExcludedFiles(string path)
        {
            return CallServiceMethod(() => syncService.HasDirectoryExcludedFiles(path));
        }

        public bool S_HasDirectoryOpenFiles(string path)
        {
            return CallServiceMethod(() => syncService.HasDirectoryOpenFiles(path));
        }
        #endregion
    }
}
