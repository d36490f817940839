/*
 * Declares the session the sync code uses to talk to the server: connection and token state, the
 * company id and policy, and requests for sync points, files, folders, the news feed, links,
 * company users and groups, quotas, remote wipe and file locks. Most requests take an autoRetry
 * flag. It defaults to true on most of them and to false on the sharing-rights, single-folder,
 * participant and web-socket disconnect calls. The three lock-changing calls have no such flag.
 * Several reads return a sequence of arrays rather than one array, so callers handle results batch
 * by batch.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using log4net;
using Dordalor.Client.Cache;
using Dordalor.Client.Events;
using Dordalor.Client.Rest;
using FileLock = Dordalor.Client.Rest.FileLock;
using Dordalor.Client.Rest.Storage;

namespace Dordalor.Client.Sync
{
    public interface ISession
    {
        void StartState();

        bool Connected
        {
            get;
        }

        string TokenId
        {
            get;
        }

        Rest.Token Token
        {
            get;
        }

        /// <summary>
        /// Nullable, so callers must handle a session that holds no company id.
        /// </summary>
        Guid? CompanyId
        {
            get;
        }

        /// <summary>
        /// For a check that does not go through this property, TryGetCompanyPolicy reports through
        /// its bool result whether a policy could be read.
        /// </summary>
        Policy CompanyPolicy
        {
            get;
        }

        void StartSession();

        void ReLogin();

        void UpdatePolicy(bool autoRetry = true);

        /// <summary>
        /// Calls that cover a whole region take a regionalOrchestrationLayerId, while calls on one
        /// sync point take a SyncPointId instead.
        /// </summary>
        Status GetStatus(int regionalOrchestrationLayerId, bool autoRetry = true);

        /// <summary>
        /// Unlike GetSyncPoint, none of the include flags here has a default, so each must be
        /// passed; the types to fetch come as a sequence.
        /// </summary>
        SyncPointsResult GetSyncPoints(int regionalOrchestrationLayerId, bool participants, bool remoteWipe, bool children, bool lastnewsfeedevent, IEnumerable<SyncPointType> syncPointTypes, bool autoRetry = true);

        Rest.SyncPoint GetSyncPoint(SyncPointId syncPointId, bool remoteWipe = false, bool children = false, bool lastnewsfeedevent = false, bool autoRetry = true);

        StorageEndpoint[] GetStorageEndpoints(int regionalOrchestrationLayerId, bool autoRetry = true);

        /// <summary>
        /// Takes the region and a raw long id separately instead of a SyncPointId.
        /// </summary>
        Rest.SyncPoint PutSyncPoint(int regionalOrchestrationLayerId, long id, Rest.SyncPoint syncPoint, bool autoRetry = true);

        Rest.SyncPoint[] PostSyncPoints(int regionalOrchestrationLayerId, Rest.SyncPoint[] syncPoints, bool autoRetry = true);

        void DeleteSyncPoint(SyncPointId syncPointId, bool autoRetry = true);

        GlobalFile[] PostGlobalFiles(int regionalOrchestrationLayerId, GlobalFile[] globalFiles, bool autoRetry = true);

        /// <summary>
        /// The wanted ids go in as a sequence and come back as File arrays; includeLock defaults to
        /// true and includeHash to false.
        /// </summary>
        IEnumerable<File[]> GetFiles(
            SyncPointId syncPointId,
            IEnumerable<long> fileIds,
            bool includeHash = false,
            bool includeLock = true,
            bool autoRetry = true);

        File GetFileScanResult(SyncPointId syncPointId, long fileId, bool autoRetry = true);

        File[] PostFiles(SyncPointId syncPointId, File[] files, bool autoRetry = true);

        File PutFile(SyncPointId syncPointId, File file, bool autoRetry = true);

        void DeleteFiles(SyncPointId syncPointId, File[] files, bool autoRetry = true);

        Folder[] PostFolders(SyncPointId syncPointId, Folder[] folders, bool autoRetry = true);

        /// <summary>
        /// Both restore flags must be given, with no defaults.
        /// </summary>
        Folder PutFolder(SyncPointId syncPointId, long cloudFolderId, bool restoreParticipants, bool restoreContents, bool autoRetry = true);

        /// <summary>
        /// Differs from PostFolders by placing the posted folders under an explicit parent folder
        /// id.
        /// </summary>
        Folder[] PostFolder_Folders(SyncPointId syncPointId, long parentFolderId, Folder[] folders, bool autoRetry = true);

        void DeleteFolders(SyncPointId syncPointId, Folder[] folders, bool autoRetry = true);

        /// <summary>
        /// Callers pass the last event id they already hold, and events come back as a sequence of
        /// Event arrays.
        /// </summary>
        IEnumerable<Event[]> GetNewsFeed(SyncPointId syncPointId, long lastKnownEventId, bool hash = false, bool autoRetry = true);

        Link[] PostLinks(int regionalOrchestrationLayerId, Link[] links, bool sendEmail = false, bool autoRetry = true);

        void PostError(ClientUnhandledError error, bool autoRetry = true);

        RemoteWipeEndpointConfirmation GetRemoteWipeEndpointConfirmation(System.Guid dataSourceGuid, bool autoRetry = true);

        void AckRemoteWipeEndpointConfirmation(RemoteWipeEndpointConfirmation confirmation, bool autoRetry = true);

        /// <summary>
        /// The extra skipUnlinkMachineWhenNetworkOff flag defaults to false.
        /// </summary>
        void DeleteMachine(Guid machineId, bool autoRetry = true, bool skipUnlinkMachineWhenNetworkOff = false);

        User[] GetCompanyUsers(bool autoRetry = true);

        Rest.Group[] GetCompanyGroups(bool autoRetry = true);

        UserSuggestResult[] GetCompanyUserSuggestions(string keyword, int count, bool autoRetry = true);

        GroupSearchResult GetCompanyGroupSearchResult(string keyword, int count, bool autoRetry = true);

        /// <summary>
        /// Defaults ask for active, non-deleted files with lock data but no hash or scan result; a
        /// null limit passes no count.
        /// </summary>
        IEnumerable<File[]> GetFolder_Files(SyncPointId syncPointId, long folderId, int? limit = null, bool active = true, bool deleted = false, bool hash = false, bool scanResult = false, bool fileLock = true, bool autoRetry = true);

        IEnumerable<Folder[]> GetFolder_Folders(SyncPointId syncPointId, long folderId, int? limit = null, bool active = true, bool deleted = false, bool autoRetry = true);

        string GetTokenOrBlock(ILog log);

        string GenerateMyDordalorUrl(
            string path,
            bool autoRetry = true);

        void BlockWhileDisconnected(ILog log, string activityToLog, TimeSpan? until = null);

        Rest.Quota[] GetQuotas(int regionalOrchestrationLayerId, bool autoRetry = true);

        PII GetPIIUsers(int regionalOrchestrationLayerId, IEnumerable<Guid> userIds, string bearer = null, bool autoRetry = true);

        /// <summary>
        /// Retries are off by default here, and the web-socket client is optional.
        /// </summary>
        void DisconnectWebSocketOnServer(string cleanupUrl, Guid deviceId, bool keepSubscriptions = false, bool autoRetry = false, IWebSocketClient socketClient = null);

        EventServer GetEventServerInfo(int regionalOrchestrationLayerId, Guid eventServerId, bool autoRetry = true);

        IEnumerable<FileVersion[]> GetFileVersions(
            SyncPointId syncPointId,
            IEnumerable<long> fileVersionIds,
            bool autoRetry = true);

        /// <summary>
        /// The two GetSharingRights overloads differ only in the recipient: an email string here, a
        /// group Guid in the next.
        /// </summary>
        SharingRights GetSharingRights(
            string owner,
            string inviter,
            string recipientEmail,
            SyncPointId? syncPointId = null,
            bool autoRetry = false);

        SharingRights GetSharingRights(
            string owner,
            string inviter,
            Guid recipientGroupId,
            SyncPointId? syncPointId = null,
            bool autoRetry = false);

        Folder GetFolder(SyncPointId syncPointId, long folderId, bool active = true, bool scanResult = false, bool autoRetry = false);

        Rest.Participant[] GetSyncPointParticipants(SyncPointId syncPointId, bool autoRetry = false);

        Rest.Participant[] PostSyncPointParticipants(SyncPointId syncPointId, Rest.Participant[] participants, bool autoRetry = false);

        /// <summary>
        /// Exposed as a mutable IList, so callers can add or remove threads directly.
        /// </summary>
        IList<Thread> DisallowedThreads { get; }

        void RetryConnecting();

        bool TryGetCompanyPolicy(out Policy companyPolicy);

        /// <summary>
        /// Only the read takes both the SyncPath and the file id; the three calls after it identify
        /// the file by id alone.
        /// </summary>
        FileLock GetFileLock(
            SyncPointId syncPointId,
            SyncPath syncPath,
            long fileId,
            bool autoRetry = true);

        /// <summary>
        /// Creating a lock needs the latest known file version id, which PatchFileLock and
        /// DeleteFileLock do not take.
        /// </summary>
        FileLock PostFileLock(
            SyncPointId syncPointId,
            long fileId,
            long latestKnownFileVersionId,
            TimeSpan lockDuration,
            FileLockTriggeringAction triggeringAction);

        FileLock PatchFileLock(
            SyncPointId syncPointId,
            long fileId,
            TimeSpan lockDuration,
            FileLockTriggeringAction triggeringAction);

        void DeleteFileLock(
            SyncPointId syncPointId,
            long fileId,
            FileLockTriggeringAction triggeringAction);
    }
}
