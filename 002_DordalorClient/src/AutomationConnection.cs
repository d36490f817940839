/*
 * Serves a binary request protocol over one accepted socket, answering path-status,
 * menu-visibility and action requests by calling into the sync service. ProcessAccept starts an
 * asynchronous one-byte receive, and Receive maps that byte to an Operation and runs the matching
 * handler. The handler reads the rest of the request synchronously through ReadString, ReadPaths,
 * ReadInt or ReadBuffer, after which Receive arms the next receive, so each connection handles one
 * request at a time. Handlers answer with a one-byte ASCII '1' or '0', a raw uint, or a
 * length-prefixed UTF-16 string. A thrown exception, an unknown operation byte or a closed peer
 * runs Cleanup, which disposes the per-connection fiber and closes the socket.
 */
namespace Dordalor.Client {
    using Sync;
    using System;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using Threading;
    using log4net;
    using Properties;
    using Service;
    using Cache;
    using System.Linq;
    using System.Collections.Generic;
    using OS;
    using Dordalor.Client.Rest;
using Dordalor.Client.WOPI;
using Drive.Interop;
using Drive.Interop.Shell;
using SyncPoint = Dordalor.Client.Sync.SyncPoint;
using FileLock = Dordalor.Client.Cache.FileLock;

    // Every operation is started when first byte of buffer is received
    // After operation type is determined, the code will do necessary read/sync operations
    // and send binary response when needed (success/failure, full state int, etc)
    // After some operations, it can choose not to receive the next operation and instead close the connection
    // to indicate it is done
    public class AutomationConnection
    {
        private static readonly ILog log = LogManager.GetLogger(typeof (AutomationConnection));

        /// <summary>
        /// Single ASCII bytes '1' and '0'. Every boolean reply on this connection is exactly one of
        /// these two bytes, sent through SendResponse(bool) or the Send helpers below.
        /// </summary>
        private static readonly byte[] SUCCESS_RESPONSE = Encoding.ASCII.GetBytes("1");
        private static readonly byte[] FAILURE_RESPONSE = Encoding.ASCII.GetBytes("0");
        
        private readonly ISyncService syncService;
        private readonly ServiceLocator serviceLocator;
        private readonly string name;

        private readonly Drive.Interop.Shell.ICopyCallbackHandler copyCallbackHandler;
        /// <summary>
        /// The accepted socket. Both the asynchronous operation-byte receive and the blocking reads
        /// and sends inside handlers use it, and they never overlap because the next BeginReceive
        /// is armed only after a handler returns.
        /// </summary>
        private readonly Socket querySocket;
        /// <summary>
        /// Used only by Close, so that Quit runs on this fiber rather than on the socket callback
        /// thread.
        /// </summary>
        private readonly Retlang.Fibers.IFiber uiFiber;
        /// <summary>
        /// Created per connection in the constructor and disposed in Cleanup.
        /// MakeAvailableOfflineOrOnlineOnly queues its confirmation work here so the reply can be
        /// sent without waiting for it.
        /// </summary>
        private readonly Retlang.Fibers.IFiber backgroundOperationFiber;
        /// <summary>
        /// Reused by every BeginReceive. Receive reads index 0 as the Operation code.
        /// </summary>
        private readonly byte[] operationTypeBuffer = new byte[1];
        /// <summary>
        /// Holds the one overlay byte that follows a path or directory status query.
        /// </summary>
        private readonly byte[] overlayTypeBuffer = new byte[1];

        /// <summary>
        /// Scratch space shared by ReadInt and ReadString. Its 2048 bytes cap a string at 1024
        /// UTF-16 code units, and each read overwrites it, so a value must be decoded before the
        /// next read.
        /// </summary>
        private byte[] readBuffer = new byte[2048];

        public AutomationConnection(ISyncService syncService, ServiceLocator serviceLocator, Socket querySocket, Retlang.Fibers.IFiber uiFiber, ICopyCallbackHandler copyCallbackHandler)
        {
            this.syncService = syncService;
            this.serviceLocator = serviceLocator;
            this.querySocket = querySocket;
            this.uiFiber = uiFiber;
            // The remote endpoint text, used only to tag log lines for this connection.
            name = querySocket.RemoteEndPoint.ToString();
            backgroundOperationFiber = serviceLocator.Threading.CreateNewFiber(this);
            this.copyCallbackHandler = copyCallbackHandler;
        }

        /// <summary>
        /// Call once after construction. It arms the first one-byte receive, and from then on
        /// Receive re-arms itself after each completed request.
        /// </summary>
        public void ProcessAccept()
        {
            log.DebugFormat("ProcessAccept begin [{0}]", name);
            querySocket.BeginReceive(operationTypeBuffer, 0, operationTypeBuffer.Length, SocketFlags.None, Receive, null);
        }

