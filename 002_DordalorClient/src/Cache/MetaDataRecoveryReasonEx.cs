/*
 * Two predicates over a folder's nullable metadata recovery reason; null or any reason not listed
 * makes both return false.
 */
using Dordalor.Client.Cache;

namespace Dordalor.Client.Cache
{
    public static class MetaDataRecoveryReasonEx
    {
        /// <summary>
        /// True for SyncPointNotLoadedOrEmpty, SyncPointPartiallyNotLoadedOrEmpty and
        /// MetadataPartiallyLoaded; MetadataPurged returns false here.
        /// </summary>
        public static bool IsMetadataNotLoadedOrPurged(this MetaDataRecoveryReason? metaDataRecoveryReason)
        {
            switch (metaDataRecoveryReason)
            {
                case MetaDataRecoveryReason.SyncPointNotLoadedOrEmpty:
                case MetaDataRecoveryReason.SyncPointPartiallyNotLoadedOrEmpty: // means that subs were loaded
                case MetaDataRecoveryReason.MetadataPartiallyLoaded:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Accepts the same three reasons as IsMetadataNotLoadedOrPurged plus MetadataPurged.
        /// </summary>
        public static bool ShouldLoadMetadataWhenFolderListed(this MetaDataRecoveryReason? metaDataRecoveryReason)
        {
            switch (metaDataRecoveryReason)
            {
                case MetaDataRecoveryReason.SyncPointNotLoadedOrEmpty:
                case MetaDataRecoveryReason.SyncPointPartiallyNotLoadedOrEmpty: // means that subs were loaded
                case MetaDataRecoveryReason.MetadataPurged:
                case MetaDataRecoveryReason.MetadataPartiallyLoaded:
                    return true;
                default:
                    return false;
            }
        }
    }
}
