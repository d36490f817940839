namespace Dordalor.Client.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Dordalor.Client.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string ACCESS_MASK_AsDebuggingString_Unknown_flags___ {
            get {
                return ResourceManager.GetString("ACCESS_MASK_AsDebuggingString_Unknown_flags___", resourceCulture);
            }
        }
        
        internal static string ACCESS_MASK_AsDebuggingString_x___0___ {
            get {
                return ResourceManager.GetString("ACCESS_MASK_AsDebuggingString_x___0___", resourceCulture);
            }
        }
        
        internal static string ADD_PARTICIPANTS_ON_STORAGE_ENDPOINT {
            get {
                return ResourceManager.GetString("ADD_PARTICIPANTS_ON_STORAGE_ENDPOINT", resourceCulture);
            }
        }
        
        internal static string AUTHORIZE_LINK_ON_STORAGE_ENDPOINT {
            get {
                return ResourceManager.GetString("AUTHORIZE_LINK_ON_STORAGE_ENDPOINT", resourceCulture);
            }
        }
        
        internal static string AUTHORIZE_LINK_ON_STORAGE_ENDPOINT_FAILURE {
            get {
                return ResourceManager.GetString("AUTHORIZE_LINK_ON_STORAGE_ENDPOINT_FAILURE", resourceCulture);
            }
        }
        
        internal static string AUTHORIZE_PARTICIPANTS_ON_STORAGE_ENDPOINT {
            get {
                return ResourceManager.GetString("AUTHORIZE_PARTICIPANTS_ON_STORAGE_ENDPOINT", resourceCulture);
            }
        }
        
        internal static string BAD_ADD_LINK_INVALID_RESPONSE {
            get {
                return ResourceManager.GetString("BAD_ADD_LINK_INVALID_RESPONSE", resourceCulture);
            }
        }
        
        internal static string BAD_CREDENTIALS_RECEIVED_FROM {
            get {
                return ResourceManager.GetString("BAD_CREDENTIALS_RECEIVED_FROM", resourceCulture);
            }
        }
        
        internal static string BAD_LINK_FROM_ORCHESTRATION {
            get {
                return ResourceManager.GetString("BAD_LINK_FROM_ORCHESTRATION", resourceCulture);
            }
        }
        
        internal static string BAD_PROTECTED_LINK_FORMAT {
            get {
                return ResourceManager.GetString("BAD_PROTECTED_LINK_FORMAT", resourceCulture);
            }
        }
        
        internal static string BAD_STORAGE_ENDPOINT_PASSWORD {
            get {
                return ResourceManager.GetString("BAD_STORAGE_ENDPOINT_PASSWORD", resourceCulture);
            }
        }
        
        internal static string CANT_AUTHORIZE_LINK {
            get {
                return ResourceManager.GetString("CANT_AUTHORIZE_LINK", resourceCulture);
            }
        }
        
        internal static string CANT_AUTHORIZE_PARTICIPANTS_ON_STORAGE_ENDPOINT {
            get {
                return ResourceManager.GetString("CANT_AUTHORIZE_PARTICIPANTS_ON_STORAGE_ENDPOINT", resourceCulture);
            }
        }
        
        internal static string CANT_SEND_CODE {
            get {
                return ResourceManager.GetString("CANT_SEND_CODE", resourceCulture);
            }
        }
        
        internal static string CANT_VALIDATE_CODE {
            get {
                return ResourceManager.GetString("CANT_VALIDATE_CODE", resourceCulture);
            }
        }
        
        internal static string COMDispatcher_InvokeAction_action {
            get {
                return ResourceManager.GetString("COMDispatcher_InvokeAction_action", resourceCulture);
            }
        }
        
        internal static string COMDispatcher_InvokeFunc_function {
            get {
                return ResourceManager.GetString("COMDispatcher_InvokeFunc_function", resourceCulture);
            }
        }
        
        internal static string COMDispatcher_InvokeInternal_Must_call_Run_first {
            get {
                return ResourceManager.GetString("COMDispatcher_InvokeInternal_Must_call_Run_first", resourceCulture);
            }
        }
        
        internal static string COMDispatcher_Run_Error_in_the_dispatcher_run_loop {
            get {
                return ResourceManager.GetString("COMDispatcher_Run_Error_in_the_dispatcher_run_loop", resourceCulture);
            }
        }
        
        internal static string COMDispatcher_Run_STA_dispatcher {
            get {
                return ResourceManager.GetString("COMDispatcher_Run_STA_dispatcher", resourceCulture);
            }
        }
        
        internal static string COULD_NOT_CONNECT_TO {
            get {
                return ResourceManager.GetString("COULD_NOT_CONNECT_TO", resourceCulture);
            }
        }
        
        internal static string DONT_HAVE_STORAGE_ENDPOINT_TOKEN {
            get {
                return ResourceManager.GetString("DONT_HAVE_STORAGE_ENDPOINT_TOKEN", resourceCulture);
            }
        }
        
        internal static string Get_1Eyvq12HashSHasNotChanged0SetSynchronizedAndMakingSureItStaysReadonly {
            get {
                return ResourceManager.GetString("Get_1Eyvq12HashSHasNotChanged0SetSynchronizedAndMakingSureItStaysReadonly", resourceCulture);
            }
        }
        
        internal static string Get_22zJCannotSetReadonlyOrSetTimes0 {
            get {
                return ResourceManager.GetString("Get_22zJCannotSetReadonlyOrSetTimes0", resourceCulture);
            }
        }
        
        internal static string Get_2Dtpf0UnexpectedTrackedFileState1 {
            get {
                return ResourceManager.GetString("Get_2Dtpf0UnexpectedTrackedFileState1", resourceCulture);
            }
        }
        
        internal static string Get_3lZsrC1 {
            get {
                return ResourceManager.GetString("Get_3lZsrC1", resourceCulture);
            }
        }
        
        internal static string Get_44YkEExpectedTrackedFileSyncstateCheckIfUpdatedFoundS0Path1 {
            get {
                return ResourceManager.GetString("Get_44YkEExpectedTrackedFileSyncstateCheckIfUpdatedFoundS0Path1", resourceCulture);
            }
        }
        
        internal static string Get_8cNslStartingUpdateHashesTimer {
            get {
                return ResourceManager.GetString("Get_8cNslStartingUpdateHashesTimer", resourceCulture);
            }
        }
        
        internal static string Get_BPetAJobToPersistHashesEnqueued {
            get {
                return ResourceManager.GetString("Get_BPetAJobToPersistHashesEnqueued", resourceCulture);
            }
        }
        
        internal static string Get_DMft2DErrorHashingLocalFile1O0 {
            get {
                return ResourceManager.GetString("Get_DMft2DErrorHashingLocalFile1O0", resourceCulture);
            }
        }
        
        internal static string Get_EHBWsUpdateHashesTimerOnInterval {
            get {
                return ResourceManager.GetString("Get_EHBWsUpdateHashesTimerOnInterval", resourceCulture);
            }
        }
        
        internal static string Get_MPAsCommitCancelingUpdateHashesTimerBecauseNothingToDo {
            get {
                return ResourceManager.GetString("Get_MPAsCommitCancelingUpdateHashesTimerBecauseNothingToDo", resourceCulture);
            }
        }
        
        internal static string Get_MhkbeTrackedFileSModifiedTraveltimeHashingComplete {
            get {
                return ResourceManager.GetString("Get_MhkbeTrackedFileSModifiedTraveltimeHashingComplete", resourceCulture);
            }
        }
        
        internal static string Get_OFHLSRMonitorHashingFileSizeOLastwritetimeUtcSyncstate {
            get {
                return ResourceManager.GetString("Get_OFHLSRMonitorHashingFileSizeOLastwritetimeUtcSyncstate", resourceCulture);
            }
        }
        
        internal static string Get_PWLErxFinishedHashingFile1HashsChangedIsNew2ReturningState3 {
            get {
                return ResourceManager.GetString("Get_PWLErxFinishedHashingFile1HashsChangedIsNew2ReturningState3", resourceCulture);
            }
        }
        
        internal static string Get_TYFrXtIgnoringHashingOfFile1O0AsCloudHashVerificationIsRequired {
            get {
                return ResourceManager.GetString("Get_TYFrXtIgnoringHashingOfFile1O0AsCloudHashVerificationIsRequired", resourceCulture);
            }
        }
        
        internal static string Get_WQVtHotVotyHasDifferentLastwritetimeUtcThanRefreshedAtNano0 {
            get {
                return ResourceManager.GetString("Get_WQVtHotVotyHasDifferentLastwritetimeUtcThanRefreshedAtNano0", resourceCulture);
            }
        }
        
        internal static string Get_WvhMf0FileNoLongerExistsStillTracked {
            get {
                return ResourceManager.GetString("Get_WvhMf0FileNoLongerExistsStillTracked", resourceCulture);
            }
        }
        
        internal static string Get_XLIZSkCannotSetReadonlyOrSetTimes0 {
            get {
                return ResourceManager.GetString("Get_XLIZSkCannotSetReadonlyOrSetTimes0", resourceCulture);
            }
        }
        
        internal static string Get_XkkrGtfInAttemptingToHashSeeminglyDeletedFileS {
            get {
                return ResourceManager.GetString("Get_XkkrGtfInAttemptingToHashSeeminglyDeletedFileS", resourceCulture);
            }
        }
        
        internal static string Get_YUvpSFileSHasChangedLargeSince1O0SoRehashingingLastwritetime2O0 {
            get {
                return ResourceManager.GetString("Get_YUvpSFileSHasChangedLargeSince1O0SoRehashingingLastwritetime2O0", resourceCulture);
            }
        }
        
        internal static string Get_YllePda {
            get {
                return ResourceManager.GetString("Get_YllePda", resourceCulture);
            }
        }
        
        internal static string Get_ajaHKrLocalReadErrorCouldNotOpenFileSParentDirectoryMightNotExist {
            get {
                return ResourceManager.GetString("Get_ajaHKrLocalReadErrorCouldNotOpenFileSParentDirectoryMightNotExist", resourceCulture);
            }
        }
        
        internal static string Get_fWscJyTrackedFileSAlreadyHashedStateHasMovedIgnoringThisHash {
            get {
                return ResourceManager.GetString("Get_fWscJyTrackedFileSAlreadyHashedStateHasMovedIgnoringThisHash", resourceCulture);
            }
        }
        
        internal static string Get_hBHRDEx {
            get {
                return ResourceManager.GetString("Get_hBHRDEx", resourceCulture);
            }
        }
        
        internal static string Get_mVgGath1Hashing_1Files {
            get {
                return ResourceManager.GetString("Get_mVgGath1Hashing_1Files", resourceCulture);
            }
        }
        
        internal static string Get_pkdnFileSZeroChanged {
            get {
                return ResourceManager.GetString("Get_pkdnFileSZeroChanged", resourceCulture);
            }
        }
        
        internal static string Get_rBKszHashingOfSDoneLargeHashsLentSize {
            get {
                return ResourceManager.GetString("Get_rBKszHashingOfSDoneLargeHashsLentSize", resourceCulture);
            }
        }
        
        internal static string Get_ub9s9111 {
            get {
                return ResourceManager.GetString("Get_ub9s9111", resourceCulture);
            }
        }
        
        internal static string INVALID_SSO_AUTH_TOKEN_RESPONSE {
            get {
                return ResourceManager.GetString("INVALID_SSO_AUTH_TOKEN_RESPONSE", resourceCulture);
            }
        }
        
        internal static string INVALID_STORAGEENDPOINT_TOKEN {
            get {
                return ResourceManager.GetString("INVALID_STORAGEENDPOINT_TOKEN", resourceCulture);
            }
        }
        
        internal static string JOINING {
            get {
                return ResourceManager.GetString("JOINING", resourceCulture);
            }
        }
        
        internal static string NEED_TO_GET_STORAGE_ENDPOINT_TOKEN {
            get {
                return ResourceManager.GetString("NEED_TO_GET_STORAGE_ENDPOINT_TOKEN", resourceCulture);
            }
        }
        
        internal static string PING_SE_FAIL {
            get {
                return ResourceManager.GetString("PING_SE_FAIL", resourceCulture);
            }
        }
        
        internal static string PROCESS_ENABLE_RAISING_EVENTS_FAILED {
            get {
                return ResourceManager.GetString("PROCESS_ENABLE_RAISING_EVENTS_FAILED", resourceCulture);
            }
        }
        
        internal static string PROCESS_FILE_NAME_RETRIVE_FAILED_EXCEPTION {
            get {
                return ResourceManager.GetString("PROCESS_FILE_NAME_RETRIVE_FAILED_EXCEPTION", resourceCulture);
            }
        }
        
        internal static string PROCESS_FILE_NAME_RETRIVE_FAILED_EXCEPTION_WITH_CONTEXT {
            get {
                return ResourceManager.GetString("PROCESS_FILE_NAME_RETRIVE_FAILED_EXCEPTION_WITH_CONTEXT", resourceCulture);
            }
        }
        
        internal static string PROCESS_FRIENDLY_NAME_RETRIVE_FAILED_EXCEPTION {
            get {
                return ResourceManager.GetString("PROCESS_FRIENDLY_NAME_RETRIVE_FAILED_EXCEPTION", resourceCulture);
            }
        }
        
        internal static string PROCESS_FRIENDLY_NAME_RETRIVE_FAILED_EXCEPTION_WITH_CONTEXT {
            get {
                return ResourceManager.GetString("PROCESS_FRIENDLY_NAME_RETRIVE_FAILED_EXCEPTION_WITH_CONTEXT", resourceCulture);
            }
        }
        
        internal static string REFRESHING {
            get {
                return ResourceManager.GetString("REFRESHING", resourceCulture);
            }
        }
        
        internal static string REFRESHING_ORCH {
            get {
                return ResourceManager.GetString("REFRESHING_ORCH", resourceCulture);
            }
        }
        
        internal static string SECURE_SESSION_GET_TOKEN_NULL_RESULT_FORMAT {
            get {
                return ResourceManager.GetString("SECURE_SESSION_GET_TOKEN_NULL_RESULT_FORMAT", resourceCulture);
            }
        }
        
        internal static string SECURE_SESSION_TOKEN_INVALID_FROM {
            get {
                return ResourceManager.GetString("SECURE_SESSION_TOKEN_INVALID_FROM", resourceCulture);
            }
        }
        
        internal static string SECURE_SESSION_TOKEN_REQUIRED {
            get {
                return ResourceManager.GetString("SECURE_SESSION_TOKEN_REQUIRED", resourceCulture);
            }
        }
        
        internal static string STORAGEENDPOINT_TOKEN_INVALID_FROM {
            get {
                return ResourceManager.GetString("STORAGEENDPOINT_TOKEN_INVALID_FROM", resourceCulture);
            }
        }
        
        internal static string STORAGE_ENDPOINT_ACCESS_TOKEN_FAILURE_MESSAGE_SENT {
            get {
                return ResourceManager.GetString("STORAGE_ENDPOINT_ACCESS_TOKEN_FAILURE_MESSAGE_SENT", resourceCulture);
            }
        }
        
        internal static string STORAGE_ENDPOINT_GET_COOKIE_NULL_RESULT_FORMAT {
            get {
                return ResourceManager.GetString("STORAGE_ENDPOINT_GET_COOKIE_NULL_RESULT_FORMAT", resourceCulture);
            }
        }
        
        internal static string STORAGE_ENDPOINT_GET_PASSWORD_TOKEN_URL_FORMAT {
            get {
                return ResourceManager.GetString("STORAGE_ENDPOINT_GET_PASSWORD_TOKEN_URL_FORMAT", resourceCulture);
            }
        }
        
        internal static string STORAGE_ENDPOINT_GET_TOKEN_NULL_RESULT_FORMAT {
            get {
                return ResourceManager.GetString("STORAGE_ENDPOINT_GET_TOKEN_NULL_RESULT_FORMAT", resourceCulture);
            }
        }
        
        internal static string STORAGE_ENDPOINT_REFRESH_TOKEN_FAILURE_RECEIVED {
            get {
                return ResourceManager.GetString("STORAGE_ENDPOINT_REFRESH_TOKEN_FAILURE_RECEIVED", resourceCulture);
            }
        }
        
        internal static string UNABLE_GET_TOKEN_FROM {
            get {
                return ResourceManager.GetString("UNABLE_GET_TOKEN_FROM", resourceCulture);
            }
        }
        
        internal static string UNABLE_TO_GET_COOKIE {
            get {
                return ResourceManager.GetString("UNABLE_TO_GET_COOKIE", resourceCulture);
            }
        }
        
        internal static string WAITING_FOR_ONLINE {
            get {
                return ResourceManager.GetString("WAITING_FOR_ONLINE", resourceCulture);
            }
        }
        
        internal static string WARN_RESPONSE_MESSAGE {
            get {
                return ResourceManager.GetString("WARN_RESPONSE_MESSAGE", resourceCulture);
            }
        }
        
        internal static string WrongThreadException {
            get {
                return ResourceManager.GetString("WrongThreadException", resourceCulture);
            }
        }
        
        internal static string WrongThreadExceptionClass {
            get {
                return ResourceManager.GetString("WrongThreadExceptionClass", resourceCulture);
            }
        }

        internal static string AddSyncPointMessage_ToString {
            get {
                return ResourceManager.GetString("AddSyncPointMessage_ToString", resourceCulture);
            }
        }

        internal static string AdminExclusionsUpdatedMessage_newExclusion_cannot_have_null_value {
            get {
                return ResourceManager.GetString("AdminExclusionsUpdatedMessage_newExclusion_cannot_have_null_value", resourceCulture);
            }
        }

        internal static string AdminExclusionsUpdatedMessage_removedExclusions_connot_have_null_value {
            get {
                return ResourceManager.GetString("AdminExclusionsUpdatedMessage_removedExclusions_connot_have_null_value", resourceCulture);
            }
        }

        internal static string CannotSetParentSyncPathAsActualUsedDrivePath {
            get {
                return ResourceManager.GetString("CannotSetParentSyncPathAsActualUsedDrivePath", resourceCulture);
            }
        }

        internal static string CompanyIdIsNotAValidGuid {
            get {
                return ResourceManager.GetString("CompanyIdIsNotAValidGuid", resourceCulture);
            }
        }

        internal static string ConnectionMessage_ToString_Offline {
            get {
                return ResourceManager.GetString("ConnectionMessage_ToString_Offline", resourceCulture);
            }
        }

        internal static string ConnectionMessage_ToString_Online {
            get {
                return ResourceManager.GetString("ConnectionMessage_ToString_Online", resourceCulture);
            }
        }

        internal static string DownloadCountReceived_ToString {
            get {
                return ResourceManager.GetString("DownloadCountReceived_ToString", resourceCulture);
            }
        }

        internal static string EMPTY_STRING {
            get {
                return ResourceManager.GetString("EMPTY_STRING", resourceCulture);
            }
        }

        internal static string FailedToDecodeToken {
            get {
                return ResourceManager.GetString("FailedToDecodeToken", resourceCulture);
            }
        }

        internal static string FileUploadingException {
            get {
                return ResourceManager.GetString("FileUploadingException", resourceCulture);
            }
        }

        internal static string FilesForUploadByHash_File_Hash_cannot_be_null_ {
            get {
                return ResourceManager.GetString("FilesForUploadByHash_File_Hash_cannot_be_null_", resourceCulture);
            }
        }

        internal static string FilesForUploadByHash_TrackedFiles_passed_in_to_this_method_must_have_the_same_hash_and_length_ {
            get {
                return ResourceManager.GetString("FilesForUploadByHash_TrackedFiles_passed_in_to_this_method_must_have_the_same_hash_and_length_", resourceCulture);
            }
        }

        internal static string FolderNoticed_to_String {
            get {
                return ResourceManager.GetString("FolderNoticed_to_String", resourceCulture);
            }
        }

        internal static string HELP_PAGE_URL_PART {
            get {
                return ResourceManager.GetString("HELP_PAGE_URL_PART", resourceCulture);
            }
        }

        internal static string IsNotAValidGuid {
            get {
                return ResourceManager.GetString("IsNotAValidGuid", resourceCulture);
            }
        }

        internal static string MYDORDALOR_OVERQUOTA_PAGE_URL_PART {
            get {
                return ResourceManager.GetString("MYDORDALOR_OVERQUOTA_PAGE_URL_PART", resourceCulture);
            }
        }

        internal static string MYDORDALOR_PAGE_URL_PART {
            get {
                return ResourceManager.GetString("MYDORDALOR_PAGE_URL_PART", resourceCulture);
            }
        }

        internal static string NewLine {
            get {
                return ResourceManager.GetString("NewLine", resourceCulture);
            }
        }

        internal static string NotPartOfASyncPointException {
            get {
                return ResourceManager.GetString("NotPartOfASyncPointException", resourceCulture);
            }
        }

        internal static string ONLINE_FILE_BROWSER_PAGE_URL_PART {
            get {
                return ResourceManager.GetString("ONLINE_FILE_BROWSER_PAGE_URL_PART", resourceCulture);
            }
        }

        internal static string OpenFileHandle_RunRequest_LongRunningRequest {
            get {
                return ResourceManager.GetString("OpenFileHandle_RunRequest_LongRunningRequest", resourceCulture);
            }
        }

        internal static string OpenFileHandle_RunRequest_There_is_no_available_space_for_the_operation__0___on_the_drive_ {
            get {
                return ResourceManager.GetString("OpenFileHandle_RunRequest_There_is_no_available_space_for_the_operation__0___on_the_drive_", resourceCulture);
            }
        }

        internal static string OpenFileHandle_RunRequest__0___Exception_of_type__1___was_thrown__with_the_message____2_ {
            get {
                return ResourceManager.GetString("OpenFileHandle_RunRequest__0___Exception_of_type__1___was_thrown__with_the_message____2_", resourceCulture);
            }
        }

        internal static string OpenFileHandle_RunRequest__0___Unexpected_exception_during_operation_ {
            get {
                return ResourceManager.GetString("OpenFileHandle_RunRequest__0___Unexpected_exception_during_operation_", resourceCulture);
            }
        }

        internal static string OpenFileHandle_RunRequest____0____ {
            get {
                return ResourceManager.GetString("OpenFileHandle_RunRequest____0____", resourceCulture);
            }
        }

        internal static string OpenFileHandle_RunRequest_file_is_open_for_a_long_time__pid___0___process_name___1___file_path___2_ {
            get {
                return ResourceManager.GetString("OpenFileHandle_RunRequest_file_is_open_for_a_long_time__pid___0___process_name___1___file_path___2_", resourceCulture);
            }
        }

        internal static string PNG_JPG {
            get {
                return ResourceManager.GetString("PNG_JPG", resourceCulture);
            }
        }

        internal static string SELECT_IN_ONLINE_BROWSER_URL_PART {
            get {
                return ResourceManager.GetString("SELECT_IN_ONLINE_BROWSER_URL_PART", resourceCulture);
            }
        }

        internal static string Space {
            get {
                return ResourceManager.GetString("Space", resourceCulture);
            }
        }

        internal static string StatusPoller_GetSyncpointEvents_For_SyncPoint__0__received_no_event {
            get {
                return ResourceManager.GetString("StatusPoller_GetSyncpointEvents_For_SyncPoint__0__received_no_event", resourceCulture);
            }
        }

        internal static string StatusPoller_RefreshStatus_Will_not_refresh_status_while_computer_being_unlinked__waiting_for_SelfWipe {
            get {
                return ResourceManager.GetString("StatusPoller_RefreshStatus_Will_not_refresh_status_while_computer_being_unlinked__waiting_for_SelfWipe", resourceCulture);
            }
        }

        internal static string Svc_ClientRegistrationService_QuotasFilePath {
            get {
                return ResourceManager.GetString("Svc_ClientRegistrationService_QuotasFilePath", resourceCulture);
            }
        }

        internal static string SyncPointsRecieved_ToString_Comma {
            get {
                return ResourceManager.GetString("SyncPointsRecieved_ToString_Comma", resourceCulture);
            }
        }

        internal static string Sync_QuotaSet_DefaultQuota {
            get {
                return ResourceManager.GetString("Sync_QuotaSet_DefaultQuota", resourceCulture);
            }
        }

        internal static string Sync_QuotaSet_DefaultStorageVaultQuotaNotFoundState {
            get {
                return ResourceManager.GetString("Sync_QuotaSet_DefaultStorageVaultQuotaNotFoundState", resourceCulture);
            }
        }

        internal static string Sync_QuotaSet_NewQuota {
            get {
                return ResourceManager.GetString("Sync_QuotaSet_NewQuota", resourceCulture);
            }
        }

        internal static string Sync_QuotaSet_ThisComputer {
            get {
                return ResourceManager.GetString("Sync_QuotaSet_ThisComputer", resourceCulture);
            }
        }

        internal static string Sync_QuotaSet_UserFreedUpStorage {
            get {
                return ResourceManager.GetString("Sync_QuotaSet_UserFreedUpStorage", resourceCulture);
            }
        }

        internal static string Unknown {
            get {
                return ResourceManager.GetString("Unknown", resourceCulture);
            }
        }

        internal static string Words_You {
            get {
                return ResourceManager.GetString("Words_You", resourceCulture);
            }
        }

        internal static string attempt_to_get_syncpoints_failed {
            get {
                return ResourceManager.GetString("attempt_to_get_syncpoints_failed", resourceCulture);
            }
        }

        internal static string attempt_to_manage_participants_on_a_non_syncpoint_path {
            get {
                return ResourceManager.GetString("attempt_to_manage_participants_on_a_non_syncpoint_path", resourceCulture);
            }
        }

        internal static string bad_confirmation_code_provided_for_endpoint {
            get {
                return ResourceManager.GetString("bad_confirmation_code_provided_for_endpoint", resourceCulture);
            }
        }

        internal static string bad_password_provided_for_endpoint {
            get {
                return ResourceManager.GetString("bad_password_provided_for_endpoint", resourceCulture);
            }
        }

        internal static string exclusion_set_change_is_conflicting_with_another_caller {
            get {
                return ResourceManager.GetString("exclusion_set_change_is_conflicting_with_another_caller", resourceCulture);
            }
        }

        internal static string file_not_supported_for_favorite {
            get {
                return ResourceManager.GetString("file_not_supported_for_favorite", resourceCulture);
            }
        }

        internal static string invalid_syncpoint_id {
            get {
                return ResourceManager.GetString("invalid_syncpoint_id", resourceCulture);
            }
        }

        internal static string no_connection_to_the_server {
            get {
                return ResourceManager.GetString("no_connection_to_the_server", resourceCulture);
            }
        }

        internal static string path_seperator_string {
            get {
                return ResourceManager.GetString("path_seperator_string", resourceCulture);
            }
        }

        internal static string s_ShellLinkLocationTooLong {
            get {
                return ResourceManager.GetString("s_ShellLinkLocationTooLong", resourceCulture);
            }
        }

        internal static string unable_to_find_user_with_id {
            get {
                return ResourceManager.GetString("unable_to_find_user_with_id", resourceCulture);
            }
        }

        internal static string unable_to_find_user_with_id_with_exception_message {
            get {
                return ResourceManager.GetString("unable_to_find_user_with_id_with_exception_message", resourceCulture);
            }
        }

        internal static string unknown_syncpoint_id {
            get {
                return ResourceManager.GetString("unknown_syncpoint_id", resourceCulture);
            }
        }

        internal static string unknown_syncpoint_path {
            get {
                return ResourceManager.GetString("unknown_syncpoint_path", resourceCulture);
            }
        }

        internal static string unrecognized_CanExcludePathEnum {
            get {
                return ResourceManager.GetString("unrecognized_CanExcludePathEnum", resourceCulture);
            }
        }
        
        internal static string PausedException_PausedException {
            get {
                return ResourceManager.GetString("PausedException_PausedException", resourceCulture);
            }
        }
        
        internal static string ServerUrls__UrlCombine_BasePathArgumentNull {
            get {
                return ResourceManager.GetString("ServerUrls__UrlCombine_BasePathArgumentNull", resourceCulture);
            }
        }
        
        internal static string ArgumentNull_path {
            get {
                return ResourceManager.GetString("ArgumentNull_path", resourceCulture);
            }
        }
        
        internal static string CancelTimerTaskToCallSHChangeNotify {
            get {
                return ResourceManager.GetString("CancelTimerTaskToCallSHChangeNotify", resourceCulture);
            }
        }
        
        internal static string DeleteLocalFolder_Can_t_delete_folder_which_is_on_external_network_share__0_ {
            get {
                return ResourceManager.GetString("DeleteLocalFolder_Can_t_delete_folder_which_is_on_external_network_share__0_", resourceCulture);
            }
        }
        
        internal static string DeleteLocalFolder_failed_to_delete_local_file__0_ {
            get {
                return ResourceManager.GetString("DeleteLocalFolder_failed_to_delete_local_file__0_", resourceCulture);
            }
        }
        
        internal static string DeleteLocalFolder_failed_to_delete_local_folder__0_ {
            get {
                return ResourceManager.GetString("DeleteLocalFolder_failed_to_delete_local_folder__0_", resourceCulture);
            }
        }
        
        internal static string DriveHandlerImpl_ConnectToDriver_Must_be_Agnostic_Direct_or_Independent {
            get {
                return ResourceManager.GetString("DriveHandlerImpl_ConnectToDriver_Must_be_Agnostic_Direct_or_Independent", resourceCulture);
            }
        }
        
        internal static string DriveHandlerImpl_ConnectToDriver_Setting_the_driver_buffer_size_to_0 {
            get {
                return ResourceManager.GetString("DriveHandlerImpl_ConnectToDriver_Setting_the_driver_buffer_size_to_0", resourceCulture);
            }
        }
        
        internal static string DriveHandlerImpl_ConnectToDriver_Setting_the_driver_to_use_the_0_buffer_manager {
            get {
                return ResourceManager.GetString("DriveHandlerImpl_ConnectToDriver_Setting_the_driver_to_use_the_0_buffer_manager", resourceCulture);
            }
        }
        
        internal static string DriveHandlerImpl_GetDriveLetterInUse_could_not_read_mapped_network_drives_that_are_connected_or_remembered {
            get {
                return ResourceManager.GetString("DriveHandlerImpl_GetDriveLetterInUse_could_not_read_mapped_network_drives_that_are_connected_or_remembered", resourceCulture);
            }
        }
        
        internal static string DriveHandlerImpl_GetMounted_0_1 {
            get {
                return ResourceManager.GetString("DriveHandlerImpl_GetMounted_0_1", resourceCulture);
            }
        }
        
        internal static string DriveHandlerImpl_GetMounted_All_possible_drive_letters_are_already_reserved {
            get {
                return ResourceManager.GetString("DriveHandlerImpl_GetMounted_All_possible_drive_letters_are_already_reserved", resourceCulture);
            }
        }
        
        internal static string DriveHandlerImpl_Mount_CannotMountOnThisDriveLetter {
            get {
                return ResourceManager.GetString("DriveHandlerImpl_Mount_CannotMountOnThisDriveLetter", resourceCulture);
            }
        }
        
        internal static string DriveHandlerImpl_Mount_DeviceIOControl_failed {
            get {
                return ResourceManager.GetString("DriveHandlerImpl_Mount_DeviceIOControl_failed", resourceCulture);
            }
        }
        
        internal static string DriveHandlerImpl_Mount_Drive_handler_failed {
            get {
                return ResourceManager.GetString("DriveHandlerImpl_Mount_Drive_handler_failed", resourceCulture);
            }
        }
        
        internal static string DriveHandlerImpl_Mount_Drive_handler_thread {
            get {
                return ResourceManager.GetString("DriveHandlerImpl_Mount_Drive_handler_thread", resourceCulture);
            }
        }
        
        internal static string DriveHandlerImpl_Mount_Mounting_failed {
            get {
                return ResourceManager.GetString("DriveHandlerImpl_Mount_Mounting_failed", resourceCulture);
            }
        }
        
        internal static string DriveHandlerImpl_UnMount_Int_ForceUnmount_On_Window_closure_openFiles {
            get {
                return ResourceManager.GetString("DriveHandlerImpl_UnMount_Int_ForceUnmount_On_Window_closure_openFiles", resourceCulture);
            }
        }
        
        internal static string DriveHandlerImpl_UnMount_Int_ForceUnmount_On_Window_closure_openFiles_flat {
            get {
                return ResourceManager.GetString("DriveHandlerImpl_UnMount_Int_ForceUnmount_On_Window_closure_openFiles_flat", resourceCulture);
            }
        }
        
        internal static string DriveHandlerImpl_WrongDriverVersion {
            get {
                return ResourceManager.GetString("DriveHandlerImpl_WrongDriverVersion", resourceCulture);
            }
        }
        
        internal static string DriverBuildId_Not_Found_For_Client {
            get {
                return ResourceManager.GetString("DriverBuildId_Not_Found_For_Client", resourceCulture);
            }
        }
        
        internal static string OpenItem_CanSetAttributes_FileAttributes_ {
            get {
                return ResourceManager.GetString("OpenItem_CanSetAttributes_FileAttributes_", resourceCulture);
            }
        }
        
        internal static string OpenItem_CanSetAttributes_FileAttributes_Normal {
            get {
                return ResourceManager.GetString("OpenItem_CanSetAttributes_FileAttributes_Normal", resourceCulture);
            }
        }
        
        internal static string OpenItem_CanSetAttributes_changeTimeUtc__primitive___0__ {
            get {
                return ResourceManager.GetString("OpenItem_CanSetAttributes_changeTimeUtc__primitive___0__", resourceCulture);
            }
        }
        
        internal static string OpenItem_CanSetAttributes_creationTimeUtc__primitive___0__ {
            get {
                return ResourceManager.GetString("OpenItem_CanSetAttributes_creationTimeUtc__primitive___0__", resourceCulture);
            }
        }
        
        internal static string OpenItem_CanSetAttributes_lastWriteTimeUtc__primitive___0__ {
            get {
                return ResourceManager.GetString("OpenItem_CanSetAttributes_lastWriteTimeUtc__primitive___0__", resourceCulture);
            }
        }
        
        internal static string OpenItem_DisposeAsync_Dispose_open_handle_for___0_ {
            get {
                return ResourceManager.GetString("OpenItem_DisposeAsync_Dispose_open_handle_for___0_", resourceCulture);
            }
        }
        
        internal static string OpenItem_SetAttributes_Cannot_change_read_only_flag_for__0__ {
            get {
                return ResourceManager.GetString("OpenItem_SetAttributes_Cannot_change_read_only_flag_for__0__", resourceCulture);
            }
        }
        
        internal static string OpenItem_SetAttributes_Cannot_set_attributes_for_root_folder_ {
            get {
                return ResourceManager.GetString("OpenItem_SetAttributes_Cannot_set_attributes_for_root_folder_", resourceCulture);
            }
        }
        
        internal static string OpenItem_SetAttributes_Cannot_set_attributes_on__0___reason___1_ {
            get {
                return ResourceManager.GetString("OpenItem_SetAttributes_Cannot_set_attributes_on__0___reason___1_", resourceCulture);
            }
        }
        
        internal static string OpenItem_SetAttributes__with__ {
            get {
                return ResourceManager.GetString("OpenItem_SetAttributes__with__", resourceCulture);
            }
        }
        
        internal static string OpenTrackedItem_Rename_Cannot_rename_from_tracked_item__0__to__1___reason___2_ {
            get {
                return ResourceManager.GetString("OpenTrackedItem_Rename_Cannot_rename_from_tracked_item__0__to__1___reason___2_", resourceCulture);
            }
        }
        
        internal static string OpenTrackedItem_SetAttributes__changeTimeUtc_changed_from__0__to__1_ {
            get {
                return ResourceManager.GetString("OpenTrackedItem_SetAttributes__changeTimeUtc_changed_from__0__to__1_", resourceCulture);
            }
        }
        
        internal static string OpenTrackedItem_SetAttributes__creationTimeUtc_changed_from__0__to__1_ {
            get {
                return ResourceManager.GetString("OpenTrackedItem_SetAttributes__creationTimeUtc_changed_from__0__to__1_", resourceCulture);
            }
        }
        
        internal static string OpenTrackedItem_SetAttributes__fileAttributes_changed_from__0__to__1_ {
            get {
                return ResourceManager.GetString("OpenTrackedItem_SetAttributes__fileAttributes_changed_from__0__to__1_", resourceCulture);
            }
        }
        
        internal static string OpenTrackedItem_SetAttributes__lastAccessTimeUtc_changed_from__0__to__1_ {
            get {
                return ResourceManager.GetString("OpenTrackedItem_SetAttributes__lastAccessTimeUtc_changed_from__0__to__1_", resourceCulture);
            }
        }
        
        internal static string OpenTrackedItem_SetAttributes__lastWriteTimeUtc_changed_from__0__to__1_ {
            get {
                return ResourceManager.GetString("OpenTrackedItem_SetAttributes__lastWriteTimeUtc_changed_from__0__to__1_", resourceCulture);
            }
        }
        
        internal static string OpenTrackedItem_SetAttributes_for__0__ {
            get {
                return ResourceManager.GetString("OpenTrackedItem_SetAttributes_for__0__", resourceCulture);
            }
        }
        
        internal static string ScheduleingOverlayRefreshAt_0 {
            get {
                return ResourceManager.GetString("ScheduleingOverlayRefreshAt_0", resourceCulture);
            }
        }
        
        internal static string StartOverlayrRefresh {
            get {
                return ResourceManager.GetString("StartOverlayrRefresh", resourceCulture);
            }
        }
        
        internal static string Updating_Shell_Folder_Overlay {
            get {
                return ResourceManager.GetString("Updating_Shell_Folder_Overlay", resourceCulture);
            }
        }
    }
}