        /// <summary>
        /// Completion callback for the one-byte receive. It dispatches on that byte, lets the
        /// handler read the rest of the request and reply on the same thread, and then arms the
        /// next receive.
        /// </summary>
        private void Receive(IAsyncResult ar)
        {
            Operation operation;
            try
            {
                try
                {
                    // A zero-byte completion means the peer shut down its side, so the connection
                    // is torn down instead of dispatching a stale byte.
                    if (querySocket.EndReceive(ar) == 0)
                    {
                        // Connection closed
                        Cleanup();
                        return;
                    }
                }
                catch (SocketException)
                {
                    Cleanup();
                    return;
                }

                // Any byte casts to Operation. Codes with no case here, such as
                // UploadImmediatelyRequest and DisplayLockExpirationTime, reach the default branch
                // and end the connection.
                operation = (Operation)operationTypeBuffer[0];
                switch (operation)
                {
                    case Operation.PathStatusQuery:
                        ProcessPathStatusQuery(false);
                        break;
                    case Operation.DirectoryStatusQuery:
                        ProcessPathStatusQuery(true);
                        break;
                    case Operation.CreateSyncPointRequest:
                        ProcessCreateSyncPointRequest();
                        break;
                    case Operation.ShareDirectoryRequest:
                        ProcessShareDirectoryRequest();
                        break;
                    case Operation.GetPublicLink:
                        GetPublicLink();
                        break;
                    case Operation.IsExcluded:
                        IsExcluded(false);
                        break;
                    case Operation.IsDirectoryExcluded:
                        IsExcluded(true);
                        break;
                    case Operation.IncludeExclude:
                        IncludeOrExclude();
                        break;
                    case Operation.IsDordalorFolder:
                        IsDordalorFolder();
                        break;
                    case Operation.IsInDrive:
                        IsInDrive();
                        break;
                    case Operation.IsAvailableOffline:
                        IsAvailableOffline();
                        break;
                    case Operation.IsAvailableOfflineByInheritance:
                        IsAvailableOfflineByInheritance();
                        break;
                    case Operation.IsInSyncpoint:
                        IsInSyncpoint();
                        break;
                    case Operation.MakeAvailableOfflineOrOnlineOnly:
                        MakeAvailableOfflineOrOnlineOnly(false);
                        break;
                    case Operation.MakeAvailableOfflineOrOnlineOnlyDirectory:
                        MakeAvailableOfflineOrOnlineOnly(true);
                        break;
                    case Operation.IsSyncpointShortcut:
                        IsSyncpointShortcut();
                        break;
                    case Operation.IsUnmappedSyncpointShortcut:
                        IsUnmappedSyncpointShortcut();
                        break;
                    case Operation.BrowseOnline:
                        BrowseOnline();
                        break;
                    case Operation.DisplayMapSyncPointUI:
                        DisplayMapSyncPointUI();
                        break;
                    case Operation.DisplayDeleteSyncPointUI:
                        DisplayDeleteSyncPointUI();
                        break;
                    case Operation.IsDeleteFolderVisible:
                        IsCommandVisible(MenuCommand.DeleteFolder);
                        break;
                    case Operation.IsStopSynchronizationVisible:
                        IsCommandVisible(MenuCommand.StopSynchronization);
                        break;
                    case Operation.IsSyncToThisComputerVisible:
                        IsCommandVisible(MenuCommand.SyncToThisComputer);
                        break;
                    case Operation.IsShared:
                        IsSharedFolder();
                        break;
                    case Operation.CopyCallback:
                        CopyCallback();
                        break;
                    case Operation.OpenInOfficeOnlineFromRootMenu:
                        OpenInOfficeOnline(WopiOpenFileAction.OpenRightClickTopLevel);
                        break;
                    case Operation.IsOpenInOfficeOnlineVisible:
                        IsCommandVisible(MenuCommand.OpenInOfficeOnline);
                        break;
                    case Operation.ManageParticipants:
                        ProcessManageParticipants();
                        break;
                    case Operation.CanManageParticipants:
                        CheckCanManageParticipants();
                        break;
                    case Operation.IsFileLockVisible:
                        IsCommandVisible(MenuCommand.LockFile);
                        break;
                    case Operation.IsFileUnlockVisible:
                        IsCommandVisible(MenuCommand.UnlockFile);
                        break;
                    case Operation.IsFileLockDetailsVisible:
                        CheckFileLockDetailsVisible();
                        break;
                    case Operation.LockFile:
                        LockFile();
                        break;
                    case Operation.UnlockFile:
                        UnlockFile();
                        break;
                    case Operation.DisplayLockSettings:
                        DisplayLockSettingsUI();
                        break;
                    case Operation.IsMigrateFolderToSyncDriveVisible:
                        IsCommandVisible(MenuCommand.MigrateLocalSyncPointToSyncDrive);
                        break;
                    case Operation.MigrateFolderToSyncDrive:
                        DisplayMigrateFolderToSyncDriveUI();
                        break;
                    case Operation.UserOpened:
                        // This operation reads no further bytes and sends no reply.
                        syncService.DisplayStartupUI();
                        break;
                    case Operation.Close:
                        // ProcessCloseRequest only queues the quit, so control still reaches the
                        // re-arming BeginReceive below.
                        ProcessCloseRequest();
                        break;
                    default:
                        // An unknown code leaves the stream position unknown, so the connection is
                        // closed rather than re-armed.
                        log.WarnFormat("ProcessingLoop: Bad operation: {0}", operationTypeBuffer[0]);
                        Cleanup();
                        return;
                }
                // Arming the receive only here keeps the handler's synchronous reads from racing
                // another asynchronous receive on the same socket.
                querySocket.BeginReceive(operationTypeBuffer, 0, operationTypeBuffer.Length, SocketFlags.None, Receive, null);
            }
            catch (Exception e)
            {
                // This also catches the EndOfStreamException from ReceiveSome and the
                // InternalBufferOverflowException from ReadString and ReadBuffer, so a truncated
                // or oversized request closes the connection.
                log.Error("ProcessingLoop: Failure", e);
                Cleanup();
            }
        }

