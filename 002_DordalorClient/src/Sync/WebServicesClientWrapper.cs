using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Threading.Tasks;
using Dordalor.Client.Cache;
using Dordalor.Client.Rest;
using FileLock = Dordalor.Client.Rest.FileLock;
using Dordalor.Client.Startup;

namespace Dordalor.Client.Sync
{
    /// <summary>
    /// Hands every call on to the wrapped web services client through WrapCall, where a subclass
    /// adds what each call needs around it (logging, diagnostics); by default the call runs as it
    /// is. Initializing the wrapper initializes the wrapped client.
    /// </summary>
    public class WebServicesClientWrapper : IWebServicesClient, IInitializable
    {
        /// <summary>
        /// Never null once construction succeeds. Every member below forwards to this client.
        /// </summary>
        private readonly IWebServicesClient wrapped;

        public WebServicesClientWrapper(IWebServicesClient wrapped)
        {
            // Checked here so a missing client fails when the wrapper is built, not on the first
            // call.
            if (wrapped == null)
                throw new ArgumentNullException("wrapped");
            this.wrapped = wrapped;
        }

        /// <summary>
        /// A wrapped client that does not implement IInitializable is left as it is. An override
        /// that skips the base call leaves the wrapped client uninitialized.
        /// </summary>
        public virtual void Initialize(ServiceLocator serviceLocator)
        {
            (wrapped as IInitializable)?.Initialize(serviceLocator);
        }

        /// <summary>
        /// Every member passes through here exactly once. An override decides whether and when the
        /// wrapped client is reached: if it does not invoke func, no call is made. Unless an
        /// override catches it, an exception thrown by func passes straight out to the caller.
        /// </summary>
        protected virtual T WrapCall<T>(Func<T> func)
        {
            return func();
        }

        /// <summary>
        /// Arguments are passed on unchanged. The wrapper does not copy or check the arrays,
        /// strings or ids it receives.
        /// </summary>
        public Machine[] PostMachines(string token, int regionalOrchestrationLayerId, Machine[] machines, string domain)
        {
            return WrapCall(() => wrapped.PostMachines(token, regionalOrchestrationLayerId, machines, domain));
        }

        public void DeleteMachine(string token, int regionalOrchestrationLayerId, Guid machineId, string modifier)
        {
            // WrapCall needs a return value, so void calls are wrapped in a lambda that returns
            // true. The true is thrown away, but any exception still reaches the caller.
            WrapCall(() => { wrapped.DeleteMachine(token, regionalOrchestrationLayerId, machineId, modifier); return true; });
        }

        /// <summary>
        /// The SecureString is handed on as the same instance. The wrapper neither copies nor
        /// disposes it, so the caller still owns its lifetime.
        /// </summary>
        public Machine PutMachineWithOldMachineToken(int regionalOrchestrationLayerId, SecureString oldMachineToken, Guid machineId, Machine machine, string domain, bool renewToken = false)
        {
            return WrapCall(() => wrapped.PutMachineWithOldMachineToken(regionalOrchestrationLayerId, oldMachineToken, machineId, machine, domain, renewToken));
        }

        /// <summary>
        /// The two PutMachine overloads differ only in their credentials: a token string here, an
        /// email and password below.
        /// </summary>
        public Machine PutMachine(int regionalOrchestrationLayerId, string token, Guid machineId, Machine machine, string domain, bool renewToken = false)
        {
            return WrapCall(() => wrapped.PutMachine(regionalOrchestrationLayerId, token, machineId, machine, domain, renewToken));
        }

        public Machine PutMachine(int regionalOrchestrationLayerId, string email, SecureString password, Guid machineId, Machine machine, string domain, bool renewToken = false)
        {
            return WrapCall(() => wrapped.PutMachine(regionalOrchestrationLayerId, email, password, machineId, machine, domain, renewToken));
        }

        public User PostUser(int regionalOrchestrationLayerId, User user)
        {
            return WrapCall(() => wrapped.PostUser(regionalOrchestrationLayerId, user));
        }

