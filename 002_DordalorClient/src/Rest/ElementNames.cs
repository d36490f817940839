using Dordalor.Client.Rest.DAS;

// The element names these entities read and write: each is the name of the member it holds, as
// the service's data contracts name them.
namespace Dordalor.Client.Rest
{
    public partial class SyncpointExtendedMetadataSettings
    {
        private const string TagSettingsElementName = "TagSettings";
    }

    public partial class SyncPointTagSettings
    {
        private const string CanViewElementName = "CanView";
        private const string CanAddElementName = "CanAdd";
        private const string CanRemoveElementName = "CanRemove";
        private const string ExtendedMetadataEnabledElementName = "ExtendedMetadataEnabled";
    }

    public partial class FileLock
    {
        private const string StartDateUtcElementName = "StartDateUtc";
        private const string ExpiresAtUtcElementName = "ExpiresAtUtc";
        private const string OwnerUserElementName = "OwnerUser";
        private const string OwnerDeviceElementName = "OwnerDevice";
        private const string OwnerAppElementName = "OwnerApp";
    }

    public partial class FileLockDeleteRequest
    {
        private const string TriggeringActionElementName = "TriggeringAction";
    }

    public partial class FileLockOwnerApp
    {
        private const string IdElementName = "Id";
        private const string NameElementName = "Name";
    }
}

namespace Dordalor.Client.Rest.DAS
{
    public partial class FileExtension
    {
        private const string WcfFileExtensionsName = "FileExtension";
        private const string WcfFileExtensionName = "Extension";
    }

    public partial class SyncScanResult
    {
        private const string WcfSyncScanResultName = "SyncScanResult";
        private const string WcfDasScanResultTypeName = "DasScanResultType";
        private const string WcfDasTypeIdName = "DasTypeId";
    }
}

namespace Dordalor.Client.Rest
{
    /// <summary>
    /// What a sync point request asks the service to include in its reply (the include list of
    /// the request's query).
    /// </summary>
    public partial class SyncPoint
    {
        public const string MOUNTED_FILE_PATH_INCLUDE_KEY = "mountedfilepath";
        public const string OWNER_INCLUDE_KEY = "owner";
        public const string PARTICIPANTS_INCLUDE_KEY = "participants";
        public const string REMOTEWIPE_INCLUDE_KEY = "remotewipe";
        public const string CHILDREN_INCLUDE_KEY = "children";
        public const string LAST_NEWSFEED_EVENT_INCLUDE_KEY = "lastnewsfeedevent";
        public const string ACTIVE_INCLUDE_KEY = "active";
    }

    /// <summary>
    /// What a file, folder or news feed request asks the service to include in its reply.
    /// </summary>
    public partial class File
    {
        public const string HASH_INCLUDE_KEY = "hash";
        public const string LOCK_INCLUDE_KEY = "lock";
        public const string SCANRESULT_INCLUDE_KEY = "scanresult";
    }

    /// <summary>
    /// Query values of a folder restore: whether the folder takes its parent's participants and
    /// whether its files are restored with it.
    /// </summary>
    public partial class RegionalOrchestrationLayer
    {
        public const string USE_PARENT_PARTICIPANTS_TRUE = "true";
        public const string USE_PARENT_PARTICIPANTS_FALSE = "false";
        public const string RESTORE_FILES_TRUE = "true";
        public const string RESTORE_FILES_FALSE = "false";
    }
}