        /// <summary>
        /// Each step has its own try, so a failure in one step, for example a socket the peer
        /// already dropped, does not skip the steps after it. Close(1) gives queued data up to one
        /// second to be sent before the socket is released.
        /// </summary>
        private void Cleanup()
        {
            try
            {
                backgroundOperationFiber.Dispose();
            } catch {}
            try
            {
                querySocket.Shutdown(SocketShutdown.Both);
            } catch {}
            try
            {
                querySocket.Close(1);
            } catch{}
            log.DebugFormat("ProcessAccept end - {0}", name);
        }

        protected void SendSuccessResponse()
        {
            // Send returns the number of bytes sent, so the loop repeats until the single byte has
            // gone out.
            do { } while (querySocket.Send(SUCCESS_RESPONSE) == 0);
        }

        protected void SendFailureResponse()
        {
            do { } while(querySocket.Send(FAILURE_RESPONSE) == 0);
        }

        private void SendResponse(bool success)
        {
            if (success)
                SendSuccessResponse();
            else
                SendFailureResponse();
        }

        /// <summary>
        /// Sends the four BitConverter bytes in host byte order and loops because Send may accept
        /// only part of the buffer. For example, 5 goes out as 05 00 00 00 on a little-endian
        /// machine.
        /// </summary>
        private void SendResponse(uint response)
        {
            var responseBuffer = BitConverter.GetBytes(response);
            var sentAmount = 0;
            do
            {
                sentAmount += querySocket.Send(responseBuffer, sentAmount, responseBuffer.Length - sentAmount, SocketFlags.None);
            } while (sentAmount < responseBuffer.Length);
        }

        /// <summary>
        /// Writes a uint byte count first, then the UTF-16LE bytes. For example, "12:05" is 5
        /// characters, so the prefix is 10 and 10 bytes follow.
        /// </summary>
        private void SendResponse(string response)
        {
            var responseBuffer = Encoding.Unicode.GetBytes(response);
            SendResponse((uint)responseBuffer.Length);
            var sentAmount = 0;
            do
            {
                sentAmount += querySocket.Send(responseBuffer, sentAmount, responseBuffer.Length - sentAmount, SocketFlags.None);
            } while (sentAmount < responseBuffer.Length);
        }

        /// <summary>
        /// The request is one overlay byte followed by a path string, and the reply is one byte
        /// saying whether that overlay applies to the path. isDirectory is passed through to
        /// GetStatus.
        /// </summary>
        private void ProcessPathStatusQuery(bool isDirectory)
        {
            ReceiveSome(overlayTypeBuffer, 0, 1);
            var overlayType = (OverlayType)overlayTypeBuffer[0];

            var path = ReadString();
            var syncState = syncService.GetStatus(path, isDirectory);

            bool result;
            // A protection flag reported by HasAny suppresses every overlay, whichever type was
            // asked for.
            if (syncState.HasAny(FileSystemItemState.DLPProtected | FileSystemItemState.AVSProtected
                | FileSystemItemState.AVSAndDLPProtected))
            {
                result = false;
            }
            else if (syncState.Has(FileSystemItemState.MetadataNotLoaded) && !serviceLocator.Sync.Session.Connected)
            {
                // While metadata is not loaded and the session is disconnected, every overlay
                // answers false for the path.
                result = false;
            }
            else
            {
                switch (overlayType)
                {
                    case OverlayType.FullySyncedOverlay:
                        // Items that are Favorite or Locked get no fully-synced overlay, even when
                        // Synchronized is set.
                        result = syncState.Has(FileSystemItemState.Synchronized)
                            && !syncState.HasAny(FileSystemItemState.Favorite | FileSystemItemState.Locked);
                        break;
                    case OverlayType.NotLatestVersionOverlay:
                        result = syncState.Has(FileSystemItemState.Synchronizing);
                        break;
                    case OverlayType.Locked:
                        // A locked item that is also Synchronizing shows no lock overlay.
                        result = syncState.Has(FileSystemItemState.Locked) && !syncState.Has(FileSystemItemState.Synchronizing);
                        break;
                    case OverlayType.InCloudOverlay:
                        result = syncState.Has(FileSystemItemState.InCloud) &&
                        !syncState.HasAny(FileSystemItemState.Favorite | FileSystemItemState.Locked);
                        // In-cloud is shown offline only for folders or for paths outside the
                        // drive handler's sync path. A file inside it shows the overlay only while
                        // the session is connected.
                        result = result &&
                            (syncState.Has(FileSystemItemState.Folder)
                            || serviceLocator.Sync.Session.Connected
                            || !new SyncPath(path).IsContainedWithin(serviceLocator.Drive.DriveHandler.SyncPath));
                        break;
                    case OverlayType.UnknownFileOverlay:
                        // This is exact equality, so any single flag, even Folder, rules out the
                        // unknown overlay.
                        result = syncState == FileSystemItemState.None;
                        break;
                    case OverlayType.AvailableOfflineOverlay:
                        result = syncState.Has(FileSystemItemState.Favorite)
                            && !syncState.HasAny(FileSystemItemState.Synchronizing | FileSystemItemState.Locked);
                        // This is a second route to the same overlay. For example, a Synchronized
                        // folder that is neither Favorite, Synchronizing nor Locked answers true
                        // here.
                        result = result ||
                            !syncState.HasAny(FileSystemItemState.Synchronizing | FileSystemItemState.Locked)
                            && (syncState.Has(FileSystemItemState.Folder) || syncState.Has(FileSystemItemState.LocalSyncPoint))
                            && syncState.Has(FileSystemItemState.Synchronized);
                        break;
                    // FolderOverlay has no case, so it lands here and answers false.
                    default: // nothing should match
                        log.WarnFormat("ProcessingLoop: Unknown overlay type query {0} - returning false for path {1}", overlayType, path);
                        result = false;
                        break;
                }
            }
            SendResponse(result);
        }