        public Company PostCompany(int regionalOrchestrationLayerId, Company company)
        {
            return WrapCall(() => wrapped.PostCompany(regionalOrchestrationLayerId, company));
        }

        public Rest.Token[] GetTokens(int regionalOrchestrationLayerId, string email, SecureString password, string domain, string oldToken)
        {
            return WrapCall(() => wrapped.GetTokens(regionalOrchestrationLayerId, email, password, domain, oldToken));
        }

        public Rest.Token[] GetTokens(int regionalOrchestrationLayerId, SecureString machineToken, string domain, string oldToken)
        {
            return WrapCall(() => wrapped.GetTokens(regionalOrchestrationLayerId, machineToken, domain, oldToken));
        }

        public Rest.Token[] GetOneTimeToken(int regionalOrchestrationLayerId, Guid machineId, SecureString machineToken, string domain)
        {
            return WrapCall(() => wrapped.GetOneTimeToken(regionalOrchestrationLayerId, machineId, machineToken, domain));
        }

        public Status GetStatus(string token, int regionalOrchestrationLayerId)
        {
            return WrapCall(() => wrapped.GetStatus(token, regionalOrchestrationLayerId));
        }

        public SyncPointsResult GetSyncPoints(string token, int regionalOrchestrationLayerId, bool participants, bool remoteWipe, bool children, bool lastnewsfeedevent, IEnumerable<SyncPointType> syncPointTypes)
        {
            return WrapCall(() => wrapped.GetSyncPoints(token, regionalOrchestrationLayerId, participants, remoteWipe, children, lastnewsfeedevent, syncPointTypes));
        }

        public Rest.SyncPoint GetSyncPoint(string token, SyncPointId syncPointId, bool remoteWipe, bool children, bool lastnewsfeedevent)
        {
            return WrapCall(() => wrapped.GetSyncPoint(token, syncPointId, remoteWipe, children, lastnewsfeedevent));
        }

        public Rest.Storage.StorageEndpoint[] GetStorageEndpoints(string token, int regionalOrchestrationLayerId)
        {
            return WrapCall(() => wrapped.GetStorageEndpoints(token, regionalOrchestrationLayerId));
        }

        public Rest.SyncPoint PutSyncPoint(string token, int regionalOrchestrationLayerId, long id, Rest.SyncPoint syncPoint)
        {
            return WrapCall(() => wrapped.PutSyncPoint(token, regionalOrchestrationLayerId, id, syncPoint));
        }

        public Rest.SyncPoint[] PostSyncPoints(string token, int regionalOrchestrationLayerId, Rest.SyncPoint[] syncPoints)
        {
            return WrapCall(() => wrapped.PostSyncPoints(token, regionalOrchestrationLayerId, syncPoints));
        }

        public void DeleteSyncPoint(string token, SyncPointId syncPointId)
        {
            WrapCall(() => { wrapped.DeleteSyncPoint(token, syncPointId); return true; });
        }

        public GlobalFile[] PostGlobalFiles(string token, int regionalOrchestrationLayerId, GlobalFile[] globalFiles)
        {
            return WrapCall(() => wrapped.PostGlobalFiles(token, regionalOrchestrationLayerId, globalFiles));
        }

        /// <summary>
        /// Default argument values come from the type the caller sees at compile time. Keep these
        /// defaults matching IWebServicesClient, or a call made through the wrapper type and one
        /// made through the interface will send different values.
        /// </summary>
        public Rest.File[] GetFiles(string token, SyncPointId syncPointId, IEnumerable<long> fileIds, bool includeHash = false, bool includeLock = true)
        {
            return WrapCall(() => wrapped.GetFiles(token, syncPointId, fileIds, includeHash, includeLock));
        }

        public Rest.File[] PostFiles(string token, SyncPointId syncPointId, Rest.File[] files)
        {
            return WrapCall(() => wrapped.PostFiles(token, syncPointId, files));
        }

