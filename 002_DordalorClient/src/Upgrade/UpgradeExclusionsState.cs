/*
 * One-time upgrade that runs once both the regular and the policy exclusion sets are ready and
 * repairs the cached state of tracked files that are now excluded. Initialize subscribes once to
 * each readiness message on one fiber. Each handler sets its own flag, and whichever arrives
 * second calls PerformUpgrade, so the work waits for both in either order. The upgrade tracker
 * gates the repair and is marked complete afterwards.
 */
using System;
using System.Text;
using log4net;
using Dordalor.Client.Cache;
using Dordalor.Client.Exclude;
using Dordalor.Client.Hash;
using Dordalor.Client.Sync;

namespace Dordalor.Client.Upgrade
{
    public class UpgradeExclusionsState : IUpgradeExclusionsState
    {
        private readonly ILog log = LogManager.GetLogger(typeof( UpgradeToPolicyExclusions ));
        private ServiceLocator serviceLocator;
        private bool isExclusionsReady = false;
        private bool isPolicyExclusionsReady = false;

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
            var fiber = serviceLocator.Threading.CreateNewFiber(this);
            this.serviceLocator.Exclude.ExclusionsReady.SubscribeOnce(fiber, _ =>
            {
                isExclusionsReady = true;
                if (isPolicyExclusionsReady)
                {
                    PerformUpgrade();
                }
            });
            this.serviceLocator.Exclude.PolicyExclusionsReady.SubscribeOnce(fiber, _ =>
            {
                isPolicyExclusionsReady = true;
                if (isExclusionsReady)
                {
                    PerformUpgrade();
                }
            });
        }

        private void PerformUpgrade()
        {
            if (serviceLocator.Upgrade.UpgradeTracker.IsUpgradeNeeded(UpgradeNeeded.FixStateOfExcludeFiles))
            {
                log.Info("Fixing state of excluded files is performing");
                var logStringBuilder = new StringBuilder();

                // The cache edit runs through the IO executor inside ModifySyncData, and every
                // change is written through syncDataModifier.UpdateRecord.
                serviceLocator.IO.Execute(() => serviceLocator.Cache.SyncDataCache.ModifySyncData(syncDataModifier =>
                {
                    foreach (var trackedFile in serviceLocator.Cache.SyncDataCache.AllTrackedFiles)
                    {
                        IExclusionSet exclusionSet = serviceLocator.Exclude.ExclusionSet;

                        // Only files that the exclusion set excludes (checked as non-directories)
                        // and that are not already Synchronized are rewritten as an empty file:
                        // zero-length hash, length 0, current UTC write time and no ETag.
                        if (exclusionSet.Excludes(trackedFile.SyncPath, false) && trackedFile.SyncState != SyncState.Synchronized)
                        {
                            syncDataModifier.UpdateRecord(trackedFile.SetHash(Sha256Hash.ZERO_LENGTH_FILE)
                                .SetLength(0)
                                .SetLastWriteTimeUtc(serviceLocator.GetUtcNow())
                                .SetETag(null));

                            // Each fixed path gets its own line, newline first and then a tab, so
                            // the header inserted below starts the message.
                            logStringBuilder.Append(string.Format("{1}\t{0}", trackedFile.SyncPath, Environment.NewLine));
                        }
                    }
                }));

                if (logStringBuilder.Length > 0)
                {
                    logStringBuilder.Insert(0, string.Format("Fixed state of following excluded files:"));
                    log.Info(logStringBuilder.ToString());
                }

                serviceLocator.Upgrade.UpgradeTracker.SetUpgradeComplete(UpgradeNeeded.FixStateOfExcludeFiles);
            }
        }
    }
}