        /// <summary>
        /// Returns the path unchanged when it is blank, lacks the shortcut extension (compared
        /// case-insensitively) or matches no sync point. For a known shortcut it returns the sync
        /// point's original path, which is null when the sync point has no SyncPath.
        /// </summary>
        private string ResolveSyncpointShortcutSafe(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
                return path;
            if (!string.Equals(System.IO.Path.GetExtension(path), Drive.SyncPointLinkManager.SHORTCUT_EXTENSION, StringComparison.OrdinalIgnoreCase))
                return path;
            var syncPoint = syncService.GetSyncPointByShortcutPath(path);
            if (syncPoint != null)
                return syncPoint.SyncPath?.CalculateOriginalPath();
            return path;
        }

        /// <summary>
        /// Sends '1' as soon as the paths are read, even when none arrived, so the client gets its
        /// reply before the caller opens any UI.
        /// </summary>
        private IEnumerable<string> ReadPathsAndRespond()
        {
            var result = ReadPaths(true);
            SendSuccessResponse();
            return result;
        }

        /// <summary>
        /// The count is read in network order. A count of zero or below yields an empty list, which
        /// callers see as a null FirstOrDefault. Every path is read from the socket, though callers
        /// here use only the first, so the stream stays aligned for the next operation byte.
        /// </summary>
        private IEnumerable<string> ReadPaths(bool resolveSyncpointShortcut = true)
        {
            var requestCount = ReadNetworkInt();
            var result = new List<string>();
            for (var i = 0; i < requestCount; i++)
            {
                var path = ReadString();
                if (resolveSyncpointShortcut)
                    path = ResolveSyncpointShortcutSafe(path);
                result.Add(path);
            }
            return result;
        }

        /// <summary>
        /// The path is already resolved by ReadPaths, and a null path is dropped silently because
        /// the reply has already gone out.
        /// </summary>
        private void ProcessShareDirectoryRequest()
        {
            var path = ReadPathsAndRespond().FirstOrDefault();
            path = ResolveSyncpointShortcutSafe(path);
            if (path == null)
                return;
            syncService.DisplayShareFolder(path);
        }

        /// <summary>
        /// Replies only after DisplayManageParticipants returns, unlike the share and create
        /// handlers, which reply before acting.
        /// </summary>
        private void ProcessManageParticipants()
        {
            var path = ReadPaths().FirstOrDefault();
            if (path == null)
            {
                SendFailureResponse();
                return;
            }
            syncService.DisplayManageParticipants(path);
            SendSuccessResponse();
        }

        /// <summary>
        /// Answers '1' before opening the add dialog, and does nothing more when no path was sent.
        /// </summary>
        private void ProcessCreateSyncPointRequest()
        {
            var path = ReadPathsAndRespond().FirstOrDefault();
            if (path == null)
                return;
            syncService.DisplayAdd(path);
        }

        /// <summary>
        /// The reply is sent first, then the share-link display runs on the resolved path.
        /// </summary>
        private void GetPublicLink()
        {
            var path = ReadPathsAndRespond().FirstOrDefault();
            if (path == null)
                return;
            path = ResolveSyncpointShortcutSafe(path);
            syncService.DisplayShareFileUrl(path);
        }

        private void BrowseOnline()
        {
            // Shortcut resolution is skipped here, so the raw path goes to
            // BrowseSyncPointOnlineByPath.
            var path = ReadPaths(resolveSyncpointShortcut: false).FirstOrDefault();
            if (path == null)
            {
                SendFailureResponse();
                return;
            }
            // GetFullPath normalizes the path, for example "C:\a\..\b" becomes "C:\b". The reply
            // goes through whichever SendResponse overload matches the service's return type.
            var fullPath = System.IO.Path.GetFullPath(path);
            SendResponse(syncService.BrowseSyncPointOnlineByPath(fullPath));
        }

        private void OpenInOfficeOnline(WopiOpenFileAction action)
        {
            // A null path answers '0'. Otherwise the open request is passed on with the given
            // action and '1' is sent.
            var path = ReadPaths().FirstOrDefault();
            if (path == null)
            {
                SendFailureResponse();
                return;
            }
            syncService.RequestOpenFileInOfficeOnline(path, action);
            SendSuccessResponse();
        }

        private void DisplayMapSyncPointUI()
        {
            var path = ReadPaths().FirstOrDefault();
            if (path == null)
            {
                SendFailureResponse();
                return;
            }
            SyncPoint syncPoint;
            // Accepts either a shortcut or a folder path. '0' is sent when neither matches a sync
            // point.
            if (serviceLocator.Sync.SyncPointStrategy.TryGetSyncPointByShortcutOrFolderPath(new SyncPath(path), out syncPoint))
            {
                syncService.DisplayMapSyncPointUI(syncPoint.Id);
                SendSuccessResponse();
                return;
            }
            SendFailureResponse();
        }

        private void DisplayDeleteSyncPointUI()
        {
            // The raw shortcut path is passed on unresolved, so the service sees the shortcut
            // itself.
            var path = ReadPaths(resolveSyncpointShortcut: false).FirstOrDefault();
            if (path == null)
            {
                SendFailureResponse();
                return;
            }
            // the sync shortcut is still valid even if the folder is moved - try to handle that case!
            syncService.DisplayDeleteSyncPointUI(path);
            SendSuccessResponse();
        }

