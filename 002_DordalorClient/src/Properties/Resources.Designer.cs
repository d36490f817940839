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
    }
}
