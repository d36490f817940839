/*
 * Gathers the upgrade components and two named channels behind settable properties. Objects yields
 * the upgrade tracker first and then seven other components in a fixed order; the channels and
 * PlatformSpecificUpgraders are not part of it.
 */
using System.Collections;
using System.Collections.Generic;
using Retlang.Channels;
using Dordalor.Client.Threading;

namespace Dordalor.Client.Upgrade
{
    public class UpgradeLocator
    {
        /// <summary>
        /// Both channels are created when the locator is constructed, named from ThreadNames, and
        /// can be replaced through the setter.
        /// </summary>
        public IChannel<object> UpgradeToPolicyExclusionsRequired { get; set; } = new NamedChannel<object>(ThreadNames.UPGRADE_TO_POLICY_EXCLUSIONS_REQUIRED);

        public IChannel<MigrateNestedSyncPoints> MigrateNestedSyncPoints { get; set; } = new NamedChannel<MigrateNestedSyncPoints>(ThreadNames.MIGRATE_NESTED_SYNCPOINTS);

        public IUpgradeTracker UpgradeTracker { get; set; }
        
        public ISyncPointStateXmlUpgrade SyncPointStateXmlUpgrade { get; set; }
        
        public IStorageEndPointSetUpgrade StorageEndPointSetUpgrade { get; set; }
        public IQuotaSetUpgrade QuotaSetUpgrade { get; set; }

        public ISetCantUpload SetCantUpload { get; set; }

        public IBandwidthControlSettingsUpgrade BandwidthControlSettingsUpgrade { get; set; }

        public IUpgradeExclusionsState UpgradeExclusionsState { get; set; }

        public IUpgradeToPolicyExclusions UpgradeToPolicyExclusions { get; set; }

        /// <summary>
        /// Get-only and initially empty; callers add to the list itself, and its items are not
        /// yielded by Objects.
        /// </summary>
        public List<object> PlatformSpecificUpgraders { get; } = new List<object>();

        // NOTE: All locator fields must be of the following type: IInitializable.
        // NOTE: However, you must not add the type to this enumerable.
        public IEnumerable Objects
        {
            // Properties are yielded as they stand, so one that was never set comes out as null.
            get
            {
                yield return UpgradeTracker;
                yield return SyncPointStateXmlUpgrade;
                yield return SetCantUpload;
                yield return StorageEndPointSetUpgrade;
                yield return QuotaSetUpgrade;
                yield return BandwidthControlSettingsUpgrade;
                yield return UpgradeExclusionsState;
                yield return UpgradeToPolicyExclusions;
            }
        }
    }
}