        private void IsExcluded(bool isDirectory)
        {
            var path = ReadPaths().FirstOrDefault();
            if (path == null)
            {
                // An empty request answers '1', the same byte as an excluded path.
                SendSuccessResponse();
                return;
            }
            SendResponse(syncService.IsExcluded(path, isDirectory));
        }

        /// <summary>
        /// Toggles exclusion. An excluded item gets the include dialog and any other item gets the
        /// exclude dialog. '1' is sent on every path that does not throw, including when nothing
        /// exists at the path.
        /// </summary>
        private void IncludeOrExclude()
        {
            var path = ReadPaths().FirstOrDefault();
            path = ResolveSyncpointShortcutSafe(path);
            if (path == null)
            {
                SendSuccessResponse();
                return;
            }
            var syncPath = new SyncPath(path);
            bool isFile;
            // Note that network issues, the paths may not get a chance to get refreshed
            if (serviceLocator.IO.FileSystemAdapter.GetDirectory(syncPath).Exists)
            {
                isFile = false;
            }
            else if (serviceLocator.IO.FileSystemAdapter.GetFile(syncPath).Exists)
            {
                isFile = true;
            }
            else
            {
                log.WarnFormat("Can't determine whether path {0} is a file or a folder", path);
                SendSuccessResponse();
                return;
            }
            // isFile negated gives the isDirectory argument that IsExcluded expects.
            if (syncService.IsExcluded(path, !isFile))
            {
                if (isFile) syncService.DisplayIncludeFile(path);
                else syncService.DisplayIncludeFolder(path);
            }
            else
            {
                if (isFile) syncService.DisplayExcludeFile(path);
                else syncService.DisplayExcludeFolder(path);
            }
            SendSuccessResponse();
        }

        /// <summary>
        /// True only when some sync point whose State.IsMapped() holds has a SyncPath equal to the
        /// given path. Paths below a sync point answer '0'.
        /// </summary>
        private void IsDordalorFolder()
        {
            var path = ReadPaths().FirstOrDefault();
            if (path == null)
            {
                SendFailureResponse();
                return;
            }
            var syncPath = new SyncPath(path);
            SendResponse(syncService.GetSyncPoints().Any(syncPoint =>
                syncPoint.State.IsMapped() && syncPath == syncPoint.SyncPath));
        }

        /// <summary>
        /// A null path resolves to null and answers '0'. For example, a shortcut that maps to a
        /// sync point resolves to a different path and answers '1', while an ordinary file resolves
        /// to itself and answers '0'.
        /// </summary>
        private void IsSyncpointShortcut()
        {
            var path = ReadPaths(resolveSyncpointShortcut: false).FirstOrDefault();
            var resolved = ResolveSyncpointShortcutSafe(path);
            SendResponse(resolved != null && resolved != path);
        }

        private void IsUnmappedSyncpointShortcut()
        {
            var path = ReadPaths(resolveSyncpointShortcut: false).FirstOrDefault();
            if (path == null)
            {
                SendFailureResponse();
                return;
            }
            var syncPoint = syncService.GetSyncPointByShortcutPath(path);
            // True only when the shortcut maps to a sync point whose state is Unmapped.
            SendResponse(syncPoint != null && syncPoint.State == SyncPointState.Unmapped);
        }

        private void CheckCanManageParticipants()
        {
            // The request is a single string here, not the count-prefixed list that
            // ManageParticipants reads.
            var path = ReadString();
            path = ResolveSyncpointShortcutSafe(path);
            if (path == null)
            {
                SendFailureResponse();
                return;
            }
            // '1' only for CanShareSyncPathStatus.True. Every other status answers '0'.
            SendResponse(syncService.CheckCanManageParticipants(path) == CanShareSyncPathStatus.True);
        }

        /// <summary>
        /// On success the reply has two parts, '1' followed by a length-prefixed expiry time
        /// string. On failure only '0' is sent, so the client must read the string only after a
        /// '1'.
        /// </summary>
        private void CheckFileLockDetailsVisible()
        {
            var path = ReadString();
            if (path == null)
            {
                SendFailureResponse();
                return;
            }
            FileLock fileLock;
            if (syncService.TryGetCachedFileLock(path, out fileLock))
            {
                var expirationTimeLocal = fileLock.ExpiresAtUtc.ToLocalTime();
                // ToShortTimeString formats the local time with the current culture's short time
                // pattern, so the client receives display text, not a parseable timestamp.
                var clockExpirationTime = expirationTimeLocal.ToShortTimeString();
                SendSuccessResponse();
                SendResponse(clockExpirationTime);
                return;
            }
            SendFailureResponse();
        }

        private void IsInDrive()
        {
            // Answers whether the path's status includes the CloudSyncPoint flag.
            IsOfFileSystemItemState(FileSystemItemState.CloudSyncPoint);
        }

        private void IsAvailableOffline()
        {
            // Answers whether the path's status includes the Favorite flag.
            IsOfFileSystemItemState(FileSystemItemState.Favorite);
        }

        private void IsAvailableOfflineByInheritance()
        {
            var path = ReadString();
            if (string.IsNullOrEmpty(path))
            {
                SendFailureResponse();
                return;
            }
            path = ResolveSyncpointShortcutSafe(path);
            var syncPath = new SyncPath(path);
            // Only the immediate parent's Favorite flag is checked. A path with no ParentSyncPath
            // answers '0'.
            if (syncPath.ParentSyncPath != null &&
                (syncService.GetStatus(syncPath.ParentSyncPath.CalculateOriginalPath(), false) & FileSystemItemState.Favorite) == FileSystemItemState.Favorite)
            {
                SendSuccessResponse();
                return;
            }
            SendFailureResponse();
        }

