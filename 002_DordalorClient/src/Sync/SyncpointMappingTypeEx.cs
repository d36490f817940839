using Dordalor.Client.Rest;

namespace Dordalor.Client.Sync
{
    /// <summary>
    /// Where a sync point of a mapping type may be mapped: on the local disk, in the drive, or both.
    /// </summary>
    public static class SyncpointMappingTypeEx
    {
        public static bool SupportsLocal(this SyncpointMappingType mappingType)
        {
            return (mappingType & SyncpointMappingType.Local) != 0;
        }

        public static bool SupportsDrive(this SyncpointMappingType mappingType)
        {
            return (mappingType & SyncpointMappingType.DordalorDrive) != 0;
        }
    }
}