        public Rest.File PutFile(string token, SyncPointId syncPointId, Rest.File file)
        {
            return WrapCall(() => wrapped.PutFile(token, syncPointId, file));
        }

        public void DeleteFiles(string token, SyncPointId syncPointId, Rest.File[] files)
        {
            WrapCall(() => { wrapped.DeleteFiles(token, syncPointId, files); return true; });
        }

        public Folder[] PostFolders(string token, SyncPointId syncPointId, Folder[] folders)
        {
            return WrapCall(() => wrapped.PostFolders(token, syncPointId, folders));
        }

        public Folder PutFolder(string token, SyncPointId syncPointId, long cloudFOlderId, bool restoreParticipants, bool restoreContents)
        {
            return WrapCall(() => wrapped.PutFolder(token, syncPointId, cloudFOlderId, restoreParticipants, restoreContents));
        }

        public Folder[] PostFolder_Folders(string token, SyncPointId syncPointId, long parentFolderId, Folder[] folders)
        {
            return WrapCall(() => wrapped.PostFolder_Folders(token, syncPointId, parentFolderId, folders));
        }

        public void DeleteFolders(string token, SyncPointId syncPointId, Folder[] folders)
        {
            WrapCall(() => { wrapped.DeleteFolders(token, syncPointId, folders); return true; });
        }

        /// <summary>
        /// hash defaults to false here. Its value is passed on to the wrapped client as given.
        /// </summary>
        public string GetNewsFeed_Start(SyncPointId syncPointId, long lastKnownEventId, bool hash = false)
        {
            return WrapCall(() => wrapped.GetNewsFeed_Start(syncPointId, lastKnownEventId, hash));
        }

        public Event[] GetNewsFeed_Continue(string token, int regionalOrchestrationLayerId, ref string url)
        {
            // A lambda cannot capture a ref parameter, so url is copied into a local first. The
            // lambda captures that local variable, not its value, so a new url written by the
            // wrapped client is visible once WrapCall returns.
            var urlCopy = url;
            var result = WrapCall(() => wrapped.GetNewsFeed_Continue(token, regionalOrchestrationLayerId, ref urlCopy));
            // Copied back only when the call returns normally. If the wrapped call throws, the
            // caller's url keeps its old value.
            url = urlCopy;
            return result;
        }

        /// <summary>
        /// A null limit is passed on as null. The wrapper does not choose a page size itself.
        /// </summary>
        public string GetFolder_Files_Start(SyncPointId syncPointId, long folderId, int? limit = null, bool active = true, bool deleted = false, bool hash = false, bool scanResult = false, bool fileLock = true)
        {
            return WrapCall(() => wrapped.GetFolder_Files_Start(syncPointId, folderId, limit, active, deleted, hash, scanResult, fileLock));
        }

        public Rest.File[] GetFolder_Files_Continue(string token, int regionalOrchestrationLayerId, ref string url)
        {
            // The same copy-in, copy-back step as GetNewsFeed_Continue. Without it the method
            // would not compile, and the caller would never see the advanced url.
            var urlCopy = url;
            var result = WrapCall(() => wrapped.GetFolder_Files_Continue(token, regionalOrchestrationLayerId, ref urlCopy));
            url = urlCopy;
            return result;
        }

        public string GetFolder_Folders_Start(SyncPointId syncPointId, long folderId, int? limit = null, bool active = true, bool deleted = false)
        {
            return WrapCall(() => wrapped.GetFolder_Folders_Start(syncPointId, folderId, limit, active, deleted));
        }

        public Folder[] GetFolder_Folders_Continue(string token, int regionalOrchestrationLayerId, ref string url)
        {
            // The same ref handling as above. The caller's url changes only after a call that did
            // not throw.
            var urlCopy = url;
            var result = WrapCall(() => wrapped.GetFolder_Folders_Continue(token, regionalOrchestrationLayerId, ref urlCopy));
            url = urlCopy;
            return result;
        }