        private void IsInSyncpoint()
        {
            var path = ReadString();
            if (string.IsNullOrEmpty(path))
            {
                SendFailureResponse();
                return;
            }
            var state = syncService.GetStatus(path, false);
            // Any non-zero status counts as inside a sync point.
            SendResponse((uint)state > 0);
        }

        private void IsSharedFolder()
        {
            var path = ReadString();
            if (string.IsNullOrEmpty(path))
            {
                SendFailureResponse();
                return;
            }
            // By the time we get here, folder might already be deleted and cache updated, shortcut should already exist in such case
            // when the syncpoint is removed, the diver won't update...
            var syncPoint = syncService.GetSyncPointByShortcutPath(path);
            if (syncPoint == null)
            {
                var syncPath = new SyncPath(path);
                syncPoint = serviceLocator.Sync.SyncPointSet.GetImmediateSyncPointForPath(syncPath);
                // That sync point counts only when its SyncPath equals the path exactly, so items
                // inside a shared folder answer '0'.
                syncPoint = syncPoint?.SyncPath == syncPath ? syncPoint : null;
            }
            var result = syncPoint?.Shared ?? false;
            SendResponse(result);
        }

        private void IsOfFileSystemItemState(FileSystemItemState state)
        {
            var path = ReadString();
            if (path == null)
            {
                SendFailureResponse();
                return;
            }
            var syncState = syncService.GetStatus(path, false);
            // Every bit of the requested state must be set, not just one of them.
            SendResponse((syncState & state) == state);
        }

        /// <summary>
        /// Toggles offline availability from the current Favorite flag and replies '1' before the
        /// change is applied.
        /// </summary>
        private void MakeAvailableOfflineOrOnlineOnly(bool isDirectory)
        {
            var path = ReadPaths().FirstOrDefault();
            if (path == null)
            {
                SendFailureResponse();
                return;
            }
            // The status is always requested with isDirectory false, even for the directory
            // operation.
            var state = syncService.GetStatus(path, false);
            var enable = !((state & FileSystemItemState.Favorite) == FileSystemItemState.Favorite);
            // The lambda captures path, enable and isDirectory, and it runs later on the
            // background fiber, so the client's reply does not wait for the confirmation dialog.
            backgroundOperationFiber.Enqueue(()=> syncService.SetAvailableOfflineWithConfirmation(path, enable, isDirectory));
            SendSuccessResponse();
        }

        private void LockFile()
        {
            // The lock dialog opens before '1' is sent.
            var path = ReadPaths().FirstOrDefault();
            if (path == null)
            {
                SendFailureResponse();
                return;
            }
            syncService.DisplayLockFileDialog(path);
            SendSuccessResponse();
        }

        private void UnlockFile()
        {
            var path = ReadPaths().FirstOrDefault();
            if (path == null)
            {
                SendFailureResponse();
                return;
            }
            // The unlock request is tagged as coming from the shell menu.
            syncService.RequestUnlockFile(path, FileLockTriggeringAction.WinClientShellMenu);
            SendSuccessResponse();
        }

        private void DisplayLockSettingsUI()
        {
            var path = ReadPaths().FirstOrDefault();
            if (path == null)
            {
                SendFailureResponse();
                return;
            }
            FileLock fileLock;
            // The settings dialog needs a cached lock. Without one '0' is sent and no dialog
            // opens.
            if (!syncService.TryGetCachedFileLock(path, out fileLock))
            {
                SendFailureResponse();
                return;
            }
            syncService.DisplayLockSettingsDialog(path, fileLock);
            SendSuccessResponse();
        }

        private void DisplayMigrateFolderToSyncDriveUI()
        {
            var path = ReadPaths().FirstOrDefault();
            if (path == null)
            {
                SendFailureResponse();
                return;
            }
            // The migration dialog opens before '1' is sent.
            syncService.DisplayMigrateLocalFolderToSyncDriveDialog(path);
            SendSuccessResponse();
        }

        private void IsCommandVisible(MenuCommand command)
        {
            // Reads a single string, not a count-prefixed list, and answers whether the command
            // applies to it.
            var path = ReadString();
            if (path == null)
            {
                SendFailureResponse();
                return;
            }
            SendResponse(CanExecuteCommand(path, command));
        }

        /// <summary>
        /// CanExecuteCommand covers only part of these values. The rest throw
        /// NotImplementedException, which Receive turns into a closed connection.
        /// </summary>
        enum MenuCommand
        {
            SyncToThisComputer,
            StopSynchronization,
            ShareFolder,
            DeleteFolder,
            BrowseOnline,
            MakeAvailableOffline,
            MakeAvailableOnlineOnly,
            OpenInOfficeOnline,
            LockFile,
            UnlockFile,
            DisplayFileLockDetails,
            CheckLockSettings,
            MigrateLocalSyncPointToSyncDrive
        }

