/*
 * Pre-share checks for a folder path or a sync point. The sync service's CanShare status is
 * checked first: for policy-inspected statuses the protection details are fetched and turned into
 * a block message or a confirmation, and other failures are shown as alerts. Only after that are
 * the second-layer and certificate authentication prompts shown. Each check returns false at the
 * first refusal, so later prompts are skipped. Service queries for protection details run on the
 * thread pool, and all prompts go through the UILocator.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Threading.Tasks;
using Dordalor.Client.UI.WPF.View;
using Dordalor.Client.Cache;
using Dordalor.Client.Exclude;
using Dordalor.Client.Sync;
using System.Reflection;
using log4net;
using System.ServiceModel;
using Dordalor.Client.Resources;
namespace Dordalor.Client.UI.WPF.Handlers
{
    public static class DisplayShareFolderHandler
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Prompts run in order and stop at the first that returns false, so the certificate prompt
        /// never appears once the second-layer prompt is refused.
        /// </summary>
        public async static Task<bool> CheckSyncPointAuthenticated(UILocator uiLocator, SyncPoint syncPoint)
        {
            if (!uiLocator.PromptFor2ndLayerAuthIfNeeded(syncPoint))
            {
                return false;
            }


            if (!await uiLocator.PromptForCertificateIfNeededAsync(syncPoint))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Hard protection is checked before warnings, and combined cases before single ones, so
        /// each input produces at most one message. For example, DLP protection with an AVS warning
        /// shows only the DLP block and returns false.
        /// </summary>
        private static bool ProcessProtectionState(UILocator uiLocator, string shareName, PolicyProtectionStatusResult policyProtection)
        {
            if (policyProtection.IsDlpProtected && policyProtection.IsAvsProtected)
            {
                // Share names and scan results are wrapped in Bold markup inside the formatted
                // message text.
                uiLocator.ShowMessageWindow(
                    string.Format(Messages.FolderIsDlpAndAvsProtectedNotification, $"<Bold>{shareName}</Bold>", $"<Bold>{policyProtection.DlpScanResult}</Bold>", $"<Bold>{policyProtection.AvsScanResult}</Bold>"),
                    TitleMessages.FolderIsDlpAndAvsProtectedTitle);
                return false;
            }

            if (policyProtection.IsDlpProtected)
            {
                uiLocator.ShowMessageWindow(
                    string.Format(Messages.FolderIsDlpProtectedNotification, $"<Bold>{shareName}</Bold>", $"<Bold>{policyProtection.DlpScanResult}</Bold>"),
                    TitleMessages.FolderIsDlpProtectedTitle);
                return false;
            }

            if (policyProtection.IsAvsProtected)
            {
                uiLocator.ShowMessageWindow(
                    string.Format(Messages.FolderIsAvsProtectedNotification, $"<Bold>{shareName}</Bold>", $"<Bold>{policyProtection.AvsScanResult}</Bold>"),
                    TitleMessages.FolderIsAvsProtectedTitle);
                return false;
            }

            // A warning returns the user's answer, which is true when sharing is confirmed; when
            // no flag is set, the share goes ahead.
            if (policyProtection.IsDlpWarn && policyProtection.IsAvsWarn)
            {
                return uiLocator.AskConfirmation(TitleMessages.FolderIsDlpAndAvsProtectedTitle,
                    string.Format(Messages.FolderIsDlpAndAvsProtectedWarningNotification, $"<Bold>{shareName}</Bold>", $"<Bold>{policyProtection.DlpScanResult}</Bold>", $"<Bold>{policyProtection.AvsScanResult}</Bold>"),
                    Resources.Messages.ShareFolder_Share);
            }

            if (policyProtection.IsDlpWarn)
            {
                return uiLocator.AskConfirmation(TitleMessages.FolderIsDlpProtectedTitle,
                    string.Format(Messages.FolderIsDlpProtectedWarningNotification, $"<Bold>{shareName}</Bold>", $"<Bold>{policyProtection.DlpScanResult}</Bold>"),
                    Resources.Messages.ShareFolder_Share);
            }

            if (policyProtection.IsAvsWarn)
            {
                return uiLocator.AskConfirmation(TitleMessages.FolderIsAvsProtectedTitle,
                    string.Format(Messages.FolderIsAvsProtectedWarningNotification, $"<Bold>{shareName}</Bold>", $"<Bold>{policyProtection.AvsScanResult}</Bold>"),
                    Resources.Messages.ShareFolder_Share);
            }

            return true;
        }

        /// <summary>
        /// Returns true only for True or for a policy-inspected folder that passes or is confirmed;
        /// every other status shows an alert and returns false.
        /// </summary>
        private async static Task<bool> CheckFolderCanShareResult(UILocator uiLocator, CanShareSyncPathStatus canShare, SyncPath syncPath)
        {
            if (canShare == CanShareSyncPathStatus.True)
            {
                return true;
            }
            else if (canShare.IsAny(CanShareSyncPathStatus.DlpProtected, CanShareSyncPathStatus.AvsProtected))
            {
                PolicyProtectionStatusResult policyProtection;
                try
                {
                    // The protection query runs on the thread pool, so the awaiting caller's
                    // thread stays free while the service answers.
                    policyProtection = new PolicyProtectionStatusResult(await Task.Run(() => uiLocator.SyncService.GetFolderProtectionStatusForSharing(syncPath.CalculateOriginalPath())));
                }
                catch (Exception e)
                {
                    log.Error($"Error getting policy status for '{syncPath}'", e);
                    // Any failure of the query is reported as the Unknown status instead of the
                    // real one, and sharing is refused.
                    uiLocator.ShowCanNotShareSyncPointAlertWindow(CanShareSyncPathStatus.Unknown.GetUserFriendlyMessage(syncPath, null), CanShareSyncPathStatus.Unknown);
                    return false;
                }

                // The protection details decide, not the status itself, so a folder flagged
                // DlpProtected can still be shared if the details only warn and the user confirms.
                return ProcessProtectionState(uiLocator, syncPath.OriginalName, policyProtection);
            }
            else if (canShare == CanShareSyncPathStatus.NotAllowedByPolicy)
            {
                // Owner contacts are shown only when the path belongs to a known sync point;
                // otherwise control falls through to the generic alert below.
                var syncPoint = uiLocator.SyncService.GetSyncPointForPath(syncPath.CalculateOriginalPath());
                if (syncPoint != null)
                {
                    string userFriendlyMessage = string.Format(Messages.CanShareSyncPath_NotAllowedByPolicy_WithOwnerContacts, syncPoint.OwnerFirstName, syncPoint.OwnerLastName, syncPoint.OwnerEmailAddress);
                    uiLocator.ShowCanNotShareSyncPointAlertWindow(userFriendlyMessage, canShare);
                    return false;
                }
            }

            // The first exclusion that covers the path, if any, is passed on so the alert text can
            // refer to it; the value is null when none matches.
            Exclusion exclusion = uiLocator.SyncService.GetExclusions().FirstOrDefault(e => e.Excludes(syncPath, true));
            uiLocator.ShowCanNotShareSyncPointAlertWindow(canShare.GetUserFriendlyMessage(syncPath, exclusion), canShare);
            return false;
        }

        /// <summary>
        /// Same decision as for a folder, but keyed by sync point id: NotAllowedByPolicy always
        /// uses the sync point's own owner contacts, and no exclusion lookup is made.
        /// </summary>
        private async static Task<bool> CheckSyncPointCanShareResult(UILocator uiLocator, CanShareSyncPathStatus canShare, SyncPoint syncPoint)
        {
            if (canShare == CanShareSyncPathStatus.True)
            {
                return true;
            }
            else if (canShare.IsAny(CanShareSyncPathStatus.DlpProtected, CanShareSyncPathStatus.AvsProtected))
            {
                PolicyProtectionStatusResult policyProtection;
                try
                {
					policyProtection = new PolicyProtectionStatusResult(await Task.Run(() => uiLocator.SyncService.GetSyncPointProtectionStatusForSharing(syncPoint.Id)));
				}
                catch (Exception e)
                {
                    log.Error($"Error getting policy status for '{syncPoint}'", e);
                    uiLocator.ShowCanNotShareSyncPointAlertWindow(CanShareSyncPathStatus.Unknown.GetUserFriendlyMessage(syncPoint), CanShareSyncPathStatus.Unknown);
                    return false;
                }

                // The sync point's display name is the bolded share name in the messages.
                return ProcessProtectionState(uiLocator, syncPoint.DisplayName, policyProtection);
            }
            else if (canShare == CanShareSyncPathStatus.NotAllowedByPolicy)
            {
                string userFriendlyMessage = string.Format(Messages.CanShareSyncPath_NotAllowedByPolicy_WithOwnerContacts, syncPoint.OwnerFirstName, syncPoint.OwnerLastName, syncPoint.OwnerEmailAddress);
                uiLocator.ShowCanNotShareSyncPointAlertWindow(userFriendlyMessage, canShare);
                return false;
            }

            uiLocator.ShowCanNotShareSyncPointAlertWindow(canShare.GetUserFriendlyMessage(syncPoint.SyncPath, null), canShare);
            return false;
        }

        public async static Task<bool> CheckCanShareAsync(UILocator uiLocator, SyncPath syncPath)
        {
            SyncPoint ownerSyncPoint;
            // Sharing status is checked before authentication, and the path's sync point is
            // authenticated only when one exists, so plain folders skip the prompts.
            var canShare = uiLocator.SyncService.CanShare(syncPath.CalculateOriginalPath(), true, out ownerSyncPoint);
            if (!await CheckFolderCanShareResult(uiLocator, canShare, syncPath))
            {
                return false;
            }

            var existingSyncPoint = uiLocator.SyncService.GetSyncPointForPath(syncPath.CalculateOriginalPath());
            if (existingSyncPoint != null && !await CheckSyncPointAuthenticated(uiLocator, existingSyncPoint))
            {
                return false;
            }

            return true;
        }

        public async static Task<bool> CheckCanShareAsync(UILocator uiLocator, SyncPoint syncPoint)
        {
            SyncPoint ownerSyncPoint;
            // Unlike the path overload, the sync point is always authenticated once its status
            // allows sharing.
            var canShare = uiLocator.SyncService.CanShare(syncPoint.Id, out ownerSyncPoint);
            if (!await CheckSyncPointCanShareResult(uiLocator, canShare, syncPoint))
            {
                return false;
            }

            if (! await CheckSyncPointAuthenticated(uiLocator, syncPoint))
            {
                return false;
            }

            return true;
        }
    }
}