        public Folder GetFolder(string token, int regionalOrchestrationLayerId, SyncPointId syncPointId, long folderId, bool active = true, bool scanResult = false)
        {
            return WrapCall(() => wrapped.GetFolder(token, regionalOrchestrationLayerId, syncPointId, folderId, active, scanResult));
        }

        public Link[] PostLinks(string token, int regionalOrchestrationLayerId, Link[] links, bool sendEmail = false)
        {
            return WrapCall(() => wrapped.PostLinks(token, regionalOrchestrationLayerId, links, sendEmail));
        }

        public void PostError(int regionalOrchestrationLayerId, ClientUnhandledError error)
        {
            WrapCall(() => { wrapped.PostError(regionalOrchestrationLayerId, error); return true; });
        }

        public Rest.Policy GetPolicy(string token, int regionalOrchestrationLayerId)
        {
            return WrapCall(() => wrapped.GetPolicy(token, regionalOrchestrationLayerId));
        }

        public RemoteWipeEndpointConfirmation GetRemoteWipeEndpointConfirmation(int regionalOrchestrationLayerId, Guid dataSourceGuid)
        {
            return WrapCall(() => wrapped.GetRemoteWipeEndpointConfirmation(regionalOrchestrationLayerId, dataSourceGuid));
        }

        public void PostRemoteWipeEndpointConfirmation(int regionalOrchestrationLayerId, RemoteWipeEndpointConfirmation confirmation)
        {
            WrapCall(() => { wrapped.PostRemoteWipeEndpointConfirmation(regionalOrchestrationLayerId, confirmation); return true; });
        }

        public User[] GetCompanyUsers(Guid companyId, string token, int regionalOrchestrationLayerId)
        {
            return WrapCall(() => wrapped.GetCompanyUsers(companyId, token, regionalOrchestrationLayerId));
        }

        public UserSuggestResult[] GetCompanyUserSuggestions(Guid companyId, string keyword, int pageSize, string token, int regionalOrchestrationLayerId)
        {
            return WrapCall(() => wrapped.GetCompanyUserSuggestions(companyId, keyword, pageSize, token, regionalOrchestrationLayerId));
        }

        public Rest.Group[] GetCompanyGroups(Guid companyId, string token, int regionalOrchestrationLayerId)
        {
            return WrapCall(() => wrapped.GetCompanyGroups(companyId, token, regionalOrchestrationLayerId));
        }

        public GroupSearchResult GetCompanyGroupSearchResult(Guid companyId, string keyword, int pageSize, string token, int regionalOrchestrationLayerI)
        {
            return WrapCall(() => wrapped.GetCompanyGroupSearchResult(companyId, keyword, pageSize, token, regionalOrchestrationLayerI));
        }

        public Rest.Quota[] GetQuotas(string token, int regionalOrchestrationLayerId)
        {
            return WrapCall(() => wrapped.GetQuotas(token, regionalOrchestrationLayerId));
        }

        public PII GetPIIUsers(IEnumerable<Guid> userIds, string token, int regionalOrchestrationLayerId)
        {
            return WrapCall(() => wrapped.GetPIIUsers(userIds, token, regionalOrchestrationLayerId));
        }

        public byte[] GetAvatar(string avatarUrl)
        {
            return WrapCall(() => wrapped.GetAvatar(avatarUrl));
        }

        public void DisconnectWebSocketOnServer(string restEndpointUrl, Guid deviceId, bool keepSubscriptions, string token)
        {
            WrapCall(() => { wrapped.DisconnectWebSocketOnServer(restEndpointUrl, deviceId, keepSubscriptions, token); return true; });
        }

        public EventServer GetEventServerInfo(Guid eventServerId, string sessionToken, int regionalOrchestrationLayerId)
        {
            return WrapCall(() => wrapped.GetEventServerInfo(eventServerId, sessionToken, regionalOrchestrationLayerId));
        }

