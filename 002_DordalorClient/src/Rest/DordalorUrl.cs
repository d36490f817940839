namespace Dordalor.Client.Rest
{
    /// <summary>
    /// The REST resource URLs of one regional orchestration layer, built from its service base
    /// URL. The {n} placeholders are filled by the web services client with string.Format, in the
    /// order its calls pass them; a limit arrives as a whole query fragment ("&amp;limit=n" or empty).
    /// </summary>
    public class DordalorUrl
    {
        /// <summary>
        /// Every template goes through string.Format, so any literal brace added to one has to be
        /// doubled.
        /// </summary>
        public DordalorUrl(string serviceBaseUrl)
        {
            var b = (serviceBaseUrl ?? string.Empty).TrimEnd('/');
            // ServiceBase is the only entry that keeps a trailing slash.
            ServiceBase = b + "/";

            Machines = b + "/machines";
            Machine_Modifier = b + "/machines/{0}/{1}";
            Users = b + "/users";
            Companies = b + "/companies";
            Tokens = b + "/tokens";
            TokensMachineId = b + "/tokens/machine/{0}";
            TokensOneTime = b + "/tokens/onetime/{0}";
            Status = b + "/status";
            StorageEndpoints = b + "/storageendpoints";
            Policy = b + "/policy";
            Quotas = b + "/quotas";
            Errors = b + "/errors";
            GlobalFiles = b + "/globalfiles";
            Links = b + "/links";
            // The query string is already started here, so further parameters have to be appended
            // with & and not ?.
            LinksWithSendMail = b + "/links?sendemail=true";
            PIIUsers = b + "/users/pii";
            EventServer = b + "/eventservers/{0}";
            RemoteWipeEndpointGet = b + "/remotewipe/endpoints/{0}";
            RemoteWipeEndpointPost = b + "/remotewipe/endpoints";

            SyncPoints = b + "/syncpoints";
            SyncPoint = b + "/syncpoints/{0}";
            SyncPointsWithIncludes = b + "/syncpoints?include={0}&types={1}";
            SyncPointWithIncludes = b + "/syncpoints/{0}?include={1}";
            SyncPointParticipants = b + "/syncpoints/{0}/participants";
            NewsFeed = b + "/syncpoints/{0}/newsfeed?include={1}&since={2}";

            Files = b + "/syncpoints/{0}/files";
            Files_Get = b + "/syncpoints/{0}/files?ids={1}&include={2}";
            File = b + "/syncpoints/{0}/files/{1}";
            FileScanResult = b + "/syncpoints/{0}/files/{1}/scanresult";
            FileLock = b + "/syncpoints/{0}/files/{1}/lock";
            FileVersions = b + "/syncpoints/{0}/fileversions?ids={1}";

            Folders = b + "/syncpoints/{0}/folders";
            Folder = b + "/syncpoints/{0}/folders/{1}?include={2}";
            Folder_Put = b + "/syncpoints/{0}/folders/{1}?useparentparticipants={2}&restorefiles={3}";
            Folder_Folders_Post = b + "/syncpoints/{0}/folders/{1}/folders";
            // Arguments arrive as (syncpoint, folder, limit fragment, include), but {3} precedes
            // {2}, so the limit lands after the include value. Format(x, 5, 7, "&limit=50", "all")
            // gives .../syncpoints/5/folders/7/files?include=all&limit=50.
            Folder_Files_Get = b + "/syncpoints/{0}/folders/{1}/files?include={3}{2}";
            // Same argument order as Folder_Files_Get; an empty limit fragment leaves just
            // ?include=value.
            Folder_Folders_Get = b + "/syncpoints/{0}/folders/{1}/folders?include={3}{2}";

            CompanyUsers = b + "/companies/{0}/users";
            CompanyGroups = b + "/companies/{0}/groups";
            // The keyword is argument {0} and the company id is {1}, the reverse of their order in
            // the path.
            CompanyUserSuggestions = b + "/companies/{1}/users/suggestions?keyword={0}&pagesize={2}";
            CompanyGroupSearch = b + "/companies/{0}/groups/search?pagesize={1}";
            SharingRights_Email = b + "/sharingrights?owner={0}&inviter={1}&syncpoint={2}&email={3}";
            SharingRights_Group = b + "/sharingrights?owner={0}&inviter={1}&syncpoint={2}&group={3}";
        }

        public string ServiceBase { get; }
        public string Machines { get; }
        public string Machine_Modifier { get; }
        public string Users { get; }
        public string Companies { get; }
        public string Tokens { get; }
        public string TokensMachineId { get; }
        public string TokensOneTime { get; }
        public string Status { get; }
        public string StorageEndpoints { get; }
        public string Policy { get; }
        public string Quotas { get; }
        public string Errors { get; }
        public string GlobalFiles { get; }
        public string Links { get; }
        public string LinksWithSendMail { get; }
        public string PIIUsers { get; }
        public string EventServer { get; }
        public string RemoteWipeEndpointGet { get; }
        public string RemoteWipeEndpointPost { get; }
        public string SyncPoints { get; }
        public string SyncPoint { get; }
        public string SyncPointsWithIncludes { get; }
        public string SyncPointWithIncludes { get; }
        public string SyncPointParticipants { get; }
        public string NewsFeed { get; }
        public string Files { get; }
        public string Files_Get { get; }
        public string File { get; }
        public string FileScanResult { get; }
        public string FileLock { get; }
        public string FileVersions { get; }
        public string Folders { get; }
        public string Folder { get; }
        public string Folder_Put { get; }
        public string Folder_Folders_Post { get; }
        public string Folder_Files_Get { get; }
        public string Folder_Folders_Get { get; }
        public string CompanyUsers { get; }
        public string CompanyGroups { get; }
        public string CompanyUserSuggestions { get; }
        public string CompanyGroupSearch { get; }
        public string SharingRights_Email { get; }
        public string SharingRights_Group { get; }
    }
}