        /// <summary>
        /// Wire codes for the first byte of each request. They arrive as one byte, so only values
        /// from 0 to 255 can occur.
        /// </summary>
        public enum Operation
        {
            PathStatusQuery = 1,
            UploadImmediatelyRequest = 2,
            ShareDirectoryRequest = 3,
            CreateSyncPointRequest = 4,
            GetPublicLink = 9,
            IsExcluded = 10,
            IncludeExclude = 11,
            IsDordalorFolder = 12,
            CanManageParticipants = 13,
            IsInDrive = 14,
            IsAvailableOffline = 15,
            MakeAvailableOfflineOrOnlineOnly = 16,
            IsAvailableOfflineByInheritance = 17,
            IsInSyncpoint = 18,
            IsSyncpointShortcut = 20,
            IsUnmappedSyncpointShortcut = 21,
            BrowseOnline = 22,
            DisplayMapSyncPointUI = 23,
            DisplayDeleteSyncPointUI = 24,
            IsDeleteFolderVisible = 25,
            IsStopSynchronizationVisible = 26,
            IsSyncToThisComputerVisible = 27,
            IsShared = 28,
            CopyCallback = 29,
            OpenInOfficeOnlineFromRootMenu = 30,
            IsOpenInOfficeOnlineVisible = 31,
            ManageParticipants = 32,
            IsDirectoryExcluded = 33,
            MakeAvailableOfflineOrOnlineOnlyDirectory = 34,
            DirectoryStatusQuery = 35,
            IsFileLockVisible = 36,
            IsFileUnlockVisible = 37,
            IsFileLockDetailsVisible = 38,
            LockFile = 39,
            UnlockFile = 40,
            DisplayLockExpirationTime = 41,
            DisplayLockSettings = 42,
            IsMigrateFolderToSyncDriveVisible = 43,
            MigrateFolderToSyncDrive = 44,
            // these should be at the end:
            UserOpened = 254,
            Close = 255
        }

        /// <summary>
        /// The overlay byte of a status query. A value with no case in ProcessPathStatusQuery
        /// answers false.
        /// </summary>
        public enum OverlayType
        {
            UnknownFileOverlay = 0,
            FullySyncedOverlay = 1,
            NotLatestVersionOverlay = 3,
            FolderOverlay = 5,
            InCloudOverlay = 7,
            AvailableOfflineOverlay = 8,
            Locked = 9
        }

        /// <summary>
        /// The second byte of a Close request. Only 1 counts as Yes, and any other value skips
        /// unlinking.
        /// </summary>
        public enum UnlinkComputer
        {
            No,
            Yes
        }

        /// <summary>
        /// Maps each menu command to its service or strategy check and returns whether the menu
        /// item should be shown.
        /// </summary>
        private bool CanExecuteCommand(string path, MenuCommand command)
        {
            switch (command)
            {
                case MenuCommand.SyncToThisComputer:
                    return IsSyncToThisComputerVisible(path);
                case MenuCommand.StopSynchronization:
                    return CanUnMapSyncPoint(path);
                case MenuCommand.DeleteFolder:
                    return syncService.CanDeleteSyncPointByPath(path);
                case MenuCommand.OpenInOfficeOnline:
                    return syncService.CanOpenFileInOfficeOnline(path).IsOpenInOfficeOnlineMenuVisible();
                case MenuCommand.LockFile:
                    return syncService.CanLockFile(path) == CanChangeFileLock.True;
                case MenuCommand.UnlockFile:
                    return syncService.CanUnlockFile(path).IsUnlockFileMenuVisible();
                case MenuCommand.MigrateLocalSyncPointToSyncDrive:
                    return CanMigrateFolderToSyncDrive(path);
                default:
                    throw new NotImplementedException(string.Format("MenuCommand has value not handled in switch: {0}", command));
            }
        }

        bool CanMigrateFolderToSyncDrive(string path)
        {
            SyncPoint syncPointSelected;
            // Resolves the path as shortcut or folder, then requires CanMigrateSyncPoint to return
            // Success. An unknown path gives false.
            return serviceLocator.Sync.SyncPointStrategy.TryGetSyncPointByShortcutOrFolderPath(new SyncPath(path), out syncPointSelected) &&
                serviceLocator.Sync.SyncPointStrategy.CanMigrateSyncPoint(syncPointSelected) == SyncPointMigrationStatus.Success;
        }

        bool CanUnMapSyncPoint(string path)
        {
            SyncPoint syncPointSelected;
            // True only for a known sync point whose CanUnmapSyncPoint result is CanUnmap.True.
            return serviceLocator.Sync.SyncPointStrategy.TryGetSyncPointByShortcutOrFolderPath(new SyncPath(path), out syncPointSelected) &&
                serviceLocator.Sync.SyncPointStrategy.CanUnmapSyncPoint(syncPointSelected) == CanUnmap.True;
        }

        private bool IsSyncToThisComputerVisible(string path)
        {
            SyncPoint syncPointSelected;
            // Shown only for an Unmapped sync point that the service allows to be mapped.
            var result = serviceLocator.Sync.SyncPointStrategy.TryGetSyncPointByShortcutOrFolderPath(new SyncPath(path), out syncPointSelected) &&
                syncPointSelected.State == SyncPointState.Unmapped && syncService.IsSyncPointMappingAllowed(syncPointSelected.Id);
            return result;
        }

        private int ReadNetworkInt()
        {
            // For example, the wire bytes 00 00 00 08 read as 0x08000000 on a little-endian host,
            // and NetworkToHostOrder turns that into 8.
            return IPAddress.NetworkToHostOrder(ReadInt());
        }

        /// <summary>
        /// Loops until all four bytes arrive, since Receive may return fewer; a peer that closes
        /// first makes Receive return zero, which throws and ends the connection. The value is host
        /// order, and ReadNetworkInt converts from network order.
        /// </summary>
        private int ReadInt()
        {
            int result = 0;
            do
            {
                result += ReceiveSome(readBuffer, result, 4 - result);
            } while (result < 4);
            return BitConverter.ToInt32(readBuffer, 0);
        }

