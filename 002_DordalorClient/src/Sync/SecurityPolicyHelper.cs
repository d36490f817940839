/*
 * Checks whether the CantChangeReason recorded on a tracked file is one that the sync point's
 * enabled AVS or DLP folder-access settings can produce. It collects the possible reasons into a
 * list and then tests the file's reason against it.
 */
using System.Collections.Generic;
using System.Linq;
using Dordalor.Client.Rest.DAS;

namespace Dordalor.Client.Sync
{
    public static class SecurityPolicyHelper
    {
        /// <summary>
        /// Gets a value indicating whether Trackedfile file is restricted due to policy.
        /// </summary>
        public static bool IsPolicyRestrictingTrackedFile(Cache.TrackedFile trackedFile, SyncPoint syncPoint)
        {
            // Returns early when neither policy is enabled, so the AccessViaFolder settings are
            // never read in that case.
            if (!syncPoint.AvsSettings.Enabled && !syncPoint.DlpSettings.Enabled) return false;

            var reasons = new List<Cache.CantChangeReason>();
            var avsSettings = syncPoint.AvsSettings.AccessViaFolder;
            var dlpSettings = syncPoint.DlpSettings.AccessViaFolder;

            // A Disallow on either Restricted or Unrestricted counts as prohibited, while a
            // Disallow on Unclassified counts as waiting in the scan queue.
            if (syncPoint.AvsSettings.Enabled)
            {
                if (avsSettings.Restricted == PolicyReaction.Disallow ||
                    avsSettings.Unrestricted == PolicyReaction.Disallow)
                {
                    reasons.Add(Cache.CantChangeReason.AVSProhibited);
                }

                if (avsSettings.Unclassified == PolicyReaction.Disallow)
                {
                    reasons.Add(Cache.CantChangeReason.InAVSScanQueue);
                }
            }

            if (syncPoint.DlpSettings.Enabled)
            {
                if (dlpSettings.Restricted == PolicyReaction.Disallow ||
                    dlpSettings.Unrestricted == PolicyReaction.Disallow)
                {
                    reasons.Add(Cache.CantChangeReason.DLPProhibited);
                }

                if (dlpSettings.Unclassified == PolicyReaction.Disallow)
                {
                    reasons.Add(Cache.CantChangeReason.InDLPScanQueue);
                }
            }

            // Combined reasons are added only when both policies disallow the same category.
            // Example: AVS Restricted=Disallow with DLP Restricted=Disallow adds AVSProhibited,
            // DLPProhibited and ProhibitedByAVSAndDLP. AVS Restricted=Disallow with only DLP
            // Unrestricted=Disallow adds the first two but not the combined reason.
            if (syncPoint.DlpSettings.Enabled && syncPoint.AvsSettings.Enabled)
            {
                if (avsSettings.Restricted == PolicyReaction.Disallow &&
                    dlpSettings.Restricted == PolicyReaction.Disallow
                    ||
                    avsSettings.Unrestricted == PolicyReaction.Disallow &&
                    dlpSettings.Unrestricted == PolicyReaction.Disallow)
                {

                    reasons.Add(Cache.CantChangeReason.ProhibitedByAVSAndDLP);
                }
                if (avsSettings.Unclassified == PolicyReaction.Disallow &&
                    dlpSettings.Unclassified == PolicyReaction.Disallow)
                {
                    reasons.Add(Cache.CantChangeReason.InAvsAndDlpScanQueue);
                }
            }

            // Duplicates in the list do not matter. A file whose reason is not among the collected
            // ones, including any other enum value, gives false.
            return reasons.Any(reason => reason == trackedFile.CantChangeReason);
        }
    }
}
