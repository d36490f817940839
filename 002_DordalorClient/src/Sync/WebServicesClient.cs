/*
 * Wraps the server's REST API for the sync client. Most public methods resolve a base URL for a
 * layer id, build one HTTP request, write an XML body where the call sends one, and read the XML
 * reply (JSON for the tag lookups) into entity objects. Base URLs are held in a map from layer id
 * to DordalorUrl, which is rebuilt from the shared layer set each time that set signals it was
 * initialized or changed; lookups succeed only after Initialize has subscribed and one of those
 * signals has fired. Requests come from a family of CreateRequest overloads that differ only in
 * the authentication they attach. Paged listings are split into a Start method that only formats
 * the first URL and a Continue method that fetches one page and replaces the caller's URL with the
 * server's continuation link. Error responses pass through filter callbacks that turn particular
 * status codes or error reasons into client exceptions.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using log4net;
using Retlang.Channels;
using Dordalor.Client.Cache;
using Dordalor.Client.Resources;
using Dordalor.Client.Rest;
using Dordalor.Client.Rest.Error;
using Dordalor.Client.Rest.Storage;
using Dordalor.Client.Serializers;
using Dordalor.Client.Startup;
using UserSuggestResult = Dordalor.Client.Rest.UserSuggestResult;
using File = Dordalor.Client.Rest.File;
using FileLock = Dordalor.Client.Rest.FileLock;

namespace Dordalor.Client.Sync
{
    /// <summary>
    /// Builds on the request adapter base class, which supplies the plain CreateRequest(method,
    /// url) factory, the serviceLocator field and the contentType and setRequestTimeout fields used
    /// here. The type also takes part in start-up initialization through Initialize.
    /// </summary>
    public class WebServicesClient : WebServiceClientRequestAdapter, IWebServicesClient, IInitializable
    {
        /// <summary>
        /// One logger shared by all instances. It records unknown layer ids, the call stack of each
        /// machine deletion and link errors whose body cannot be parsed.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(WebServicesClient));

        /// <summary>
        /// One serializer instance is reused across the methods for writing XML request bodies and
        /// reading XML responses.
        /// </summary>
        private readonly XmlRestEntitySerializer xmlRestEntitySerializer = new XmlRestEntitySerializer();

        /// <summary>
        /// Assigned in Initialize. RegionalOrchestrationLayersChanged reads it to rebuild the URL
        /// map, so calling that method before Initialize would throw NullReferenceException.
        /// </summary>
        private IRegionalOrchestrationLayerSet regionalOrchestrationLayerSet;
        /// <summary>
        /// Starts empty, so every lookup in GetDordalorUrl fails until the layer set signals
        /// initialization or a change. The field is replaced as a whole rather than edited in
        /// place, so a reader holds either the previous map or the complete new one.
        /// </summary>
        private Dictionary<int, DordalorUrl> dordalorUrlByRolId = new Dictionary<int, DordalorUrl>();

        static WebServicesClient()
        {
            // A static constructor runs once per process, before the type is first used.
            // DefaultConnectionLimit is a process-wide ServicePointManager setting for service
            // points created afterwards. It caps concurrent connections per host at 5 for every
            // HttpWebRequest in the application, not only for the requests made here.
            ServicePointManager.DefaultConnectionLimit = 5;
        }

        public override void Initialize(ServiceLocator serviceLocator)
        {
            // The base initialization runs first. contentType and setRequestTimeout are assigned
            // after it, so they replace any values the base call sets.
            base.Initialize(serviceLocator);
            regionalOrchestrationLayerSet = serviceLocator.Sync.RegionalOrchestrationLayerSet;
            // Both the change signal and the initialized signal rebuild the map.
            // SubscribeOnProducerThreads runs the handler on the publishing thread, so the new map
            // is in place before the publisher continues.
            serviceLocator.Sync.RegionalOrchestrationLayersChanged.SubscribeOnProducerThreads(_ => RegionalOrchestrationLayersChanged());
            serviceLocator.Sync.RegionalOrchestrationLayersInitialized.SubscribeOnProducerThreads(_ => RegionalOrchestrationLayersChanged());
            contentType = Constants.X_WWW_FORM_URLENCODED;
            setRequestTimeout = false;
        }

        protected void RegionalOrchestrationLayersChanged()
        {
            // Creates one DordalorUrl per layer from that layer's ServiceBaseUrl, keyed by the
            // layer Id. If two layers share an Id, ToDictionary throws ArgumentException; the old
            // map then stays, because the field is assigned only once the new dictionary is
            // complete.
            dordalorUrlByRolId = regionalOrchestrationLayerSet.ToDictionary(rol => rol.Id, rol => new DordalorUrl(rol.ServiceBaseUrl));
        }

        protected DordalorUrl GetDordalorUrl(int regionalOrchestrationLayerId)
        {
            DordalorUrl dordalorUrl;
            // Any id missing from the current map is logged and raised as
            // InvalidRegionalOrchestrationLayerIdException. This includes every id before the
            // first rebuild. Methods that resolve their URL here therefore fail before sending
            // anything.
            if (!dordalorUrlByRolId.TryGetValue(regionalOrchestrationLayerId, out dordalorUrl))
            {
                log.ErrorFormat("No ISP URL for regionalOrchestrationLayerId {0}", regionalOrchestrationLayerId);
                throw new InvalidRegionalOrchestrationLayerIdException(regionalOrchestrationLayerId);
            }

            return dordalorUrl;
        }

        #region Machine Requests

        public void DeleteMachine(string token, int regionalOrchestrationLayerId, Guid machineId, string modifier)
        {
            // Logs the full current stack trace at Info level, so each machine deletion in the log
            // shows the call path that led to it.
            log.InfoFormat("DeleteMachine ({0})", Environment.StackTrace);
            // Machine_Modifier is a format template that takes the machine id and a modifier
            // segment. The caller's modifier goes in as given; PutMachine fills the same slot with
            // "r" or an empty string.
            var url = string.Format(GetDordalorUrl(regionalOrchestrationLayerId).Machine_Modifier, machineId, modifier);
            var request = CreateRequest(HttpMethods.DELETE, url, token);
            // The response body is not read. The response is closed at once, which releases its
            // connection back to the per-host limit of 5 set in the static constructor.
            request.GetResponseSafeException().Close();
        }

        public Machine[] PostMachines(string token, int regionalOrchestrationLayerId, Machine[] machines, string domain)
        {
            var request = CreateRequest(HttpMethods.POST, GetDordalorUrl(regionalOrchestrationLayerId).Machines, token);
            // The domain header is added only for a non-empty domain. The account modifier header
            // is always present, with an empty value.
            AddDomain(request, domain);
            request.Headers.Add(Constants.X_DORDALOR_ACCOUNT_MODIFIER, string.Empty);

            // The request stream is disposed before GetResponseSafeException is called, which
            // completes the XML body. Every method here that sends a body follows this
            // write-then-read order.
            using (var requestStream = request.GetRequestStream())
            {
                xmlRestEntitySerializer.Serialize(requestStream, machines, Constants.UTF8);
            }

            using (var httpWebResponse = (HttpWebResponse)request.GetResponseSafeException())
            {
                // Machine.ReadMachines turns the reply into an array. Nothing here matches the
                // returned entries to the ones that were posted.
                return xmlRestEntitySerializer.Deserialize(httpWebResponse.GetResponseStream(), Machine.ReadMachines);
            }
        }

        /// <summary>
        /// The three public PutMachine overloads differ only in the request factory they hand to
        /// the private overload. This one sends the machine's old token in the machine-auth header
        /// instead of a user session token.
        /// </summary>
        public Machine PutMachineWithOldMachineToken(int regionalOrchestrationLayerId, SecureString oldMachineToken, Guid machineId, Machine machine, string domain, bool renewToken = false)
        {
            return PutMachine(regionalOrchestrationLayerId, (method, url) => CreateRequestWithMachineAuth(method, url, oldMachineToken), machineId, machine, domain, renewToken);
        }

        public Machine PutMachine(int regionalOrchestrationLayerId, string token, Guid machineId, Machine machine, string domain, bool renewToken = false)
        {
            // Session-token variant: its factory attaches the BEARER-prefixed token header.
            return PutMachine(regionalOrchestrationLayerId, (method, url) => CreateRequest(method, url, token), machineId, machine, domain, renewToken);
        }

        public Machine PutMachine(int regionalOrchestrationLayerId, string email, SecureString password, Guid machineId, Machine machine, string domain, bool renewToken = false)
        {
            // Email and password variant: its factory registers Basic credentials for the exact
            // request URL instead of adding a token header.
            return PutMachine(regionalOrchestrationLayerId, (method, url) => CreateRequest(method, url, email, password), machineId, machine, domain, renewToken);
        }

        private Machine PutMachine(int regionalOrchestrationLayerId, Func<string, string, HttpWebRequest> createReuqestAction, Guid machineId, Machine machine, string domain, bool renewToken)
        {
            // With renewToken the modifier segment is "r", otherwise it is empty. For example,
            // machine id G with renewToken true formats Machine_Modifier with (G, "r").
            var modifier = renewToken ? "r" : string.Empty;
            var url = string.Format(GetDordalorUrl(regionalOrchestrationLayerId).Machine_Modifier, machineId, modifier);
            // The URL is fully formatted before the factory is called. The email/password factory
            // keys its credential cache on that exact URI.
            var request = createReuqestAction.Invoke(HttpMethods.PUT, url);
            AddDomain(request, domain);
            using (var requestStream = request.GetRequestStream())
            {
                xmlRestEntitySerializer.Serialize(requestStream, machine, Constants.UTF8);
            }

            using (var httpWebResponse = (HttpWebResponse) request.GetResponseSafeException())
            {
                // The reply is read as a single machine, unlike PostMachines, which reads an
                // array.
                return xmlRestEntitySerializer.Deserialize(httpWebResponse.GetResponseStream(), r => new Machine(r));
            }
        }

        #endregion

        #region User Requests

        public User PostUser(int regionalOrchestrationLayerId, User user)
        {
            // The users endpoint takes and returns a collection, so the single user is sent as a
            // one-element array and element 0 of the reply is returned. An empty reply array would
            // make that index throw IndexOutOfRangeException.
            var users = new[] { user };
            // Built with the plain factory, so no session token header is attached.
            var request = CreateRequest(HttpMethods.POST, GetDordalorUrl(regionalOrchestrationLayerId).Users);
            using (var requestStream = request.GetRequestStream())
            {
                xmlRestEntitySerializer.Serialize(requestStream, users, Constants.UTF8);
            }

            using (var httpWebResponse = (HttpWebResponse)request.GetResponseSafeException())
            {
                users = xmlRestEntitySerializer.Deserialize(httpWebResponse.GetResponseStream(), User.ReadUsers);
                return users[0];
            }
        }

        public Company PostCompany(int regionalOrchestrationLayerId, Company company)
        {
            // Same one-element wrapping as PostUser. Only the first company in the reply is
            // returned, and no session token is sent.
            var companies = new[] { company };
            var request = CreateRequest(HttpMethods.POST, GetDordalorUrl(regionalOrchestrationLayerId).Companies);
            using (var requestStream = request.GetRequestStream())
            {
                xmlRestEntitySerializer.Serialize(requestStream, companies, Constants.UTF8);
            }

            using (var httpWebResponse = (HttpWebResponse)request.GetResponseSafeException())
            {
                companies = xmlRestEntitySerializer.Deserialize(httpWebResponse.GetResponseStream(), Company.ReadCompanies);
                return companies[0];
            }
        }

        #endregion

        #region Session Requests

        public Rest.Token[] GetTokens(int regionalOrchestrationLayerId, SecureString machineToken, string domain, string oldToken)
        {
            // The machine id in this URL comes from this installation's registry settings, not
            // from a parameter, so tokens are always requested for the local machine.
            var url = string.Format(GetDordalorUrl(regionalOrchestrationLayerId).TokensMachineId, serviceLocator.Settings.RegistrySettings.MachineId);
            var request = CreateRequestWithMachineAuth(HttpMethods.GET, url, machineToken);
            // The old-token header is sent whenever oldToken is non-null, including an empty
            // string. Only null leaves it out.
            if (oldToken != null)
            {
                request.Headers.Add(Constants.X_OLD_TOKEN, oldToken);
            }

            AddDomain(request, domain);
            using (var httpWebResponse = (HttpWebResponse)request.GetResponseSafeException())
            {
                // Any status that reaches this point other than 200, for example 204 No Content,
                // becomes a bare WebException instead of being parsed.
                if (httpWebResponse.StatusCode != HttpStatusCode.OK)
                {
                    throw new WebException();
                }

                return xmlRestEntitySerializer.Deserialize(httpWebResponse.GetResponseStream(), Rest.Token.ReadTokens);
            }
        }

        public Rest.Token[] GetTokens(int regionalOrchestrationLayerId, string email, SecureString password, string domain, string oldToken)
        {
            // Same flow as the machine-token overload, except that the tokens URL has no machine
            // id and the request carries Basic credentials instead of a session header.
            var request = CreateRequest(HttpMethods.GET, GetDordalorUrl(regionalOrchestrationLayerId).Tokens, email, password);
            if (oldToken != null)
            {
                request.Headers.Add(Constants.X_OLD_TOKEN, oldToken);
            }

            AddDomain(request, domain);
            using (var httpWebResponse = (HttpWebResponse)request.GetResponseSafeException())
            {
                if (httpWebResponse.StatusCode != HttpStatusCode.OK)
                {
                    throw new WebException();
                }

                return xmlRestEntitySerializer.Deserialize(httpWebResponse.GetResponseStream(), Rest.Token.ReadTokens);
            }
        }

        public Rest.Token[] GetOneTimeToken(int regionalOrchestrationLayerId, Guid machineId, SecureString machineToken, string domain)
        {
            // Escaping leaves the id unchanged in practice, because Guid.ToString() yields only
            // hex digits and hyphens. Unlike GetTokens, the id here comes from the parameter, not
            // from the registry.
            var url = string.Format(GetDordalorUrl(regionalOrchestrationLayerId).TokensOneTime, Uri.EscapeDataString(machineId.ToString()));
            var request = CreateRequestWithMachineAuth(HttpMethods.GET, url, machineToken);
            AddDomain(request, domain);

            using (var httpWebResponse = (HttpWebResponse)request.GetResponseSafeException())
            {
                // There is no 200 check here: any response returned by GetResponseSafeException is
                // parsed as tokens.
                return xmlRestEntitySerializer.Deserialize(httpWebResponse.GetResponseStream(), Rest.Token.ReadTokens);
            }
        }

        #endregion

        public Status GetStatus(string token, int regionalOrchestrationLayerId)
        {
            // Sends the session token to the layer's status URL and reads the reply as one Status
            // object.
            var request = CreateRequest(HttpMethods.GET, GetDordalorUrl(regionalOrchestrationLayerId).Status, token);

            using (var httpWebResponse = (HttpWebResponse)request.GetResponseSafeException())
            {
                return xmlRestEntitySerializer.Deserialize(httpWebResponse.GetResponseStream(), r => new Status(r));
            }
        }

        #region Storage Requests

        public Rest.Storage.StorageEndpoint[] GetStorageEndpoints(string token, int regionalOrchestrationLayerId)
        {
            // Reads the layer's storage endpoint list as an array for the given session token.
            var request = CreateRequest(HttpMethods.GET, GetDordalorUrl(regionalOrchestrationLayerId).StorageEndpoints, token);

            using (var httpWebResponse = (HttpWebResponse)request.GetResponseSafeException())
            {
                return xmlRestEntitySerializer.Deserialize(httpWebResponse.GetResponseStream(), Rest.Storage.StorageEndpoint.ReadStorageEndpoints);
            }
        }

        #endregion

        #region SyncPoint Requests

        public SyncPointsResult GetSyncPoints(string token, int regionalOrchestrationLayerId, bool participants, bool remoteWipe, bool children, bool lastnewsfeedevent, IEnumerable<SyncPointType> syncPointTypes)
        {
            // The mounted file path and the owner are always requested. Each flag below appends
            // one more include key, in the fixed order participants, remote wipe, children, last
            // news-feed event.
            var includes = new List<string>
                           {
                               Rest.SyncPoint.MOUNTED_FILE_PATH_INCLUDE_KEY,
                               Rest.SyncPoint.OWNER_INCLUDE_KEY
                           };
            if (participants)
            {
                includes.Add(Rest.SyncPoint.PARTICIPANTS_INCLUDE_KEY);
            }

            if (remoteWipe)
            {
                includes.Add(Rest.SyncPoint.REMOTEWIPE_INCLUDE_KEY);
            }

            if (children)
            {
                includes.Add(Rest.SyncPoint.CHILDREN_INCLUDE_KEY);
            }

            if (lastnewsfeedevent)
            {
                includes.Add(Rest.SyncPoint.LAST_NEWSFEED_EVENT_INCLUDE_KEY);
            }

            // Each requested type is cast to its byte value and the values are comma-joined. For
            // enum values 1 and 3 the segment would be "1,3"; an empty sequence gives an empty
            // segment.
            var types = syncPointTypes.Select(sp => ((byte)sp).ToString()).Join(",");
            // For example, with participants and children set, the includes slot holds the
            // MOUNTED_FILE_PATH, OWNER, PARTICIPANTS and CHILDREN include keys joined by commas.
            var url = string.Format(GetDordalorUrl(regionalOrchestrationLayerId).SyncPointsWithIncludes, includes.Join(","), types);
            var request = CreateRequest(HttpMethods.GET, url, token);
            using (var httpWebResponse = (HttpWebResponse)request.GetResponseSafeException())
            {
                // The continuation header is handed back exactly as received, or null when it is
                // absent. Unlike ContinueRequest, no service base is prefixed here.
                var continuationUrl = httpWebResponse.GetResponseHeader(Constants.X_DORDALOR_CONTINUATION_URL);
                return new SyncPointsResult(xmlRestEntitySerializer.Deserialize(httpWebResponse.GetResponseStream(), Rest.SyncPoint.ReadSyncPoints), continuationUrl);
            }
        }

        public Rest.SyncPoint GetSyncPoint(string token, SyncPointId syncPointId, bool remoteWipe, bool children, bool lastnewsfeedevent)
        {
            // Only the mounted file path is fixed here; no owner include is added. Optional keys
            // are appended in the order remote wipe, last news-feed event, children.
            var includes = new List<string>
                           {
                               Rest.SyncPoint.MOUNTED_FILE_PATH_INCLUDE_KEY
                           };
            if (remoteWipe)
            {
                includes.Add(Rest.SyncPoint.REMOTEWIPE_INCLUDE_KEY);
            }

            if (lastnewsfeedevent)
            {
                includes.Add(Rest.SyncPoint.LAST_NEWSFEED_EVENT_INCLUDE_KEY);
            }

            if (children)
            {
                includes.Add(Rest.SyncPoint.CHILDREN_INCLUDE_KEY);
            }

            // Both the base URL and the id in the path come from the SyncPointId, so no separate
            // layer id is needed.
            var url = string.Format(GetDordalorUrl(syncPointId.RegionalOrchestrationLayerId).SyncPointWithIncludes, syncPointId.Id, includes.Join(","));
            var request = CreateRequest(HttpMethods.GET, url, token);
            using (var httpWebResponse = (HttpWebResponse)request.GetResponseSafeException())
            {
                return xmlRestEntitySerializer.Deserialize(httpWebResponse.GetResponseStream(), r => new Rest.SyncPoint(r));
            }
        }

        public Rest.SyncPoint PutSyncPoint(string token, int regionalOrchestrationLayerId, long id, Rest.SyncPoint syncPoint)
        {
            // The sync point is addressed by the id parameter, separately from whatever id the
            // serialized entity carries.
            var url = string.Format(GetDordalorUrl(regionalOrchestrationLayerId).SyncPoint, id);
            var request = CreateRequest(HttpMethods.PUT, url, token);

            using (var requestStream = request.GetRequestStream())
            {
                xmlRestEntitySerializer.Serialize(requestStream, syncPoint, Constants.UTF8);
            }

            using (var httpWebResponse = (HttpWebResponse)request.GetResponseSafeException())
            {
                return xmlRestEntitySerializer.Deserialize(httpWebResponse.GetResponseStream(), r => new Rest.SyncPoint(r));
            }
        }

        public Rest.SyncPoint[] PostSyncPoints(string token, int regionalOrchestrationLayerId, Rest.SyncPoint[] syncPoints)
        {
            var request = CreateRequest(HttpMethods.POST, GetDordalorUrl(regionalOrchestrationLayerId).SyncPoints, token);
            using (var requestStream = request.GetRequestStream())
            {
                xmlRestEntitySerializer.Serialize(requestStream, syncPoints, Constants.UTF8);
            }

            using (var httpWebResponse = (HttpWebResponse)request.GetResponseSafeException())
            {
                // The reply is read as an array of sync points and returned as the server sent it.
                return xmlRestEntitySerializer.Deserialize(httpWebResponse.GetResponseStream(), Rest.SyncPoint.ReadSyncPoints);
            }
        }

        public void DeleteSyncPoint(string token, SyncPointId syncPointId)
        {
            var url = string.Format(GetDordalorUrl(syncPointId.RegionalOrchestrationLayerId).SyncPoint, syncPointId.Id);
            var request = CreateRequest(HttpMethods.DELETE, url, token);
            // Only a 403 whose status description, trimmed of surrounding whitespace, equals
            // ARCHIVE_DRIVE_ONLY becomes CanNotDeleteSyncPointException with reason
            // SharedViaGroup. Any other error is left to GetResponseSafeException's own handling.
            request.GetResponseSafeException(errorResponse =>
                                             {
                                                 if (errorResponse.StatusCode == HttpStatusCode.Forbidden &&
                                                     errorResponse.StatusDescription.Trim() == Constants.ARCHIVE_DRIVE_ONLY)
                                                 {
                                                     throw new CanNotDeleteSyncPointException(syncPointId,
                                                         CanNotDeleteSyncPointException.CanNotDeleteReason.SharedViaGroup);
                                                 }
                                             }
            ).Close();
        }

        #endregion

        #region File Requests

        public File[] GetFiles(string token, SyncPointId syncPointId, IEnumerable<long> fileIds, bool includeHash = false, bool includeLock = true)
        {
            // By default hash is off and lock is on. With both off, the includes slot of the URL
            // is an empty string.
            var includes = new List<string>();
            if (includeHash)
            {
                includes.Add(File.HASH_INCLUDE_KEY);
            }

            if (includeLock)
            {
                includes.Add(File.LOCK_INCLUDE_KEY);
            }

            // File ids are comma-joined in enumeration order; ids 5 and 9 give "5,9".
            var url = string.Format(GetDordalorUrl(syncPointId.RegionalOrchestrationLayerId).Files_Get, syncPointId.Id, fileIds.Select(id => id.ToString()).Join(","), includes.Join(","));
            var request = CreateRequest(HttpMethods.GET, url, token);

            using (var httpWebResponse = (HttpWebResponse)request.GetResponseSafeException())
            {
                return xmlRestEntitySerializer.Deserialize(httpWebResponse.GetResponseStream(), File.ReadFiles);
            }
        }

        public GlobalFile[] PostGlobalFiles(string token, int regionalOrchestrationLayerId, GlobalFile[] globalFiles)
        {
            // Global files are posted per layer rather than per sync point, so only the layer id
            // picks the URL.
            var request = CreateRequest(HttpMethods.POST, GetDordalorUrl(regionalOrchestrationLayerId).GlobalFiles, token);
            using (var requestStream = request.GetRequestStream())
            {
                xmlRestEntitySerializer.Serialize(requestStream, globalFiles, Constants.UTF8);
            }

            using (var httpWebResponse = (HttpWebResponse)request.GetResponseSafeException())
            {
                return xmlRestEntitySerializer.Deserialize(httpWebResponse.GetResponseStream(), GlobalFile.ReadGlobalFiles);
            }
        }

        public File[] PostFiles(string token, SyncPointId syncPointId, File[] files)
        {
            var url = string.Format(GetDordalorUrl(syncPointId.RegionalOrchestrationLayerId).Files, syncPointId.Id);
            var request = CreateRequest(HttpMethods.POST, url, token);
            using (var requestStream = request.GetRequestStream())
            {
                xmlRestEntitySerializer.Serialize(requestStream, files, Constants.UTF8);
            }

            // Errors are mapped in order: 402 becomes OverQuotaException, 409 becomes
            // HashMissingException, and any other status goes to TranslateSubmitError, which maps
            // only 404. A status matched by none of these stays with GetResponseSafeException's
            // own handling.
            using (var httpWebResponse = (HttpWebResponse)request.GetResponseSafeException(wr =>
                                                                                           {
                                                                                               switch (wr.StatusCode)
                                                                                               {
                                                                                                   case HttpStatusCode.PaymentRequired:
                                                                                                       throw new OverQuotaException();
                                                                                                   case HttpStatusCode.Conflict:
                                                                                                       // The conflict is reported with the hash of the
                                                                                                       // first file in the posted array, tagged with this
                                                                                                       // sync point.
                                                                                                       throw new HashMissingException(files.First().Hash, syncPointId);
                                                                                               }

                                                                                               TranslateSubmitError(wr, syncPointId);
                                                                                           }
                   ))
            {
                return xmlRestEntitySerializer.Deserialize(httpWebResponse.GetResponseStream(), File.ReadFiles);
            }
        }

        public File PutFile(string token, SyncPointId syncPointId, File file)
        {
            // The file is addressed by its own FileId inside the sync point's file path.
            var url = string.Format(GetDordalorUrl(syncPointId.RegionalOrchestrationLayerId).File, syncPointId.Id, file.FileId);
            var request = CreateRequest(HttpMethods.PUT, url, token);

            using (var requestStream = request.GetRequestStream())
            {
                xmlRestEntitySerializer.Serialize(requestStream, file, Constants.UTF8);
            }

            using (var httpWebResponse = (HttpWebResponse)request.GetResponseSafeException())
            {
                return xmlRestEntitySerializer.Deserialize(httpWebResponse.GetResponseStream(), r => new File(r));
            }
        }

        public File GetFileScanResult(string token, SyncPointId syncPointId, long fileId)
        {
            var url = string.Format(GetDordalorUrl(syncPointId.RegionalOrchestrationLayerId).FileScanResult,
                                    syncPointId.Id,
                                    fileId);
            var request = CreateRequest(HttpMethods.GET, url, token);
            using (var httpWebResponse = (HttpWebResponse)request.GetResponseSafeException())
            {
                // The scan-result endpoint answers with a file list, and only its first entry is
                // returned. An empty list makes the index throw.
                return xmlRestEntitySerializer.Deserialize(httpWebResponse.GetResponseStream(), File.ReadFiles)[0];
            }
        }

        public void DeleteFiles(string token, SyncPointId syncPointId, File[] files)
        {
            var url = string.Format(GetDordalorUrl(syncPointId.RegionalOrchestrationLayerId).Files, syncPointId.Id);
            // Files are removed by a DELETE that carries the file list as its XML body. A 404 is
            // mapped to SyncPointMissingException through TranslateSubmitError.
            var request = CreateRequest(HttpMethods.DELETE, url, token);
            using (var requestStream = request.GetRequestStream())
            {
                xmlRestEntitySerializer.Serialize(requestStream, files, Constants.UTF8);
            }

            request.GetResponseSafeException(wr => TranslateSubmitError(wr, syncPointId)).Close();
        }

        #endregion

        #region Folder Requests

        public Folder[] PostFolders(string token, SyncPointId syncPointId, Folder[] folders)
        {
            // A 404 from any of the folder submit calls, this one included, is reported as
            // SyncPointMissingException for this sync point.
            var url = string.Format(GetDordalorUrl(syncPointId.RegionalOrchestrationLayerId).Folders, syncPointId.Id);
            var request = CreateRequest(HttpMethods.POST, url, token);
            using (var requestStream = request.GetRequestStream())
            {
                xmlRestEntitySerializer.Serialize(requestStream, folders, Constants.UTF8);
            }

            using (var httpWebResponse = (HttpWebResponse)request.GetResponseSafeException(wr => TranslateSubmitError(wr, syncPointId)))
            {
                return xmlRestEntitySerializer.Deserialize(httpWebResponse.GetResponseStream(), Folder.ReadFolders);
            }
        }

        public Folder PutFolder(string token, SyncPointId syncPointId, long cloudFolderId, bool restoreParticipants, bool restoreContents)
        {
            // Each flag becomes one of two fixed URL tokens. For example, restoreParticipants true
            // and restoreContents false fill the last two slots with USE_PARENT_PARTICIPANTS_TRUE
            // and RESTORE_FILES_FALSE.
            var url = string.Format(GetDordalorUrl(syncPointId.RegionalOrchestrationLayerId).Folder_Put,
                                    syncPointId.Id,
                                    cloudFolderId,
                                    restoreParticipants ? Rest.RegionalOrchestrationLayer.USE_PARENT_PARTICIPANTS_TRUE : Rest.RegionalOrchestrationLayer.USE_PARENT_PARTICIPANTS_FALSE,
                                    restoreContents ? Rest.RegionalOrchestrationLayer.RESTORE_FILES_TRUE : Rest.RegionalOrchestrationLayer.RESTORE_FILES_FALSE);
            var request = CreateRequest(HttpMethods.PUT, url, token);

            using (var requestStream = request.GetRequestStream())
            {
                // The body is a new Folder with only Status set to Added. The folder's identity
                // and the restore options travel in the URL.
                xmlRestEntitySerializer.Serialize(requestStream, new Folder { Status = FolderStatus.Added }, Constants.UTF8);
            }

            using (var httpWebResponse = (HttpWebResponse)request.GetResponseSafeException(wr => TranslateSubmitError(wr, syncPointId)))
            {
                // FirstOrDefault returns null when the reply lists no folders, instead of
                // throwing.
                return xmlRestEntitySerializer.Deserialize(httpWebResponse.GetResponseStream(), reader => Folder.ReadFolders(reader).FirstOrDefault());
            }
        }

        public Folder[] PostFolder_Folders(string token, SyncPointId syncPointId, long parentFolderId, Folder[] folders)
        {
            // Child folders are created under parentFolderId, which is formatted into the URL
            // after the sync point id.
            var url = string.Format(GetDordalorUrl(syncPointId.RegionalOrchestrationLayerId).Folder_Folders_Post, syncPointId.Id, parentFolderId);
            var request = CreateRequest(HttpMethods.POST, url, token);
            using (var requestStream = request.GetRequestStream())
            {
                xmlRestEntitySerializer.Serialize(requestStream, folders, Constants.UTF8);
            }

            using (var httpWebResponse = (HttpWebResponse)request.GetResponseSafeException(wr => TranslateSubmitError(wr, syncPointId)))
            {
                return xmlRestEntitySerializer.Deserialize(httpWebResponse.GetResponseStream(), Folder.ReadFolders);
            }
        }

        public void DeleteFolders(string token, SyncPointId syncPointId, Folder[] folders)
        {
            var url = string.Format(GetDordalorUrl(syncPointId.RegionalOrchestrationLayerId).Folders, syncPointId.Id);
            var request = CreateRequest(HttpMethods.POST, url, token);
            using (var requestStream = request.GetRequestStream())
            {
                xmlRestEntitySerializer.Serialize(requestStream, folders, Constants.UTF8);
            }

            // The reply body is not read; after the 404 mapping the response is closed at once to
            // release the connection.
            request.GetResponseSafeException(wr => TranslateSubmitError(wr, syncPointId)).Close();
        }

        /// <summary>
        /// Shared error filter for submit calls. Only 404 is converted, into
        /// SyncPointMissingException for the given sync point. For any other status the method
        /// returns normally, so the caller's remaining handling applies.
        /// </summary>
        public void TranslateSubmitError(WebErrorException webErrorException, SyncPointId syncPointId)
        {
            if (webErrorException.StatusCode == HttpStatusCode.NotFound)
            {
                throw new SyncPointMissingException(syncPointId);
            }
        }

        #endregion

        #region NewsFeed Requests

        /// <summary>
        /// Builds the first news-feed URL without sending anything. lastKnownEventId fills the
        /// third slot. The hash include is added only on request; otherwise the includes slot is
        /// empty.
        /// </summary>
        public string GetNewsFeed_Start(SyncPointId syncPointId, long lastKnownEventId, bool hash = false)
        {
            var includes = new List<string>();
            if (hash)
            {
                includes.Add(File.HASH_INCLUDE_KEY);
            }

            return string.Format(GetDordalorUrl(syncPointId.RegionalOrchestrationLayerId).NewsFeed, syncPointId.Id, includes.Join(","), lastKnownEventId);
        }

        /// <summary>
        /// Shared page fetcher for the Start/Continue pairs. It sends a GET to requestUrl and then
        /// overwrites requestUrl with the server's continuation link, so a caller can keep calling
        /// while the value is non-null. The optional hook adds headers before the request is sent,
        /// and the optional filter maps error responses.
        /// </summary>
        private T ContinueRequest<T>(string token, ref string requestUrl, int regionalOrchestrationLayerId, Func<XmlReader, T> deserializer, Action<WebErrorException> errorFilter = null, Action<HttpWebRequest> addExtraHeadersAction = null) where T : class
        {
            var request = CreateRequest(HttpMethods.GET, requestUrl, token);
            if (addExtraHeadersAction != null)
            {
                addExtraHeadersAction(request);
            }

            using (var webResponse = (HttpWebResponse)request.GetResponseSafeException(errorFilter))
            {
                // A missing header marks the last page: requestUrl becomes null.
                requestUrl = webResponse.Headers[Constants.X_DORDALOR_CONTINUATION_URL];
                if (requestUrl != null)
                {
                    // The continuation value is appended to the service base after any trailing
                    // slashes are trimmed. For example, base "h/api/" and header "/next?c=2" give
                    // "h/api/next?c=2". The base comes from the layer id passed in, not from the
                    // previous URL.
                    requestUrl = GetDordalorUrl(regionalOrchestrationLayerId).ServiceBase.TrimEnd('/') + requestUrl;
                }

                // The response stream is disposed after deserializing, inside the response's own
                // using block.
                using (var responseStream = webResponse.GetResponseStream())
                {
                    return xmlRestEntitySerializer.Deserialize(responseStream, deserializer);
                }
            }
        }

        /// <summary>
        /// Fetches one page of events and advances requestUrl as ContinueRequest does. requestUrl
        /// comes from GetNewsFeed_Start or from the previous call.
        /// </summary>
        public Event[] GetNewsFeed_Continue(string token, int regionalOrchestrationLayerId, ref string requestUrl)
        {
            return ContinueRequest(token, ref requestUrl, regionalOrchestrationLayerId, Event.ReadEvents, errorResponse =>
                                                                                                          {
                                                                                                              // A 416 Requested Range Not Satisfiable is raised as
                                                                                                              // EventIdOutdatedException. Other errors keep
                                                                                                              // GetResponseSafeException's own handling.
                                                                                                              if (HttpStatusCode.RequestedRangeNotSatisfiable == errorResponse.StatusCode)
                                                                                                              {
                                                                                                                  throw new EventIdOutdatedException();
                                                                                                              }
                                                                                                          }, request =>
                                                                                                                  {
                                                                                                                      // The affinity header carries the numeric byte value
                                                                                                                      // of EventAffinity.Data. It is formatted with the
                                                                                                                      // invariant culture so the digits do not depend on
                                                                                                                      // the machine's locale.
                                                                                                                      request.Headers[Constants.X_DORDALOR_AFFINITY] = ((byte)EventAffinity.Data).ToString(CultureInfo.InvariantCulture);

                                                                                                                  });
        }

        #endregion

        #region Get Folder

        /// <summary>
        /// The base URL comes from the separate regionalOrchestrationLayerId argument; the sync
        /// point contributes only its Id to the path.
        /// </summary>
        public Folder GetFolder(string token, int regionalOrchestrationLayerId, SyncPointId syncPointId, long folderId, bool active = true, bool scanResult = false)
        {
            // Active is included by default and scan results only on request. With neither, the
            // includes slot is empty.
            var includes = new List<string>();
            if (active)
            {
                includes.Add(Rest.SyncPoint.ACTIVE_INCLUDE_KEY);
            }

            if (scanResult)
            {
                includes.Add(File.SCANRESULT_INCLUDE_KEY);
            }

            var url = string.Format(GetDordalorUrl(regionalOrchestrationLayerId).Folder, syncPointId.Id, folderId, includes.Join(","));
            var request = CreateRequest(HttpMethods.GET, url, token);
            using (var httpWebResponse = (HttpWebResponse)request.GetResponseSafeException())
            {
                return xmlRestEntitySerializer.Deserialize(httpWebResponse.GetResponseStream(), r => new Folder(r));
            }
        }

        /// <summary>
        /// Formats the first URL of a paged file listing without sending it; the result is meant
        /// for GetFolder_Files_Continue. Include keys are appended in the order active, deleted,
        /// hash, scan result, lock, so the defaults give active and lock.
        /// </summary>
        public string GetFolder_Files_Start(SyncPointId syncPointId, long folderId, int? limit = null, bool active = true, bool deleted = false, bool hash = false, bool scanResult = false, bool fileLock = true)
        {
            var includes = new List<string>();
            if (active)
            {
                includes.Add(Rest.SyncPoint.ACTIVE_INCLUDE_KEY);
            }

            if (deleted)
            {
                includes.Add(Constants.DELETED);
            }

            if (hash)
            {
                includes.Add(File.HASH_INCLUDE_KEY);
            }

            if (scanResult)
            {
                includes.Add(File.SCANRESULT_INCLUDE_KEY);
            }

            if (fileLock)
            {
                includes.Add(File.LOCK_INCLUDE_KEY);
            }

            // Without a limit the slot is an empty string and the URL has no limit part. With
            // limit 100, the LIMIT_QUERY_PARAM template is formatted with 100 and inserted.
            var limitAsString = string.Empty;
            if (limit.HasValue)
            {
                limitAsString = string.Format(Constants.LIMIT_QUERY_PARAM, limit);
            }

            var url = string.Format(GetDordalorUrl(syncPointId.RegionalOrchestrationLayerId).Folder_Files_Get, syncPointId.Id, folderId, limitAsString, includes.Join(","));
            return url;
        }

        /// <summary>
        /// Fetches one page of files and advances url to the next page, or sets it to null after
        /// the last page.
        /// </summary>
        public File[] GetFolder_Files_Continue(string token, int regionalOrchestrationLayerId, ref string url)
        {
            return ContinueRequest(token, ref url, regionalOrchestrationLayerId, File.ReadFiles);
        }

        /// <summary>
        /// Folder-listing counterpart of GetFolder_Files_Start, with only the active and deleted
        /// includes. The limit slot follows the same empty-string rule.
        /// </summary>
        public string GetFolder_Folders_Start(SyncPointId syncPointId, long folderId, int? limit = null, bool active = true, bool deleted = false)
        {
            var includes = new List<string>();
            if (active)
            {
                includes.Add(Rest.SyncPoint.ACTIVE_INCLUDE_KEY);
            }

            if (deleted)
            {
                includes.Add(Constants.DELETED);
            }

            var limitAsString = string.Empty;
            if (limit.HasValue)
            {
                limitAsString = string.Format(Constants.LIMIT_QUERY_PARAM, limit);
            }

            var url = string.Format(GetDordalorUrl(syncPointId.RegionalOrchestrationLayerId).Folder_Folders_Get, syncPointId.Id, folderId, limitAsString, includes.Join(","));
            return url;
        }

        /// <summary>
        /// Fetches one page of child folders through ContinueRequest with no extra headers or error
        /// filter.
        /// </summary>
        public Folder[] GetFolder_Folders_Continue(string token, int regionalOrchestrationLayerId, ref string url)
        {
            return ContinueRequest(token, ref url, regionalOrchestrationLayerId, Folder.ReadFolders);
        }

        #endregion

        #region Link Requests

        public Link[] PostLinks(string token, int regionalOrchestrationLayerId, Link[] links, bool sendEmail = false)
        {
            // sendEmail selects the LinksWithSendMail URL instead of Links.
            var url = GetDordalorUrl(regionalOrchestrationLayerId).Links;
            if (sendEmail)
            {
                url = GetDordalorUrl(regionalOrchestrationLayerId).LinksWithSendMail;
            }

            var request = CreateRequest(HttpMethods.POST, url, token);
            using (var requestStream = request.GetRequestStream())
            {
                xmlRestEntitySerializer.Serialize(requestStream, links, Constants.UTF8);
            }

            using (var httpWebResponse = (HttpWebResponse)request.GetResponseSafeException(webError =>
                                                                                           {
                                                                                               // Status codes in either Session refresh set return
                                                                                               // from the filter without parsing. They stay with
                                                                                               // GetResponseSafeException's own handling.
                                                                                               if (Session.REFRESH_SESSION_TOKEN_STATUS_CODES.Contains(webError.StatusCode)) { return; }
                                                                                               if (Session.REFRESH_SYNCPOINT_AND_POLICY_STATUS_CODES.Contains(webError.StatusCode)) { return; }
                                                                                               // For other errors, the response text is re-encoded
                                                                                               // as UTF-8 and parsed as an HttpError XML document
                                                                                               // to read its reason code.
                                                                                               using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(webError.Response)))
                                                                                               {
                                                                                                   try
                                                                                                   {
                                                                                                       var error = xmlRestEntitySerializer.Deserialize(stream, r => new HttpError(r));
                                                                                                       switch (error.ErrorReasonCode)
                                                                                                       {
                                                                                                           // IRM sharing to a foreign user is raised as
                                                                                                           // SharedLinkIrmFailedException with the matching
                                                                                                           // resource message.
                                                                                                           case ErrorReasonCode.IrmSharingToForeignUserForbiden:
                                                                                                               throw new SharedLinkIrmFailedException(Messages.ShareLink_IrmSharingToForeignUserForbiden);
                                                                                                           case ErrorReasonCode.FileLinkCreationProhibitedbyDlpPolicy:
                                                                                                           case ErrorReasonCode.FileLinkCreationProhibitedbyAvsPolicy:
                                                                                                               log.Warn(error.ErrorReasonDescription);
                                                                                                               // The DLP and AVS codes share one path. The reason
                                                                                                               // code picks both the message template and the
                                                                                                               // PolicyProtectionType.
                                                                                                               var messagetemplate = error.ErrorReasonCode == ErrorReasonCode.FileLinkCreationProhibitedbyDlpPolicy
                                                                                                                   ? Messages.SharableLink_NotAllowedDlpPolicy_Exception
                                                                                                                   : Messages.SharableLink_NotAllowedAvsPolicy_Exception;

                                                                                                               var protectionType = error.ErrorReasonCode == ErrorReasonCode.FileLinkCreationProhibitedbyDlpPolicy
                                                                                                                   ? PolicyProtectionType.DLP
                                                                                                                   : PolicyProtectionType.AVS;

                                                                                                               // The message lists the file names of all links
                                                                                                               // joined with DELIMITER. For example, virtual paths
                                                                                                               // "a/x.docx" and "b/y.pdf" insert "x.docx",
                                                                                                               // DELIMITER, "y.pdf" into the template's first
                                                                                                               // placeholder.
                                                                                                               var message = string.Format(messagetemplate, string.Join(Constants.DELIMITER, links.Select(l => Path.GetFileName(l.VirtualPath))));
                                                                                                               throw new PolicyProtectedShareException(protectionType, message);
                                                                                                           // The combined DLP and AVS code uses its own
                                                                                                           // template and the AVSAndDLP protection type, with
                                                                                                           // the same list of file names.
                                                                                                           case ErrorReasonCode.FileLinkCreationProhibitedbyAvsAndDlpPolicy:
                                                                                                               log.Warn(error.ErrorReasonDescription);
                                                                                                               var dlpAndAvsMessage = Messages.SharableLink_NotAllowedDlpAndAvsPolicy_Exception;
                                                                                                               var protection = PolicyProtectionType.AVSAndDLP;
                                                                                                               var compoundMessage = string.Format(dlpAndAvsMessage, string.Join(Constants.DELIMITER, links.Select(l => Path.GetFileName(l.VirtualPath))));
                                                                                                               throw new PolicyProtectedShareException(protection, compoundMessage);
                                                                                                           default:
                                                                                                               // Unrecognised reason codes are only logged. The
                                                                                                               // filter then returns and GetResponseSafeException's
                                                                                                               // own handling takes over.
                                                                                                               log.WarnFormat("Unhandled HttpError response. ErrorReasonCode - '{0}', ErrorReasonDescription - '{1}'", error.ErrorReasonCode, error.ErrorReasonDescription);
                                                                                                               break;
                                                                                                       }
                                                                                                   }
                                                                                                   catch (Exception ex) when (!(ex is SharedLinkIrmFailedException) && !(ex is PolicyProtectedShareException))
                                                                                                   {
                                                                                                       // Parse failures and any other exception from the
                                                                                                       // try block end here and are only logged. The
                                                                                                       // when-clause lets SharedLinkIrmFailedException and
                                                                                                       // PolicyProtectedShareException pass out to the
                                                                                                       // caller.
                                                                                                       log.Error("Error parsing http response", ex);
                                                                                                   }
                                                                                               }
                                                                                           }
                   ))
            {
                return xmlRestEntitySerializer.Deserialize(httpWebResponse.GetResponseStream(), Link.ReadLinks);
            }
        }

        #endregion

        #region Client Diagnostic Log Requests

        public void PostError(int regionalOrchestrationLayerId, ClientUnhandledError error)
        {
            // Error reports are sent without a session token header. The single error goes out as
            // a one-element array for the collection endpoint.
            var req = CreateRequest(HttpMethods.POST, GetDordalorUrl(regionalOrchestrationLayerId).Errors);
            var errors = new[] { error };
            using (var reqStream = req.GetRequestStream())
            {
                xmlRestEntitySerializer.Serialize(reqStream, errors, Constants.UTF8);
            }

            req.GetResponseSafeException().Close();
        }

        #endregion

        #region Policy Requests

        public Rest.Policy GetPolicy(string token, int regionalOrchestrationLayerId)
        {
            // Reads the layer's policy as a single entity for the given session token.
            var request = CreateRequest(HttpMethods.GET, GetDordalorUrl(regionalOrchestrationLayerId).Policy, token);
            using (var httpWebResponse = (HttpWebResponse)request.GetResponseSafeException())
            {
                return xmlRestEntitySerializer.Deserialize(httpWebResponse.GetResponseStream(), r => new Rest.Policy(r));
            }
        }

        #endregion

        #region Remote Wipe Requests

        public RemoteWipeEndpointConfirmation GetRemoteWipeEndpointConfirmation(int regionalOrchestrationLayerId, Guid dataSourceGuid)
        {
            // The data-source Guid goes into the URL, and the request is built without a session
            // token.
            var url = string.Format(GetDordalorUrl(regionalOrchestrationLayerId).RemoteWipeEndpointGet, dataSourceGuid);
            var request = CreateRequest(HttpMethods.GET, url);
            using (var httpWebResponse = (HttpWebResponse)request.GetResponseSafeException())
            {
                return xmlRestEntitySerializer.Deserialize(httpWebResponse.GetResponseStream(), r => new RemoteWipeEndpointConfirmation(r));
            }
        }

        public void PostRemoteWipeEndpointConfirmation(int regionalOrchestrationLayerId, RemoteWipeEndpointConfirmation confirmation)
        {
            // Posts the confirmation without a session token; the response is closed unread.
            var req = CreateRequest(HttpMethods.POST, GetDordalorUrl(regionalOrchestrationLayerId).RemoteWipeEndpointPost);
            using (var reqStream = req.GetRequestStream())
            {
                xmlRestEntitySerializer.Serialize(reqStream, confirmation, Constants.UTF8);
            }

            req.GetResponseSafeException().Close();
        }

        #endregion

        #region Get Users, Groups

        public User[] GetCompanyUsers(Guid companyId, string token, int regionalOrchestrationLayerId)
        {
            // Lists the users of the given company, read as an array.
            var url = string.Format(GetDordalorUrl(regionalOrchestrationLayerId).CompanyUsers, companyId);
            var request = CreateRequest(HttpMethods.GET, url, token);
            using (var httpWebResponse = (HttpWebResponse)request.GetResponseSafeException())
            {
                return xmlRestEntitySerializer.Deserialize(httpWebResponse.GetResponseStream(), User.ReadUsers);
            }
        }

        public Rest.Group[] GetCompanyGroups(Guid companyId, string token, int regionalOrchestrationLayerId)
        {
            var url = string.Format(GetDordalorUrl(regionalOrchestrationLayerId).CompanyGroups, companyId);
            var request = CreateRequest(HttpMethods.GET, url, token);
            using (var httpWebResponse = (HttpWebResponse)request.GetResponseSafeException())
            {
                return xmlRestEntitySerializer.Deserialize(httpWebResponse.GetResponseStream(), Rest.Group.ReadGroups);
            }
        }

        public UserSuggestResult[] GetCompanyUserSuggestions(Guid companyId, string keyword, int pageSize, string token, int regionalOrchestrationLayerId)
        {
            // The keyword is URL-encoded before formatting; for example "a b&c" becomes "a+b%26c".
            // The company id and page size are inserted as they are.
            var url = string.Format(GetDordalorUrl(regionalOrchestrationLayerId).CompanyUserSuggestions, WebUtility.UrlEncode(keyword), companyId, pageSize);
            var request = CreateRequest(HttpMethods.GET, url, token);
            using (var httpWebResponse = (HttpWebResponse)request.GetResponseSafeException())
            {
                return xmlRestEntitySerializer.Deserialize(httpWebResponse.GetResponseStream(), UserSuggestResult.ReadUserSuggestResults);
            }
        }

        public GroupSearchResult GetCompanyGroupSearchResult(Guid companyId, string keyword, int pageSize, string token, int regionalOrchestrationLayerId)
        {
            // The keyword is sent in the POST body as a single group-name "contains" filter, so it
            // needs no URL encoding. The company id and page size go in the URL.
            var groupSearchFilter = new GroupSearchFilter
            {
                ID = GroupSearchFilterType.GroupName,
                Option = (int)SearchFilterOptions.FilterOption.Contains,
                Value = keyword
            };
            var entity = new[] { groupSearchFilter };
            var url = string.Format(GetDordalorUrl(regionalOrchestrationLayerId).CompanyGroupSearch, companyId, pageSize);

            var request = CreateRequest(HttpMethods.POST, url, token);

            using (var requestStream = request.GetRequestStream())
            {
                xmlRestEntitySerializer.Serialize(requestStream, entity, Constants.UTF8);
            }

            using (var httpWebResponse = (HttpWebResponse)request.GetResponseSafeException())
            {
                return xmlRestEntitySerializer.Deserialize(httpWebResponse.GetResponseStream(), r => new GroupSearchResult(r));
            }
        }

        #endregion

        #region Quota Requests

        public Rest.Quota[] GetQuotas(string token, int regionalOrchestrationLayerId)
        {
            var request = CreateRequest(HttpMethods.GET, GetDordalorUrl(regionalOrchestrationLayerId).Quotas, token);
            using (var httpWebResponse = (HttpWebResponse)request.GetResponseSafeException())
            {
                return xmlRestEntitySerializer.Deserialize(httpWebResponse.GetResponseStream(), Rest.Quota.ReadQuotas);
            }
        }

        #endregion

        #region FileVersion Requests

        public FileVersion[] GetFileVersions(string token, SyncPointId syncPointId, IEnumerable<long> fileVersionIds)
        {
            // Version ids are comma-joined in enumeration order; 7 and 8 give "7,8".
            var url = string.Format(GetDordalorUrl(syncPointId.RegionalOrchestrationLayerId).FileVersions, syncPointId.Id, fileVersionIds.Select(id => id.ToString()).ToArray().Join(","));
            var request = CreateRequest(HttpMethods.GET, url, token);

            using (var httpWebResponse = (HttpWebResponse)request.GetResponseSafeException())
            {
                return xmlRestEntitySerializer.Deserialize(httpWebResponse.GetResponseStream(), FileVersion.ReadFileVersions);
            }
        }

        #endregion

        public byte[] GetAvatar(string avatarUrl)
        {
            // Empty and whitespace-only URLs are rejected with ArgumentNullException, as well as
            // null.
            if (string.IsNullOrWhiteSpace(avatarUrl))
            {
                throw new ArgumentNullException(nameof(avatarUrl));
            }

            // Built directly with WebRequest.Create rather than the CreateRequest family. It
            // therefore carries no session header and none of the base factory's settings; only
            // proxy handling, GET and the application's user agent are set.
            var request = (HttpWebRequest)WebRequest.Create(avatarUrl);
            request.DoPlatformSpecificProxyStuff();
            request.Method = HttpMethods.GET;
            request.UserAgent = serviceLocator.Application.UserAgent;
            using (var httpWebResponse = (HttpWebResponse)request.GetResponseSafeException())
            using (var ms = new MemoryStream())
            {
                var responseStream = httpWebResponse.GetResponseStream();
                // A null response stream yields null rather than an empty array.
                if (responseStream == null)
                {
                    return null;
                }

                // The whole image is buffered in memory and returned as a byte array once both
                // streams are disposed.
                responseStream.CopyTo(ms);
                return ms.ToArray();
            }
        }

        public void DisconnectWebSocketOnServer(string restEndpointUrl, Guid deviceId, bool keepSubscriptions, string token)
        {
            // The REST endpoint comes from the caller rather than the layer map, so an unknown
            // layer id cannot fail here. The device id is formatted with GUIDDBFORMAT, and
            // keepSubscriptions picks KEEP or REMOVE.
            var fullUrl = restEndpointUrl + string.Format(Constants.WEBSOCKETCLOSE_PATTERN, deviceId.ToString(Constants.GUIDDBFORMAT), keepSubscriptions ? Constants.KEEP : Constants.REMOVE);
            using (var httpWebResponse = (HttpWebResponse)CreateRequest(HttpMethods.DELETE, fullUrl, token).GetResponseSafeException())
            {
                // The response is used only for a debug log of its status code.
                log.DebugFormat("Response status received after disconnecting the websocket = '{0}'", httpWebResponse.StatusCode);
            }
        }

        public EventServer GetEventServerInfo(Guid eventServerId, string sessionToken, int regionalOrchestrationLayerId)
        {
            // The event server id is formatted with GUIDDBFORMAT, the same format
            // DisconnectWebSocketOnServer uses for the device id.
            var url = string.Format(GetDordalorUrl(regionalOrchestrationLayerId).EventServer, eventServerId.ToString(Constants.GUIDDBFORMAT));
            var request = CreateRequest(HttpMethods.GET, url, sessionToken);
            using (var httpWebResponse = (HttpWebResponse)request.GetResponseSafeException())
            {
                return xmlRestEntitySerializer.Deserialize(httpWebResponse.GetResponseStream(), r => new EventServer(r));
            }
        }

        public PII GetPIIUsers(IEnumerable<Guid> userIds, string token, int regionalOrchestrationLayerId)
        {
            // Null input throws ArgumentNullException and an empty list throws
            // InvalidOperationException, both before any request is made. The ids are copied into
            // a list once, so the input sequence is enumerated only once.
            if (userIds == null)
            {
                throw new ArgumentNullException(nameof(userIds));
            }

            var idStrings = userIds.Select(x => x.ToString()).ToList();
            if (idStrings.Count == 0)
            {
                throw new InvalidOperationException("userIds count is 0");
            }

            var url = GetDordalorUrl(regionalOrchestrationLayerId).PIIUsers;
            // Uses the bearer helper, which builds the same X_SESSIONTOKEN header as CreateRequest
            // with a token.
            var request = CreateRequestWithBearerAuth(HttpMethods.POST, url, token);
            // The body is written with XmlObjectWriter as a string array without an XML
            // declaration, bypassing the shared serializer. The writer is disposed before the
            // stream, so its output is flushed into the request.
            using (var requestStream = request.GetRequestStream())
            using (var xw = XmlWriter.Create(requestStream, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                XmlObjectWriter.WriteStringArray(xw, idStrings);
            }

            using (var httpWebResponse = (HttpWebResponse)request.GetResponseSafeException())
            {
                return xmlRestEntitySerializer.Deserialize(httpWebResponse.GetResponseStream(), r => new PII(r));
            }
        }

        public SharingRights GetSharingRights(string token, int regionalOrchestrationLayerId, string owner, string inviter, string recipientEmail, SyncPointId? syncPointId = null)
        {
            // Owner, inviter and recipient email are URL-encoded. A null syncPointId leaves its
            // slot empty, because string.Format renders null arguments as empty strings.
            var url = string.Format(GetDordalorUrl(regionalOrchestrationLayerId).SharingRights_Email,
                                    WebUtility.UrlEncode(owner),
                                    WebUtility.UrlEncode(inviter),
                                    syncPointId?.Id,
                                    WebUtility.UrlEncode(recipientEmail));

            var request = CreateRequest(HttpMethods.GET, url, token);
            using (var httpWebResponse = (HttpWebResponse)request.GetResponseSafeException())
            {
                return xmlRestEntitySerializer.Deserialize(httpWebResponse.GetResponseStream(), r => new SharingRights(r));
            }
        }

        public SharingRights GetSharingRights(string token, int regionalOrchestrationLayerId, string owner, string inviter, Guid recipientGroupId, SyncPointId? syncPointId = null)
        {
            // Group variant: the group Guid needs no encoding, and the other slots are filled as
            // in the email overload.
            var url = string.Format(GetDordalorUrl(regionalOrchestrationLayerId).SharingRights_Group,
                                    WebUtility.UrlEncode(owner),
                                    WebUtility.UrlEncode(inviter),
                                    syncPointId?.Id,
                                    recipientGroupId);

            var request = CreateRequest(HttpMethods.GET, url, token);
            using (var httpWebResponse = (HttpWebResponse)request.GetResponseSafeException())
            {
                return xmlRestEntitySerializer.Deserialize(httpWebResponse.GetResponseStream(), r => new SharingRights(r));
            }
        }

        public async Task<Stream> GetThumbnailAsync(SyncPointId syncPointId, long fileVersionId, StorageEndpoint storageEndpoint)
        {
            // Both the thumbnail URL and the access token come from the storage endpoint, not from
            // the layer map.
            var url = storageEndpoint.GetThumbnailUrl(syncPointId, fileVersionId);
            var secureSessionToken = storageEndpoint.GetAccessTokenWithStorageEndpointScopeOrThrow();
            // Awaits GetResponseAsync directly instead of GetResponseSafeException, so an error
            // status surfaces as the framework's WebException.
            using (var response = await CreateRequestWithSecureSessionToken(HttpMethods.GET, url, secureSessionToken).GetResponseAsync())
            {
                var ms = new MemoryStream();
                // The body is copied into a new MemoryStream that outlives the disposed response;
                // the caller owns that stream and must dispose it.
                await response.GetResponseStream().CopyToAsync(ms);
                return ms;
            }
        }


        public IEnumerable<SyncPointTagsInfo> GetSyncpointsTags(string url, string metadataToken)
        {
            // Tag lookups take a full URL and send the token as the raw header value with no
            // prefix. The JSON body is read fully into a string and parsed with Newtonsoft.Json.
            var request = CreateRequestWithSecureSessionToken(HttpMethods.GET, url, metadataToken);

            using (var response = request.GetResponseSafeException())
            using (var sr = new StreamReader(response.GetResponseStream()))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<IEnumerable<SyncPointTagsInfo>>(sr.ReadToEnd());
            }
        }

        public IEnumerable<Tag> GetFolderTags(string url, string token)
        {
            // Same JSON path as GetSyncpointsTags, producing Tag items.
            var request = CreateRequestWithSecureSessionToken(HttpMethods.GET, url, token);

            using (var response = request.GetResponseSafeException())
            using (var sr = new StreamReader(response.GetResponseStream()))
            {
                return Newtonsoft.Json.JsonConvert.DeserializeObject<IEnumerable<Tag>>(sr.ReadToEnd());
            }
        }

        public Rest.Participant[] GetSyncPointParticipants(string token, SyncPointId syncPointId)
        {
            // Listing and adding participants use the same SyncPointParticipants URL; the HTTP
            // method alone tells the two apart.
            var url = string.Format(GetDordalorUrl(syncPointId.RegionalOrchestrationLayerId).SyncPointParticipants, syncPointId.Id);
            var request = CreateRequest(HttpMethods.GET, url, token);
            using (var httpWebResponse = (HttpWebResponse)request.GetResponseSafeException())
            {
                return xmlRestEntitySerializer.Deserialize(httpWebResponse.GetResponseStream(), Rest.Participant.ReadParticipants);
            }
        }

        public Rest.Participant[] PostSyncPointParticipants(string token, SyncPointId syncPointId, Rest.Participant[] participants)
        {
            var url = string.Format(GetDordalorUrl(syncPointId.RegionalOrchestrationLayerId).SyncPointParticipants, syncPointId.Id);
            // Posts the participant array and reads back the participant list the server returns.
            var request = CreateRequest(HttpMethods.POST, url, token);
            using (var requestStream = request.GetRequestStream())
            {
                xmlRestEntitySerializer.Serialize(requestStream, participants, Constants.UTF8);
            }

            using (var httpWebResponse = (HttpWebResponse)request.GetResponseSafeException())
            {
                return xmlRestEntitySerializer.Deserialize(httpWebResponse.GetResponseStream(), Rest.Participant.ReadParticipants);
            }
        }

        public FileLock PostFileLock(string token, SyncPointId syncPointId, long fileId, long latestKnownFileVersionId, TimeSpan lockDuration, FileLockTriggeringAction triggeringAction)
        {
            var url = string.Format(GetDordalorUrl(syncPointId.RegionalOrchestrationLayerId).FileLock, syncPointId.Id, fileId);
            var request = CreateRequest(HttpMethods.POST, url, token);
            using (var requestStream = request.GetRequestStream())
            {
                // The lock duration is sent in whole seconds through Convert.ToInt32, which rounds
                // to the nearest integer with ties to even: 5 minutes gives 300 and 90.5 seconds
                // gives 90. Durations outside the Int32 range throw OverflowException.
                xmlRestEntitySerializer.Serialize(requestStream, new FileLockRequest { DurationSeconds = Convert.ToInt32(lockDuration.TotalSeconds), LatestKnownFileVersionId = latestKnownFileVersionId, TriggeringAction = triggeringAction }, Constants.UTF8);
            }

            using (var httpWebResponse = (HttpWebResponse)request.GetResponseSafeException())
            {
                return xmlRestEntitySerializer.Deserialize(httpWebResponse.GetResponseStream(), r => new FileLock(r));
            }
        }

        public FileLock GetFileLock(string token, SyncPointId syncPointId, SyncPath syncPath, long fileId)
        {
            var url = string.Format(GetDordalorUrl(syncPointId.RegionalOrchestrationLayerId).FileLock, syncPointId.Id, fileId);
            var request = CreateRequest(HttpMethods.GET, url, token);
            // A 404 for the lock becomes a FileLockException with NotLocked for the given sync
            // path; that path is used only for this exception. Other errors propagate unchanged.
            try
            {
                using (var httpWebResponse = (HttpWebResponse)request.GetResponseSafeException())
                {
                    return xmlRestEntitySerializer.Deserialize(httpWebResponse.GetResponseStream(), r => new FileLock(r));
                }
            }
            catch (WebErrorException ex) when (ex.StatusCode == HttpStatusCode.NotFound)
            {
                throw FileLockException.ConstructException(FileLockOperation.GetFileLockInfo, syncPath, CanChangeFileLock.NotLocked, null, null);
            }
        }

        public FileLock PatchFileLock(string token, SyncPointId syncPointId, long fileId, TimeSpan lockDuration, FileLockTriggeringAction triggeringAction)
        {
            var url = string.Format(GetDordalorUrl(syncPointId.RegionalOrchestrationLayerId).FileLock, syncPointId.Id, fileId);
            var request = CreateRequest(HttpMethods.PATCH, url, token);
            using (var requestStream = request.GetRequestStream())
            {
                // The patch marks the duration as updated and carries the new seconds count,
                // converted as in PostFileLock, together with the triggering action.
                xmlRestEntitySerializer.Serialize(requestStream, new FileLockPatchRequest { UpdateDurationSeconds = true, DurationSeconds = Convert.ToInt32(lockDuration.TotalSeconds), TriggeringAction = triggeringAction }, Constants.UTF8);
            }

            using (var httpWebResponse = (HttpWebResponse)request.GetResponseSafeException())
            {
                return xmlRestEntitySerializer.Deserialize(httpWebResponse.GetResponseStream(), r => new FileLock(r));
            }
        }

        public void DeleteFileLock(string token, SyncPointId syncPointId, long fileId, FileLockTriggeringAction triggeringAction)
        {
            var url = string.Format(GetDordalorUrl(syncPointId.RegionalOrchestrationLayerId).FileLock, syncPointId.Id, fileId);
            var request = CreateRequest(HttpMethods.DELETE, url, token);
            // The DELETE carries a body holding only the triggering action; the response is closed
            // unread.
            using (var requestStream = request.GetRequestStream())
            {
                xmlRestEntitySerializer.Serialize(requestStream, new FileLockDeleteRequest { TriggeringAction = triggeringAction }, Constants.UTF8);
            }

            request.GetResponseSafeException().Close();
        }

        /// <summary>
        /// Attaches Basic credentials for email and password through a CredentialCache keyed on the
        /// exact request URI, so they apply only to that URI and scheme. NetworkCredential takes
        /// the SecureString password directly, and PreAuthenticate is turned on for the request.
        /// </summary>
        private HttpWebRequest CreateRequest(string method, string requestUrl, string email, SecureString password)
        {
            var request = CreateRequest(method, requestUrl);
            var cache = new CredentialCache
            {
                { new Uri(requestUrl), "Basic", new NetworkCredential(email, password) }
            };
            request.PreAuthenticate = true;
            request.Credentials = cache;
            return request;
        }

        protected HttpWebRequest CreateRequest(string method, string requestUrl, string token)
        {
            var request = CreateRequest(method, requestUrl);
            // The header value is the BEARER prefix followed directly by the token; no separator
            // is added here.
            request.Headers.Add(Constants.X_SESSIONTOKEN, Constants.BEARER + token);
            return request;
        }

        protected HttpWebRequest CreateRequestWithMachineAuth(string method, string requestUrl, SecureString machineToken)
        {
            var request = CreateRequest(method, requestUrl);
            // The machine token is turned into a plain string through ConvertSecureStringToString
            // and prefixed with MACHINE for the header.
            request.Headers.Add(Constants.X_SESSIONTOKEN, Constants.MACHINE + machineToken.ConvertSecureStringToString());
            return request;
        }

        protected HttpWebRequest CreateRequestWithBearerAuth(string method, string requestUrl, string bearer)
        {
            var request = CreateRequest(method, requestUrl);
            // Builds the same header as the token overload of CreateRequest: the BEARER prefix
            // plus the given value.
            request.Headers.Add(Constants.X_SESSIONTOKEN, Constants.BEARER + bearer);
            return request;
        }

        protected HttpWebRequest CreateRequestWithSecureSessionToken(string method, string requestUrl, string secureSessionToken)
        {
            var request = CreateRequest(method, requestUrl);
            // The caller's value becomes the whole header, with no prefix added.
            request.Headers.Add(Constants.X_SESSIONTOKEN, secureSessionToken);
            return request;
        }

        private void AddDomain(HttpWebRequest request, string domain)
        {
            // Null and empty domains add no header, so callers can pass either to leave it out.
            if (!string.IsNullOrEmpty(domain))
            {
                request.Headers.Add(Constants.X_DORDALOR_DOMAIN, domain);
            }
        }

        /// <summary>
        /// Raised by GetDordalorUrl when a layer id has no URL in the map. The message is the
        /// resource template formatted with that id.
        /// </summary>
        public class InvalidRegionalOrchestrationLayerIdException : Exception
        {
            public InvalidRegionalOrchestrationLayerIdException(int regionalOrchestrationLayerId) : base(string.Format(Messages.InvalidRegionalOrchestrationNumber_Exception, regionalOrchestrationLayerId)) { }
        }
    }
}