        public FileVersion[] GetFileVersions(string token, SyncPointId syncPointId, IEnumerable<long> fileVersionIds)
        {
            return WrapCall(() => wrapped.GetFileVersions(token, syncPointId, fileVersionIds));
        }

        public Rest.File GetFileScanResult(string token, SyncPointId syncPointId, long fileId)
        {
            return WrapCall(() => wrapped.GetFileScanResult(token, syncPointId, fileId));
        }

        /// <summary>
        /// The recipient's type picks the overload: an email string here, a group Guid below. A
        /// null syncPointId is passed on as null.
        /// </summary>
        public SharingRights GetSharingRights(string token, int regionalOrchestrationLayerId, string owner, string inviter, string recipientEmail, SyncPointId? syncPointId = null)
        {
            return WrapCall(() => wrapped.GetSharingRights(token, regionalOrchestrationLayerId, owner, inviter, recipientEmail, syncPointId));
        }

        public SharingRights GetSharingRights(string token, int regionalOrchestrationLayerId, string owner, string inviter, Guid recipientGroupId, SyncPointId? syncPointId = null)
        {
            return WrapCall(() => wrapped.GetSharingRights(token, regionalOrchestrationLayerId, owner, inviter, recipientGroupId, syncPointId));
        }

        public Task<Stream> GetThumbnailAsync(SyncPointId syncPointId, long fileVersionId, StorageEndpoint storageEndpoint)
        {
            // WrapCall only covers the synchronous call that hands back the Task. A failure
            // carried inside the returned task appears only when the caller awaits it, after
            // WrapCall has returned.
            return WrapCall(() => wrapped.GetThumbnailAsync(syncPointId, fileVersionId, storageEndpoint));
        }

        public Rest.Participant[] GetSyncPointParticipants(string token, SyncPointId syncPointId)
        {
            return WrapCall(() => wrapped.GetSyncPointParticipants(token, syncPointId));
        }

        /// <summary>
        /// If the returned sequence is evaluated lazily, its work runs when the caller enumerates
        /// it, outside WrapCall.
        /// </summary>
        public IEnumerable<SyncPointTagsInfo> GetSyncpointsTags(string url, string metadataToken)
        {
            return WrapCall(() => wrapped.GetSyncpointsTags(url, metadataToken));
        }

        public IEnumerable<Tag> GetFolderTags(string url, string jwtToken)
        {
            return WrapCall(() => wrapped.GetFolderTags(url, jwtToken));
        }

        public Rest.Participant[] PostSyncPointParticipants(string token, SyncPointId syncPointId, Rest.Participant[] participants)
        {
            return WrapCall(() => wrapped.PostSyncPointParticipants(token, syncPointId, participants));
        }

        /// <summary>
        /// lockDuration and triggeringAction reach the wrapped client unchanged. Any limits on the
        /// duration are not checked here.
        /// </summary>
        public FileLock PostFileLock(string token, SyncPointId syncPointId, long fileId, long latestKnownFileVersionId, TimeSpan lockDuration, FileLockTriggeringAction triggeringAction)
        {
            return WrapCall(() => wrapped.PostFileLock(token, syncPointId, fileId, latestKnownFileVersionId, lockDuration, triggeringAction));
        }

        public FileLock GetFileLock(string token, SyncPointId syncPointId, SyncPath syncPath, long fileId)
        {
            return WrapCall(() => wrapped.GetFileLock(token, syncPointId, syncPath, fileId));
        }

        public FileLock PatchFileLock(string token, SyncPointId syncPointId, long fileId, TimeSpan lockDuration, FileLockTriggeringAction triggeringAction)
        {
            return WrapCall(() => wrapped.PatchFileLock(token, syncPointId, fileId, lockDuration, triggeringAction));
        }

        public void DeleteFileLock(string token, SyncPointId syncPointId, long fileId, FileLockTriggeringAction triggeringAction)
        {
            WrapCall(() => { wrapped.DeleteFileLock(token, syncPointId, fileId, triggeringAction); return true; });
        }
    }
}
