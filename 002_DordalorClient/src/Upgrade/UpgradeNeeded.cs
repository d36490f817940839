/*
 * Enumerates the upgrade steps the client can need, each with a fixed integer value.
 */
namespace Dordalor.Client.Upgrade
{
    public enum UpgradeNeeded
    {
        /// <summary>
        /// Values run from 5 to 23 with no gaps, so a new step needs its own unused number.
        /// </summary>
        AddSpecialFoldersAsEmbeddedSyncPoints = 5,
        ChangeStateOfModifiedFilesInReadOnlySyncPoints = 6,
        RestrictSyncpointDirsPermissions = 7,
        FixSyncpointDirsPermissions = 8,
        UpgrageToSFSv2 = 9,
        UpgradeSyncpointSetToEU = 10,
        UpgradeStorageEndpointSetToEU = 11,
        UpgradeQuotaSetToEU = 12,
        UpgradeToSyncPointState = 13,
        UpgradeFromWebDriveCache = 14,
        UpgradeToTrackAllItemsInCache = 15,
        UpgradeBandwidthControlSettings = 16,
        UnmapWebDrive = 17,
        UpgradeBandwidthControlSettingsRateLimitEnabled = 18,
        UpgradeNewestEventId = 19,
        RemoveSyncPointStateAddedToDrive = 20,
        UpgradeFromNestedSyncPoints = 21,
        UpgradeToPolicyExclusions = 22,
        FixStateOfExcludeFiles = 23
    }
}