        /// <summary>
        /// The length is a byte count in network order, and the bytes are decoded as UTF-16LE.
        /// </summary>
        private string ReadString()
        {
            int len = ReadNetworkInt();
            // A negative length or one above 2048 throws before anything is read into the buffer.
            // Receive catches it and closes the connection.
            if (len < 0 || len > readBuffer.Length)
                throw new InternalBufferOverflowException(string.Format("Buffer not big enough: {0} bytes, {1} available", len, readBuffer.Length));

            int result = 0;
            do
            {
                // Loops because Receive may return fewer bytes than asked for. A zero length skips
                // nothing and yields an empty string.
                result += ReceiveSome(readBuffer, result, len - result);
            } while (result < len);
            return Encoding.Unicode.GetString(readBuffer, 0, len);
        }

        /// <summary>
        /// Receives up to size bytes and returns how many came. Receive returns zero only once the
        /// peer has closed, which throws and ends the connection.
        /// </summary>
        private int ReceiveSome(byte[] buffer, int offset, int size)
        {
            var received = querySocket.Receive(buffer, offset, size, SocketFlags.None);
            if (received == 0)
                throw new EndOfStreamException("Connection closed before the request was read");
            return received;
        }

        private byte[] ReadBuffer()
        {
            // This length is read in host order through ReadInt, unlike ReadString, which uses
            // network order.
            var bufferLength = ReadInt();
            if (bufferLength < 0 || bufferLength > readBuffer.Length)
                throw new InternalBufferOverflowException(string.Format("Buffer not big enough: {0} bytes, {1} available", bufferLength, readBuffer.Length));
            // A fresh array is used so that the later ReadString calls, which overwrite
            // readBuffer, leave the handle bytes intact.
            byte[] buffer = new byte[bufferLength];
            var result = 0;
            do
            {
                result += ReceiveSome(buffer, result, bufferLength - result);
            } while (result < bufferLength);
            return buffer;
        }

        /// <summary>
        /// Field order on the wire is handle bytes, operation, flags, first path, first attributes,
        /// second path, second attributes. The handler's result goes back as a uint.
        /// </summary>
        private void CopyCallback()
        {
            var handleBuffer = ReadBuffer();
            var operation = (ShellFileOperation)ReadInt();
            var fFlags = (ShellFileFlags)ReadInt();
            var path1 = ReadString();
            var fileAttributes1 = (FileAttributes)ReadInt();
            var path2 = ReadString();
            var fileAttributes2 = (FileAttributes)ReadInt();

            Drive.Interop.HANDLE handle;
            try
            {
                // A 4-byte buffer holds a 32-bit handle and an 8-byte buffer a 64-bit one. Any
                // other length falls back to the default handle.
                if (handleBuffer.Length == 4)
                {
                    var intPtr = new IntPtr(BitConverter.ToInt32(handleBuffer, 0));
                    handle = new HANDLE(intPtr);
                }
                else if (handleBuffer.Length == 8)
                {
                    // In a 32-bit process, new IntPtr(long) throws OverflowException when the
                    // value does not fit. The catch below then uses the default handle.
                    var longPtr = new IntPtr(BitConverter.ToInt64(handleBuffer, 0));
                    handle = new HANDLE(longPtr);
                }
                else
                {
                    handle = default(HANDLE);
                    log.Warn(string.Format("Bad HANDLE length received in CopyCallback: {0} bytes", handleBuffer.Length));
                }
            }
            catch (Exception e)
            {
                handle = default(HANDLE);
                log.Warn(string.Format("Bad HANDLE length received in CopyCallback: {0} bytes", handleBuffer.Length), e);
            }
            // Empty or null paths are passed as null rather than as a SyncPath.
            var result = copyCallbackHandler.CopyCallback(
                handle,
                operation,
                fFlags,
                string.IsNullOrEmpty(path1) ? null : new SyncPath(path1),
                fileAttributes1, 
                string.IsNullOrEmpty(path2) ? null : new SyncPath(path2),
                fileAttributes2);
            SendResponse((uint)result);
        }

        private void ProcessCloseRequest()
        {
            // Reads the UnlinkComputer byte that follows the Close code.
            var singleByte = new byte[1];
            ReceiveSome(singleByte, 0, 1);
            var unlink = (UnlinkComputer)singleByte[0];
            if (UnlinkComputer.Yes == unlink)
            {
                // The old channel is kept and a fresh one installed before UnlinkAccount runs. The
                // InvalidMachineMessage is then published only on the old channel, so only its
                // existing subscribers receive it.
                var current = serviceLocator.Events.InvalidMachineMessage;
                serviceLocator.Events.InvalidMachineMessage = new Retlang.Channels.Channel<InvalidMachineMessage>();
                syncService.UnlinkAccount();
                current.Publish(new InvalidMachineMessage(serviceLocator.Settings.RegistrySettings.MachineId));
            }
            // we should call SyncService.Close here in the UI fiber
            Close();
        }

        private void Close()
        {
            // The quit runs later on the UI fiber, so this returns at once and no reply byte is
            // sent for Close.
            uiFiber.Enqueue(() =>
            {
                try
                {
                    // it only can fail if the drive is not configured. If the DriveHandler was configured earlier the Quit would not fail.
                    syncService.Quit(forceQuit: true);
                }
                catch (Exception e)
                {
                    // If Quit throws, the error is logged and the current process is killed.
                    var processToKill = System.Diagnostics.Process.GetCurrentProcess();
                    log.Error("AutomationConnection::Close failed - killing process!", e);
                    processToKill.Kill();
                }
            });
        }
    }
}
