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
