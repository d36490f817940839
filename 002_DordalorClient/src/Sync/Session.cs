using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using log4net;
using Dordalor.Client.Cache;
using Dordalor.Client.Events;
using Dordalor.Client.Rest;
using FileLock = Dordalor.Client.Rest.FileLock;
using Dordalor.Client.Startup;

namespace Dordalor.Client.Sync
{
    /// <summary>
    /// The client's session with the service: logs in with the machine token on the home regional
    /// orchestration layer, keeps the session token and the company policy, and makes every REST
    /// call with the current token. A call that finds the service unreachable marks the session
    /// disconnected; with autoRetry it waits for the session to reconnect and tries again, and a
    /// call refused because the token expired logs in again first (WebServicesClient turns a reply
    /// with an error status into WebErrorException; no reply at all stays a WebException).
    /// </summary>
    public class Session : ISession, IInitializable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(Session));

        /// <summary>
        /// Replies telling that the session token is no longer valid: log in again and retry.
        /// </summary>
        public static readonly ICollection<HttpStatusCode> REFRESH_SESSION_TOKEN_STATUS_CODES =
            new HashSet<HttpStatusCode> { HttpStatusCode.Unauthorized };

        /// <summary>
        /// Replies telling that the client's view of its sync points or policy is out of date.
        /// </summary>
        public static readonly ICollection<HttpStatusCode> REFRESH_SYNCPOINT_AND_POLICY_STATUS_CODES =
            new HashSet<HttpStatusCode> { HttpStatusCode.PreconditionFailed };

        /// <summary>
        /// The login loop waits this long between attempts unless RetryConnecting wakes it sooner.
        /// </summary>
        public static readonly TimeSpan RETRY_INTERVAL = TimeSpan.FromSeconds(30);

        /// <summary>
        /// Ids asked for in one request when files or versions are fetched by id.
        /// </summary>
        public const int IDS_PER_REQUEST = 100;

        /// <summary>
        /// Guards token, companyPolicy and loginThread.
        /// </summary>
        private readonly object sync = new object();
        /// <summary>
        /// Manual reset, so one Set releases every thread waiting for the session. Its state is
        /// what Connected reports.
        /// </summary>
        private readonly ManualResetEvent connectedEvent = new ManualResetEvent(false);
        /// <summary>
        /// Auto reset: one Set wakes the login loop once. A Set while nothing waits makes the next
        /// wait return at once.
        /// </summary>
        private readonly AutoResetEvent retryEvent = new AutoResetEvent(false);

        private ServiceLocator serviceLocator;
        private IWebServicesClient client;
        private Rest.Token token;
        private Policy companyPolicy;
        private Thread loginThread;
        /// <summary>
        /// Only TryLogin touches this; SessionStarted is published on the first successful login
        /// only, not on later ones.
        /// </summary>
        private bool sessionStartedPublished;

        /// <summary>
        /// A thread listed here gets an InvalidOperationException instead of waiting whenever the
        /// session is disconnected. Every call made through Call goes through that wait.
        /// </summary>
        public IList<Thread> DisallowedThreads { get; } = new List<Thread>();

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            this.client = serviceLocator.Sync.WebServicesClient;
        }

        private ISettings Settings => serviceLocator.Settings.RegistrySettings;

        /// <summary>
        /// Throws until the layers know a home. During login the exception is caught, so logging in
        /// waits for the layers.
        /// </summary>
        private int HomeRolId
        {
            get
            {
                var home = serviceLocator.Sync.RegionalOrchestrationLayerSet.HomeRegionalOrchestrationLayer;
                if (home == null)
                    throw new InvalidOperationException("No home regional orchestration layer is known yet");
                return home.Id;
            }
        }

        private static string Domain => Environment.UserDomainName;

        #region State

        public bool Connected => connectedEvent.WaitOne(0);

        public Rest.Token Token
        {
            get { lock (sync) return token; }
        }

        public string TokenId => Token?.Id;

        public Guid? CompanyId => Token?.User?.Company?.Id;

        public Policy CompanyPolicy
        {
            get { lock (sync) return companyPolicy; }
        }

        public bool TryGetCompanyPolicy(out Policy companyPolicy)
        {
            companyPolicy = CompanyPolicy;
            return companyPolicy != null;
        }

        /// <summary>
        /// Tells the listeners the session's present state (offline until a login succeeds).
        /// </summary>
        public void StartState()
        {
            serviceLocator.Events.SessionConnectionMessage.Publish(new ConnectionMessage(Connected));
        }

        private void SetConnected(bool connected)
        {
            // The old state is read first so that only real transitions log and publish; two
            // SetConnected(false) calls in a row publish once.
            var was = Connected;
            if (connected)
                connectedEvent.Set();
            else
                connectedEvent.Reset();
            if (was != connected)
            {
                log.InfoFormat("Session {0}", connected ? "connected" : "disconnected");
                serviceLocator.Events.SessionConnectionMessage.Publish(new ConnectionMessage(connected));
            }
        }

        #endregion

        #region Login

        /// <summary>
        /// Logs in on a background thread, retrying every RETRY_INTERVAL (or at RetryConnecting)
        /// until it succeeds or the machine is found unlinked.
        /// </summary>
        public void StartSession()
        {
            lock (sync)
            {
                // A running loop is reused, so at most one login loop runs; a finished thread is
                // replaced.
                if (loginThread != null && loginThread.IsAlive)
                    return;
                loginThread = new Thread(LoginLoop) { IsBackground = true, Name = "Session login" };
                loginThread.Start();
            }
        }

        public void RetryConnecting()
        {
            retryEvent.Set();
        }

        public void ReLogin()
        {
            // Disconnecting first makes other calls wait while the new token is fetched. If this
            // direct attempt fails, the background loop takes over.
            SetConnected(false);
            if (!TryLogin())
                StartSession();
        }

        private void LoginLoop()
        {
            // TryLogin also returns true when the machine is unlinked or its credentials have
            // expired; this ends the loop without a session.
            while (!TryLogin())
            {
                retryEvent.WaitOne(RETRY_INTERVAL);
            }
        }

        private bool TryLogin()
        {
            try
            {
                // The previous token id goes with the request; null before the first login.
                var oldToken = TokenId;
                var tokens = client.GetTokens(HomeRolId, Settings.MachineToken, Domain, oldToken);
                // Only the first token returned is used; an empty or null list counts as a failed
                // login.
                var newToken = tokens?.FirstOrDefault();
                if (newToken == null)
                {
                    log.Warn("Login returned no token");
                    return false;
                }
                // The token is stored before SetConnected releases the waiting threads, so they
                // read the new token.
                lock (sync)
                    token = newToken;
                // The signed-in user's id and company are kept in the settings beside the machine's.
                if (newToken.User != null)
                    Settings.UserId = newToken.User.Id;
                if (newToken.User?.Company != null)
                    Settings.CompanyId = newToken.User.Company.Id;
                SetConnected(true);
                // If fetching the policy throws one of the exceptions caught below, the login
                // counts as failed and is tried again, although the session was already marked
                // connected.
                UpdatePolicy(false);
                if (!sessionStartedPublished)
                {
                    sessionStartedPublished = true;
                    serviceLocator.Sync.SessionStarted.Publish(this);
                }
                return true;
            }
            catch (WebErrorException e)
            {
                log.Warn("Login failed: " + e.Message);
                if (e.StatusCode == HttpStatusCode.Unauthorized)
                {
                    // Only these two 401 texts and the expired one end the retries. Returning true
                    // here means stop trying, not success.
                    if (e.StatusDescription == ResponseTextConstants.InvalidMachineCredentials
                        || e.StatusDescription == ResponseTextConstants.DEVICE_TOKEN_REVOKED)
                    {
                        serviceLocator.Events.InvalidMachineMessage.Publish(new InvalidMachineMessage(Settings.MachineId));
                        return true;
                    }
                    if (e.StatusDescription == ResponseTextConstants.DEVICE_TOKEN_EXPIRED)
                    {
                        serviceLocator.Events.CredentialsExpired.Publish(null);
                        return true;
                    }
                }
                // Any other error, including a 401 with another text, leads to another attempt.
                return false;
            }
            catch (Exception e) when (e is WebException || e is InvalidOperationException || e is System.IO.IOException)
            {
                log.Warn("Login failed: " + e.Message);
                return false;
            }
        }

        public void UpdatePolicy(bool autoRetry = true)
        {
            var policy = new Policy(Call(t => client.GetPolicy(t, HomeRolId), autoRetry), serviceLocator);
            lock (sync)
                companyPolicy = policy;
            // Published on every update, even when the policy is unchanged.
            serviceLocator.Events.CompanyPolicyUpdated.Publish(policy);
        }

        #endregion

        #region Blocking

        public string GetTokenOrBlock(ILog log)
        {
            BlockWhileDisconnected(log, "Waiting for the session token");
            return TokenId;
        }

        /// <summary>
        /// Returns at once when connected; otherwise waits for the session to connect, until the
        /// given time has passed if one is given. A thread listed in DisallowedThreads must never
        /// wait: it gets an InvalidOperationException instead.
        /// </summary>
        public void BlockWhileDisconnected(ILog log, string activityToLog, TimeSpan? until = null)
        {
            if (Connected)
                return;
            // Checked only when disconnected, so a listed thread may still call while connected.
            if (DisallowedThreads.Contains(Thread.CurrentThread))
                throw new InvalidOperationException("This thread may not wait for the session: " + activityToLog);
            (log ?? Session.log).InfoFormat("{0}: waiting for the session to connect", activityToLog);
            // After a timeout this returns without an error; the caller has to check Connected.
            if (until.HasValue)
                connectedEvent.WaitOne(until.Value);
            else
                connectedEvent.WaitOne();
        }

        #endregion

        #region Calls

        private T Call<T>(Func<string, T> call, bool autoRetry)
        {
            // With autoRetry, a 401 logs in again and an unreachable service waits for
            // reconnection; both then retry with a new token. Without autoRetry, a 401 propagates
            // and an unreachable service is rethrown after marking the session offline. Other
            // exceptions always propagate.
            while (true)
            {
                // The token is read on each attempt, so a retry uses the one from the new login.
                var currentToken = GetTokenOrBlock(log);
                try
                {
                    return call(currentToken);
                }
                catch (WebErrorException e) when (REFRESH_SESSION_TOKEN_STATUS_CODES.Contains(e.StatusCode) && autoRetry)
                {
                    log.Info("Session token refused, logging in again");
                    // If this direct login fails, the next GetTokenOrBlock waits for the
                    // background loop.
                    ReLogin();
                }
                catch (WebException e) when (e.Response == null)
                {
                    // The service could not be reached: offline until a login succeeds again.
                    log.Info("The service is unreachable: " + e.Message);
                    SetConnected(false);
                    StartSession();
                    if (!autoRetry)
                        throw;
                }
            }
        }

        private void Call(Action<string> call, bool autoRetry)
        {
            Call(t => { call(t); return true; }, autoRetry);
        }

        private IEnumerable<T[]> Pages<T>(int regionalOrchestrationLayerId, string firstUrl, ContinueRequest<T> next, bool autoRetry)
        {
            var url = firstUrl;
            while (!string.IsNullOrEmpty(url))
            {
                var requestUrl = url;
                string nextUrl = null;
                // Each attempt starts from requestUrl, and nextUrl is set only when the request
                // succeeds, so a retry repeats the same page.
                var page = Call(t => { var u = requestUrl; var r = next(t, regionalOrchestrationLayerId, ref u); nextUrl = u; return r; }, autoRetry);
                // A null or empty next URL ends the paging.
                url = nextUrl;
                // Lazy: a page is fetched only when the caller enumerates that far, and stopping
                // early sends no more requests.
                yield return page;
            }
        }

        private delegate T[] ContinueRequest<T>(string token, int regionalOrchestrationLayerId, ref string url);

        private static IEnumerable<long[]> Chunks(IEnumerable<long> ids)
        {
            // The ids are enumerated only once.
            var list = ids.ToList();
            for (var i = 0; i < list.Count; i += IDS_PER_REQUEST)
                yield return list.Skip(i).Take(IDS_PER_REQUEST).ToArray();
        }

        public Status GetStatus(int regionalOrchestrationLayerId, bool autoRetry = true)
        {
            return Call(t => client.GetStatus(t, regionalOrchestrationLayerId), autoRetry);
        }

        public SyncPointsResult GetSyncPoints(int regionalOrchestrationLayerId, bool participants, bool remoteWipe, bool children, bool lastnewsfeedevent, IEnumerable<SyncPointType> syncPointTypes, bool autoRetry = true)
        {
            return Call(t => client.GetSyncPoints(t, regionalOrchestrationLayerId, participants, remoteWipe, children, lastnewsfeedevent, syncPointTypes), autoRetry);
        }

        public Rest.SyncPoint GetSyncPoint(SyncPointId syncPointId, bool remoteWipe = false, bool children = false, bool lastnewsfeedevent = false, bool autoRetry = true)
        {
            return Call(t => client.GetSyncPoint(t, syncPointId, remoteWipe, children, lastnewsfeedevent), autoRetry);
        }

        /// <summary>
        /// The storage endpoints of a layer, in the form the engine keeps them.
        /// </summary>
        public StorageEndpoint[] GetStorageEndpoints(int regionalOrchestrationLayerId, bool autoRetry = true)
        {
            var endpoints = Call(t => client.GetStorageEndpoints(t, regionalOrchestrationLayerId), autoRetry) ?? new Rest.Storage.StorageEndpoint[0];
            // A new storage token is built for each endpoint; all are valid as long as the session
            // token.
            return endpoints.Select(e => ToStorageEndpoint(e, regionalOrchestrationLayerId, StorageSessionToken())).ToArray();
        }

        /// <summary>
        /// The token the storage endpoints take (the session's transferable token), valid as long as
        /// the session token, renewed half way.
        /// </summary>
        private Token StorageSessionToken()
        {
            var sessionToken = Token;
            // Without a transferable token the endpoints get no token.
            if (sessionToken?.TransferableToken == null)
                return null;
            var now = serviceLocator.GetUtcNow();
            var duration = TimeSpan.FromSeconds(sessionToken.Duration);
            // With a duration of 3600 seconds the token is renewed after 30 minutes and expires
            // after 60.
            return new Token(sessionToken.TransferableToken, now, now + TimeSpan.FromTicks(duration.Ticks / 2), now + duration);
        }

        private static StorageEndpoint ToStorageEndpoint(Rest.Storage.StorageEndpoint endpoint, int regionalOrchestrationLayerId, Token storageSessionToken)
        {
            TransferHttpProtocolVersion version;
            // The version is formatted with one decimal in the invariant culture: 1.1 gives "v1_1"
            // and 2 gives "v2_0". A name with no matching enum value falls back to v1_0.
            var versionName = "v" + endpoint.ProtocolVersion.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture).Replace('.', '_');
            if (!Enum.TryParse(versionName, out version))
                version = TransferHttpProtocolVersion.v1_0;

            var authentication = AuthenticationMethod.None;
            // Zero means no authentication. Otherwise the two confirmation-code statuses map to
            // their methods, and any other status means a password.
            if (endpoint.RequiresStorageAuthentication != 0)
            {
                switch (endpoint.UserStoragePasswordStatus)
                {
                    case Rest.Storage.UserStoragePasswordStatus.Requires_Confirmation_Code:
                        authentication = AuthenticationMethod.RequiresConfirmationCode;
                        break;
                    case Rest.Storage.UserStoragePasswordStatus.Has_Confirmation_Code:
                        authentication = AuthenticationMethod.HasConfirmationCode;
                        break;
                    default:
                        authentication = AuthenticationMethod.Password;
                        break;
                }
            }

            // An endpoint whose Urls is null gets no URLs.
            return new StorageEndpoint(
                endpoint.Id,
                endpoint.Name,
                regionalOrchestrationLayerId,
                version,
                (endpoint.Urls ?? new Rest.Storage.StorageEndpointUrl[0]).Select(u => u.Url),
                authentication,
                endpoint.Default,
                endpoint.IrmRmsOption != Rest.Storage.StorageEndpointRms.Disabled,
                null,
                CertificateAuthenticationStatus.Unknown,
                storageSessionToken,
                false);
        }

        public Rest.SyncPoint PutSyncPoint(int regionalOrchestrationLayerId, long id, Rest.SyncPoint syncPoint, bool autoRetry = true)
        {
            return Call(t => client.PutSyncPoint(t, regionalOrchestrationLayerId, id, syncPoint), autoRetry);
        }

        public Rest.SyncPoint[] PostSyncPoints(int regionalOrchestrationLayerId, Rest.SyncPoint[] syncPoints, bool autoRetry = true)
        {
            return Call(t => client.PostSyncPoints(t, regionalOrchestrationLayerId, syncPoints), autoRetry);
        }

        public void DeleteSyncPoint(SyncPointId syncPointId, bool autoRetry = true)
        {
            Call(t => client.DeleteSyncPoint(t, syncPointId), autoRetry);
        }

        public GlobalFile[] PostGlobalFiles(int regionalOrchestrationLayerId, GlobalFile[] globalFiles, bool autoRetry = true)
        {
            return Call(t => client.PostGlobalFiles(t, regionalOrchestrationLayerId, globalFiles), autoRetry);
        }

        public IEnumerable<File[]> GetFiles(SyncPointId syncPointId, IEnumerable<long> fileIds, bool includeHash = false, bool includeLock = true, bool autoRetry = true)
        {
            foreach (var chunk in Chunks(fileIds))
                yield return Call(t => client.GetFiles(t, syncPointId, chunk, includeHash, includeLock), autoRetry);
        }

        public File GetFileScanResult(SyncPointId syncPointId, long fileId, bool autoRetry = true)
        {
            return Call(t => client.GetFileScanResult(t, syncPointId, fileId), autoRetry);
        }

        public File[] PostFiles(SyncPointId syncPointId, File[] files, bool autoRetry = true)
        {
            return Call(t => client.PostFiles(t, syncPointId, files), autoRetry);
        }

        public File PutFile(SyncPointId syncPointId, File file, bool autoRetry = true)
        {
            return Call(t => client.PutFile(t, syncPointId, file), autoRetry);
        }

        public void DeleteFiles(SyncPointId syncPointId, File[] files, bool autoRetry = true)
        {
            Call(t => client.DeleteFiles(t, syncPointId, files), autoRetry);
        }

        public Folder[] PostFolders(SyncPointId syncPointId, Folder[] folders, bool autoRetry = true)
        {
            return Call(t => client.PostFolders(t, syncPointId, folders), autoRetry);
        }

        public Folder PutFolder(SyncPointId syncPointId, long cloudFolderId, bool restoreParticipants, bool restoreContents, bool autoRetry = true)
        {
            return Call(t => client.PutFolder(t, syncPointId, cloudFolderId, restoreParticipants, restoreContents), autoRetry);
        }

        public Folder[] PostFolder_Folders(SyncPointId syncPointId, long parentFolderId, Folder[] folders, bool autoRetry = true)
        {
            return Call(t => client.PostFolder_Folders(t, syncPointId, parentFolderId, folders), autoRetry);
        }

        public void DeleteFolders(SyncPointId syncPointId, Folder[] folders, bool autoRetry = true)
        {
            Call(t => client.DeleteFolders(t, syncPointId, folders), autoRetry);
        }

        public IEnumerable<Event[]> GetNewsFeed(SyncPointId syncPointId, long lastKnownEventId, bool hash = false, bool autoRetry = true)
        {
            // The start URL is built now; requests go out only when the result is enumerated.
            return Pages<Event>(syncPointId.RegionalOrchestrationLayerId, client.GetNewsFeed_Start(syncPointId, lastKnownEventId, hash), client.GetNewsFeed_Continue, autoRetry);
        }

        public IEnumerable<File[]> GetFolder_Files(SyncPointId syncPointId, long folderId, int? limit = null, bool active = true, bool deleted = false, bool hash = false, bool scanResult = false, bool fileLock = true, bool autoRetry = true)
        {
            return Pages<File>(syncPointId.RegionalOrchestrationLayerId, client.GetFolder_Files_Start(syncPointId, folderId, limit, active, deleted, hash, scanResult, fileLock), client.GetFolder_Files_Continue, autoRetry);
        }

        public IEnumerable<Folder[]> GetFolder_Folders(SyncPointId syncPointId, long folderId, int? limit = null, bool active = true, bool deleted = false, bool autoRetry = true)
        {
            return Pages<Folder>(syncPointId.RegionalOrchestrationLayerId, client.GetFolder_Folders_Start(syncPointId, folderId, limit, active, deleted), client.GetFolder_Folders_Continue, autoRetry);
        }

        /// <summary>
        /// Unlike most calls here, this one defaults to no retry.
        /// </summary>
        public Folder GetFolder(SyncPointId syncPointId, long folderId, bool active = true, bool scanResult = false, bool autoRetry = false)
        {
            return Call(t => client.GetFolder(t, syncPointId.RegionalOrchestrationLayerId, syncPointId, folderId, active, scanResult), autoRetry);
        }

        public Link[] PostLinks(int regionalOrchestrationLayerId, Link[] links, bool sendEmail = false, bool autoRetry = true)
        {
            return Call(t => client.PostLinks(t, regionalOrchestrationLayerId, links, sendEmail), autoRetry);
        }

        public void PostError(ClientUnhandledError error, bool autoRetry = true)
        {
            Call(t => client.PostError(HomeRolId, error), autoRetry);
        }

        public RemoteWipeEndpointConfirmation GetRemoteWipeEndpointConfirmation(Guid dataSourceGuid, bool autoRetry = true)
        {
            // Asked and acknowledged without a session token: the computer's credentials may be refused.
            return client.GetRemoteWipeEndpointConfirmation(HomeRolId, dataSourceGuid);
        }

        public void AckRemoteWipeEndpointConfirmation(RemoteWipeEndpointConfirmation confirmation, bool autoRetry = true)
        {
            client.PostRemoteWipeEndpointConfirmation(HomeRolId, confirmation);
        }

        /// <summary>
        /// With skipUnlinkMachineWhenNetworkOff the machine is not unlinked while offline.
        /// </summary>
        public void DeleteMachine(Guid machineId, bool autoRetry = true, bool skipUnlinkMachineWhenNetworkOff = false)
        {
            // Only skipped when offline. When the session is connected but the call then fails,
            // Call's usual handling applies.
            if (skipUnlinkMachineWhenNetworkOff && !Connected)
            {
                log.Info("Offline: the machine is not unlinked on the service");
                return;
            }
            Call(t => client.DeleteMachine(t, HomeRolId, machineId, string.Empty), autoRetry);
        }

        private Guid RequireCompanyId()
        {
            var companyId = CompanyId;
            if (!companyId.HasValue)
                throw new InvalidOperationException("The session's user belongs to no company");
            return companyId.Value;
        }

        public User[] GetCompanyUsers(bool autoRetry = true)
        {
            // The company id is read inside the call, so each attempt uses the company of the
            // current token. Having no company throws InvalidOperationException, which is not
            // retried.
            return Call(t => client.GetCompanyUsers(RequireCompanyId(), t, HomeRolId), autoRetry);
        }

        public Rest.Group[] GetCompanyGroups(bool autoRetry = true)
        {
            return Call(t => client.GetCompanyGroups(RequireCompanyId(), t, HomeRolId), autoRetry);
        }

        public UserSuggestResult[] GetCompanyUserSuggestions(string keyword, int count, bool autoRetry = true)
        {
            return Call(t => client.GetCompanyUserSuggestions(RequireCompanyId(), keyword, count, t, HomeRolId), autoRetry);
        }

        public GroupSearchResult GetCompanyGroupSearchResult(string keyword, int count, bool autoRetry = true)
        {
            return Call(t => client.GetCompanyGroupSearchResult(RequireCompanyId(), keyword, count, t, HomeRolId), autoRetry);
        }

        /// <summary>
        /// A link into the user's web site that signs the user in with a one-time token.
        /// </summary>
        public string GenerateMyDordalorUrl(string path, bool autoRetry = true)
        {
            var home = serviceLocator.Sync.RegionalOrchestrationLayerSet.HomeRegionalOrchestrationLayer;
            // Goes through Call, so it waits for the session even though the request itself uses
            // the machine credentials. Only the first token returned is used.
            var oneTime = Call(t => client.GetOneTimeToken(home.Id, Settings.MachineId, Settings.MachineToken, Domain), autoRetry)?.FirstOrDefault();
            var url = home.MyWebsiteBaseUrl.TrimEnd('/') + "/" + (path ?? string.Empty).TrimStart('/');
            // The path "files?x=1" gives ".../files?x=1&token=...", and "files" gives
            // ".../files?token=...". Without a one-time token the plain URL is returned.
            return oneTime == null ? url : url + (url.Contains("?") ? "&" : "?") + "token=" + Uri.EscapeDataString(oneTime.Id);
        }

        public Rest.Quota[] GetQuotas(int regionalOrchestrationLayerId, bool autoRetry = true)
        {
            return Call(t => client.GetQuotas(t, regionalOrchestrationLayerId), autoRetry);
        }

        public PII GetPIIUsers(int regionalOrchestrationLayerId, IEnumerable<Guid> userIds, string bearer = null, bool autoRetry = true)
        {
            // A given bearer replaces the session token in the request. Call still waits for the
            // session, and on a 401 it logs in again.
            return Call(t => client.GetPIIUsers(userIds, bearer ?? t, regionalOrchestrationLayerId), autoRetry);
        }

        public void DisconnectWebSocketOnServer(string cleanupUrl, Guid deviceId, bool keepSubscriptions = false, bool autoRetry = false, IWebSocketClient socketClient = null)
        {
            Call(t => client.DisconnectWebSocketOnServer(cleanupUrl, deviceId, keepSubscriptions, t), autoRetry);
        }

        public EventServer GetEventServerInfo(int regionalOrchestrationLayerId, Guid eventServerId, bool autoRetry = true)
        {
            return Call(t => client.GetEventServerInfo(eventServerId, t, regionalOrchestrationLayerId), autoRetry);
        }

        public IEnumerable<FileVersion[]> GetFileVersions(SyncPointId syncPointId, IEnumerable<long> fileVersionIds, bool autoRetry = true)
        {
            foreach (var chunk in Chunks(fileVersionIds))
                yield return Call(t => client.GetFileVersions(t, syncPointId, chunk), autoRetry);
        }

        public SharingRights GetSharingRights(string owner, string inviter, string recipientEmail, SyncPointId? syncPointId = null, bool autoRetry = false)
        {
            // Without a sync point, the home layer is asked.
            return Call(t => client.GetSharingRights(t, syncPointId?.RegionalOrchestrationLayerId ?? HomeRolId, owner, inviter, recipientEmail, syncPointId), autoRetry);
        }

        public SharingRights GetSharingRights(string owner, string inviter, Guid recipientGroupId, SyncPointId? syncPointId = null, bool autoRetry = false)
        {
            return Call(t => client.GetSharingRights(t, syncPointId?.RegionalOrchestrationLayerId ?? HomeRolId, owner, inviter, recipientGroupId, syncPointId), autoRetry);
        }

        public Rest.Participant[] GetSyncPointParticipants(SyncPointId syncPointId, bool autoRetry = false)
        {
            return Call(t => client.GetSyncPointParticipants(t, syncPointId), autoRetry);
        }

        public Rest.Participant[] PostSyncPointParticipants(SyncPointId syncPointId, Rest.Participant[] participants, bool autoRetry = false)
        {
            return Call(t => client.PostSyncPointParticipants(t, syncPointId, participants), autoRetry);
        }

        public FileLock GetFileLock(SyncPointId syncPointId, SyncPath syncPath, long fileId, bool autoRetry = true)
        {
            return Call(t => client.GetFileLock(t, syncPointId, syncPath, fileId), autoRetry);
        }

        public FileLock PostFileLock(SyncPointId syncPointId, long fileId, long latestKnownFileVersionId, TimeSpan lockDuration, FileLockTriggeringAction triggeringAction)
        {
            // The lock calls always retry, whatever the other calls default to.
            return Call(t => client.PostFileLock(t, syncPointId, fileId, latestKnownFileVersionId, lockDuration, triggeringAction), true);
        }

        public FileLock PatchFileLock(SyncPointId syncPointId, long fileId, TimeSpan lockDuration, FileLockTriggeringAction triggeringAction)
        {
            return Call(t => client.PatchFileLock(t, syncPointId, fileId, lockDuration, triggeringAction), true);
        }

        public void DeleteFileLock(SyncPointId syncPointId, long fileId, FileLockTriggeringAction triggeringAction)
        {
            Call(t => client.DeleteFileLock(t, syncPointId, fileId, triggeringAction), true);
        }

        #endregion
    }
}
