namespace Dordalor.Client
{
    /// <summary>
    /// Texts and names the engine uses in more than one place: log and exception texts, channel
    /// names, and the keys of the storage endpoint's upload answer. A name ending in _ArgN is
    /// followed by its N-th piece of text or format argument.
    /// </summary>
    public static class Constants
    {
        // The web services client's names (REST-REPORT): UTF8 is handed to the serializers as the
        // root element name, so it is empty; the header names and auth schemes go on each request.
        public const string UTF8 = "";
        public const string GUIDDBFORMAT = "D";
        public const string BEARER = "Bearer ";
        public const string MACHINE = "Machine ";
        public const string X_SESSIONTOKEN = "X-SessionToken";
        public const string X_OLD_TOKEN = "X-Old-Token";
        public const string X_WWW_FORM_URLENCODED = "application/x-www-form-urlencoded";
        public const string X_DORDALOR_CONTINUATION_URL = "X-Dordalor-Continuation-Url";
        public const string X_DORDALOR_AFFINITY = "X-Dordalor-Affinity";
        public const string X_DORDALOR_DOMAIN = "X-Dordalor-Domain";
        public const string X_DORDALOR_ACCOUNT_MODIFIER = "X-Dordalor-Account-Modifier";
        public const string WEBSOCKETCLOSE_PATTERN = "/devices/{0}/websocket/{1}";
        public const string KEEP = "keep";
        public const string REMOVE = "remove";
        public const string LIMIT_QUERY_PARAM = "&limit={0}";
        public const string DELIMITER = ", ";
        public const string DELETED = "deleted";
        public const string ARCHIVE_DRIVE_ONLY = "ArchiveDriveOnly";

        // The older tools settings key the bandwidth upgrade reads (full path) and then clears
        // (path under HKEY_CURRENT_USER), beside RegistrySettings' own Software\Dordalor\1.0 key.
        public const string TOOLS_REGISTRY_FOLDER_NAME = @"HKEY_CURRENT_USER\Software\Dordalor\1.0\Tools";
        public const string TOOLS_REGISTRY_KEY_INTERNAL = @"Software\Dordalor\1.0\Tools";

        // The settings XML files the upgrades rewrite: their elements are in no namespace (the
        // upgrades select them by plain names), and a null element carries xsi:nil="true".
        public const string XML_NAMESPACE_INTERNAL = "";
        public const string XML_NIL_ATTR = "xsi:nil";
        public const string XML_ATTR_TRUE = "true";
        public const string WINDOWS_PATH_SEPARATOR = @"\";

        // The online editor's address (WopiStrategy.GetOpenFileInOfficeOnlineUrl), a path on the
        // account's web site with its query: sync point id, version id, extension without the dot,
        // owner id, orchestration layer id, storage endpoint id, the edit-source part (only for
        // empty files), source platform, action, lock case and storage endpoint cookie.
        public const string DOT = ".";
        public const string INVARIANT_LONG = "D";
        public const string WOPI_OPEN_PATH_FORMAT_WITH_QUERY_STRING = "/wopi/open?syncpointId={0}&versionId={1}&extension={2}&ownerId={3}&rolId={4}&storageEndpointId={5}{6}&source={7}&action={8}&lockCase={9}&storageEndpointCookie={10}";
        public const string EDITSOURCE_FORPREVIEW = "&editSource=preview";
        public const string WOPI_SOURCE_PLATFORM_APPEND_STRING = "Desktop";
        public const string OPEN_IN_WOPI_LOGGING_MESSAGE = "Opening {0} in the online editor for {1}";

        // The item kinds named in the conflict handlers' log lines.
        public const string FileCapitalized = "File";
        public const string Folder = "Folder";

        public static class Threading
        {
            public const string YouAreNotAllowedToPerformThisActionHere = "This action may not block this thread.";
            public const string WaitedTooLongForFiberExecution_Arg1 = "Waited too long for the fiber to run: ";
            public const string PreviousBlockingOperation_Arg2 = "; the operation holding it: ";
            public const string ExceptionDuringFiberExecution_Args1 = "Exception while the fiber ran an action.";
            public const string FiberInvocationIsTakingTooLong_Arg1 = "The fiber action {0} is taking too long.";
            public const string TimerIntervalMessage = "The interval must be -1 (infinite) or between 0 and 4294967294 milliseconds.";
        }

        public static class Channel
        {
            public const string UploadFailed = "Upload.UploadFailed";
            public const string UploadError = "Upload.UploadError";
            public const string FilesForUpload = "Upload.FilesForUpload";
            public const string UploadingFile = "Upload.UploadingFile";
            public const string UploaderQueueChanged = "Upload.UploaderQueueChanged";
        }

        public static class Diagnostics
        {
            public const string UnableToPausePausedAlreadyExist = "Unable to pause: already paused for this reason.";
            public const string Resuming = "Resuming.";
            public const string UnableToResumeIsNotPaused = "Unable to resume: not paused for this reason.";
            public const string CouldNotParseFileSizeIInTheUploadResponse_Args2 = "Could not parse the file size {0} in the upload response for {1}.";
            public const string CouldNotParseFileIdInTheUploadResponse_Args2 = "Could not parse the file id {0} in the upload response for {1}.";
            public const string CouldNotParseServerModifiedDateInTheUploadResponse_Args3 = "Could not parse the server modified date {0} in the upload response for {1}; it is set to {2}.";
            public const string ServerModifiedDateIsEmptyInUploadResponseSetTo_Arg1 = "The server modified date is empty in the upload response; it is set to {0}.";
            public const string UploadReturnedInvalidUploadResponse_Arg1 = "The upload of {0} returned an invalid upload response.";
        }

        public static class API
        {
            public static class UploadResponseReference
            {
                public const string FILE_SIZE = "file_size";
                public const string FILE_ID = "file_id";
                public const string SERVER_MODIFIED_DATE = "server_modified_date";
            }

            public static class UploadSignatureUrl
            {
                public const string SERVER_MODIFIED_DATE_FORMAT = "yyyy-MM-ddTHH:mm:ss.FFFFFFFK";
            }
        }
    }
}
