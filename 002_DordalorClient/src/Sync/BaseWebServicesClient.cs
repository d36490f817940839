/*
 * Defines the contract for the client's REST calls to the web services, plus a set of fixed
 * response texts. Most calls take a session token string with either a regional orchestration
 * layer id or a SyncPointId. Calls that carry credentials take them as SecureString. Machine and
 * token calls can authenticate with a session token, an email and password, or a machine token.
 * News feed, folder-file and subfolder listings are split into a Start call that returns a URL and
 * a Continue call that takes that URL by reference. FileLock here names the Rest type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Threading.Tasks;
using Dordalor.Client.Cache;
using Dordalor.Client.Rest;
using FileLock = Dordalor.Client.Rest.FileLock;
using Dordalor.Client.Tagging;

namespace Dordalor.Client.Sync
{
    /// <summary>
    /// Because these are const, their values are copied into each assembly that references them at
    /// compile time, so editing one needs those assemblies rebuilt.
    /// </summary>
    public static class ResponseTextConstants
    {
        public const string InvalidMachineCredentials = "Invalid Machine Credentials";
        public const string UnauthorizedDomain = "Unauthorized Domain";
        public const string WipeMemory = "Wipe Memory";
        public const string SSOAuthenticationRequired = "SSO Authentication Required";
        public const string UnverifiedEmail = "Unverified Email";
        public const string AccountDisabled = "Account Disabled";
        public const string SyncPointSharedViaGroup = "The Virtual Folder Is Shared Via The Group Persmissions.";
        public const string DeviceRegistrationRequired = "Please login to Dordalor to confirm your device";
        public const string DEVICE_TOKEN_EXPIRED = "Device Token Expired";
        public const string DEVICE_TOKEN_REVOKED = "Device Token Revoked";
    }

    /// <summary>
    /// Wrapper around the webservices - with encoding, decoding, SSL, logging,
    /// events, etc. all taken care of for MachineContext
    /// </summary>
    public interface IWebServicesClient
    {
        Machine[] PostMachines(string token, int regionalOrchestrationLayerId, Machine[] machines, string domain);
        void DeleteMachine(string token, int regionalOrchestrationLayerId, Guid machineId, string modifier);
        /// <summary>
        /// Authenticates with the previous machine token as a SecureString rather than a session
        /// token; renewToken defaults to false here and in both PutMachine overloads.
        /// </summary>
        Machine PutMachineWithOldMachineToken(int regionalOrchestrationLayerId, SecureString oldMachineToken, Guid machineId, Machine machine, string domain, bool renewToken = false);
        Machine PutMachine(int regionalOrchestrationLayerId, string token, Guid machineId, Machine machine, string domain, bool renewToken = false);
        /// <summary>
        /// Performs the same update as the token overload but needs no session token, only an email
        /// and a SecureString password.
        /// </summary>
        Machine PutMachine(
            int regionalOrchestrationLayerId, 
            string email,
            SecureString password,
            Guid machineId,
            Machine machine,
            string domain, bool renewToken = false);
        /// <summary>
        /// PostUser and PostCompany take only the layer id and the object, with no token parameter.
        /// </summary>
        User PostUser(int regionalOrchestrationLayerId, User user);
        Company PostCompany(int regionalOrchestrationLayerId, Company company);
        /// <summary>
        /// Both GetTokens overloads return an array and accept the old token string; this one signs
        /// in with email and password, the next with a machine token.
        /// </summary>
        Rest.Token[] GetTokens(
            int regionalOrchestrationLayerId,
            string email,
            SecureString password,
            string domain,
            string oldToken);

        Rest.Token[] GetTokens(
            int regionalOrchestrationLayerId,
            SecureString machineToken,
            string domain,
            string oldToken);
        /// <summary>
        /// Pairs the machine id with its machine token, and no session token is passed.
        /// </summary>
        Rest.Token[] GetOneTimeToken(
            int regionalOrchestrationLayerId,
            Guid machineId,
            SecureString machineToken,
            string domain);
        Status GetStatus(string token, int regionalOrchestrationLayerId);
        SyncPointsResult GetSyncPoints(
            string token,
            int regionalOrchestrationLayerId,
            bool participants,
            bool remoteWipe,
            bool children,
            bool lastnewsfeedevent,
            IEnumerable<SyncPointType> syncPointTypes);
        /// <summary>
        /// Addressed by SyncPointId alone with no layer id, like the other per-sync-point calls
        /// further down.
        /// </summary>
        Rest.SyncPoint GetSyncPoint(
            string token,
            SyncPointId syncPointId,
            bool remoteWipe,
            bool children,
            bool lastnewsfeedevent);
        Rest.Storage.StorageEndpoint[] GetStorageEndpoints(string token, int regionalOrchestrationLayerId);
        Rest.SyncPoint PutSyncPoint(
            string token,
            int regionalOrchestrationLayerId,
            long id,
            Rest.SyncPoint syncPoint);
        Rest.SyncPoint[] PostSyncPoints(
            string token,
            int regionalOrchestrationLayerId,
            Rest.SyncPoint[] syncPoints);
        void DeleteSyncPoint(string token, SyncPointId syncPointId);
        GlobalFile[] PostGlobalFiles(
            string token,
            int regionalOrchestrationLayerId,
            GlobalFile[] globalFiles);
        /// <summary>
        /// With the defaults, callers get lock data but no hash unless they pass includeHash as
        /// true.
        /// </summary>
        Rest.File[] GetFiles(
            string token,
            SyncPointId syncPointId,
            IEnumerable<long> fileIds,
            bool includeHash = false,
            bool includeLock = true);
        Rest.File[] PostFiles(
            string token,
            SyncPointId syncPointId,
            Rest.File[] files);
        Rest.File PutFile(string token, SyncPointId syncPointId, Rest.File file);
        void DeleteFiles(string token, SyncPointId syncPointId, Rest.File[] files);
        Folder[] PostFolders(string token, SyncPointId syncPointId, Folder[] folders);
        Folder PutFolder(
            string token,
            SyncPointId syncPointId,
            long cloudFOlderId,
            bool restoreParticipants,
            bool restoreContents);
        Folder[] PostFolder_Folders(string token, SyncPointId syncPointId, long parentFolderId, Folder[] folders);
        void DeleteFolders(string token, SyncPointId syncPointId, Folder[] folders);
        /// <summary>
        /// Start takes no token and returns a URL string. The matching Continue takes the token,
        /// the layer id and that URL by ref, so each call can write back a new URL for the caller's
        /// next call with the same variable.
        /// </summary>
        string GetNewsFeed_Start(
            SyncPointId syncPointId,
            long lastKnownEventId,
            bool hash = false);
        Event[] GetNewsFeed_Continue(
            string token, int regionalOrchestrationLayerId, ref string url);
        /// <summary>
        /// Defaults list active, non-deleted files with lock data and no hash or scan result, and
        /// with no limit passed.
        /// </summary>
        string GetFolder_Files_Start(
            SyncPointId syncPointId,
            long folderId,
            int? limit = null,
            bool active = true,
            bool deleted = false,
            bool hash = false, 
            bool scanResult = false,
            bool fileLock = true);
        Rest.File[] GetFolder_Files_Continue(
            string token, int regionalOrchestrationLayerId, ref string url);
        string GetFolder_Folders_Start(
            SyncPointId syncPointId,
            long folderId,
            int? limit = null,
            bool active = true,
            bool deleted = false);
        Folder[] GetFolder_Folders_Continue(
            string token, int regionalOrchestrationLayerId, ref string url);
        Folder GetFolder(
            string token,
            int regionalOrchestrationLayerId,
            SyncPointId syncPointId,
            long folderId,
            bool active = true, bool scanResult = false);
        /// <summary>
        /// No email is sent unless sendEmail is set to true.
        /// </summary>
        Link[] PostLinks(string token, int regionalOrchestrationLayerId, Link[] links,  bool sendEmail = false);
        /// <summary>
        /// PostError and the two remote wipe confirmation calls take only the layer id, with no
        /// token.
        /// </summary>
        void PostError(int regionalOrchestrationLayerId, ClientUnhandledError error);
        Rest.Policy GetPolicy(string token, int regionalOrchestrationLayerId);
        RemoteWipeEndpointConfirmation GetRemoteWipeEndpointConfirmation(int regionalOrchestrationLayerId, Guid dataSourceGuid);
        void PostRemoteWipeEndpointConfirmation(int regionalOrchestrationLayerId, RemoteWipeEndpointConfirmation confirmation);
        User[] GetCompanyUsers(Guid companyId, string token, int regionalOrchestrationLayerId);
        UserSuggestResult[] GetCompanyUserSuggestions(Guid companyId, string keyword, int pageSize, string token, int regionalOrchestrationLayerId);
        Rest.Group[] GetCompanyGroups(Guid companyId, string token, int regionalOrchestrationLayerId);
        GroupSearchResult GetCompanyGroupSearchResult(
            Guid companyId,
            string keyword,
            int pageSize,
            string token,
            int regionalOrchestrationLayerI);
        Rest.Quota[] GetQuotas(string token, int regionalOrchestrationLayerId);

        PII GetPIIUsers(IEnumerable<Guid> userIds, string token, int regionalOrchestrationLayerId);
        /// <summary>
        /// Takes only the avatar URL and returns the raw bytes.
        /// </summary>
        byte[] GetAvatar(string avatarUrl);
        void DisconnectWebSocketOnServer(string restEndpointUrl, Guid deviceId, bool keepSubscriptions, string token);
        EventServer GetEventServerInfo(Guid eventServerId, string sessionToken, int regionalOrchestrationLayerId);
        FileVersion[] GetFileVersions(
            string token,
            SyncPointId syncPointId,
            IEnumerable<long> fileVersionIds);

        Rest.File GetFileScanResult(string token, SyncPointId syncPointId, long fileId);
        /// <summary>
        /// The two overloads differ only in the recipient, an email string or a group Guid; leaving
        /// syncPointId out passes null.
        /// </summary>
        SharingRights GetSharingRights(string token, int regionalOrchestrationLayerId, string owner,
            string inviter, string recipientEmail, SyncPointId? syncPointId = null);

        SharingRights GetSharingRights(string token, int regionalOrchestrationLayerId, string owner,
            string inviter, Guid recipientGroupId, SyncPointId? syncPointId = null);
        /// <summary>
        /// The only asynchronous member; it returns the thumbnail as a Stream instead of a byte
        /// array.
        /// </summary>
        Task<Stream> GetThumbnailAsync(SyncPointId syncPointId, long fileVersionId, StorageEndpoint storageEndpoint);
        Rest.Participant[] GetSyncPointParticipants(string token, SyncPointId syncPointId);
        /// <summary>
        /// The tag calls take a URL plus their own token (metadataToken, jwtToken) instead of the
        /// session token and layer id.
        /// </summary>
        IEnumerable<SyncPointTagsInfo> GetSyncpointsTags(string url, string metadataToken);
        IEnumerable<Tag> GetFolderTags(string url, string jwtToken);
        Rest.Participant[] PostSyncPointParticipants(string token, SyncPointId syncPointId, Rest.Participant[] participants);
        /// <summary>
        /// Lock calls each carry a FileLockTriggeringAction. Post also takes the latest known file
        /// version id and a duration, Patch takes a new duration, and Delete takes neither.
        /// </summary>
        FileLock PostFileLock(string token, SyncPointId syncPointId, long fileId, long latestKnownFileVersionId, TimeSpan lockDuration, FileLockTriggeringAction triggeringAction);
        FileLock GetFileLock(string token, SyncPointId syncPointId, SyncPath syncPath, long fileId);
        FileLock PatchFileLock(string token, SyncPointId syncPointId, long fileId, TimeSpan lockDuration, FileLockTriggeringAction triggeringAction);
        void DeleteFileLock(string token, SyncPointId syncPointId, long fileId, FileLockTriggeringAction triggeringAction);
    }
}
