using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Management;
using System.Threading;
using Dordalor.Client.Bandwidth;
using Dordalor.Client.Cache;
using Dordalor.Client.Drive;
using Dordalor.Client.Exclude;
using Dordalor.Client.Hash;
using Dordalor.Client.InUseNotifications;
using Dordalor.Client.OS;
using Dordalor.Client.Rest;
using Dordalor.Client.Rest.DAS;
using Dordalor.Client.RestExtensions;
using Dordalor.Client.Sync;
using log4net;
using Microsoft.Win32;
using Retlang.Core;
using Retlang.Channels;
using Dordalor.Client.Events;
using Dordalor.Client.Threading;
using Dordalor.Client.WOPI;
using FileLock = Dordalor.Client.Cache.FileLock;
using Group = Dordalor.Client.Sync.Group;
using Participant = Dordalor.Client.Sync.Participant;
using RegionalOrchestrationLayer = Dordalor.Client.Sync.RegionalOrchestrationLayer;
using StorageEndpoint = Dordalor.Client.Sync.StorageEndpoint;
using SyncPoint = Dordalor.Client.Sync.SyncPoint;

namespace Dordalor.Client.Service
{
    using Resources = Dordalor.Client.Properties.Resources;
    /// <summary>
    /// Implementation of the service facade; holds no state of its own beyond cached references
    /// from the service locator and a wait handle used during first installation.
    /// </summary>
    public sealed class SyncService : ISyncService
    {
        /// <summary>
        /// Fraction of total disk capacity below which making an item available offline asks the
        /// user first; 0.1 means a warning once less than 10% would remain free.
        /// </summary>
        private const double MIN_FREE_SPACE_RATIO_TO_INFORM_USER = 0.1;
        private const string SYNPOINT_RELATIVE_URL_PART = "/Files/#home";
        private const string SELECT_IN_ONLINE_BROWSER_URL_PART = "/Files/#select";
        private const int NETWORK_DRIVE_PATH_INDEX = 0;
        private const int SYNCPOINT_PATH_INDEX = 1;
        private static readonly ILog log = LogManager.GetLogger(typeof(SyncService));

        private readonly Events events;
        private readonly IApplicationState applicationState;
        private readonly ServiceLocator serviceLocator;
        private readonly ISyncPointSet syncPointSet;
        private readonly IShareStrategy shareStrategy;
        private readonly IQuotaSet quotaSet;
        private readonly IExclusionSet exclusionSet;
        private readonly ICompanyUsersAndGroups companyUsersAndGroups;
        private readonly ISession session;
        /// <summary>
        /// Manual reset, so once set it stays signalled for every later wait; it is never reset, so
        /// only the first registration can actually block on it.
        /// </summary>
        private readonly EventWaitHandle syncointsReadyWaitHandle = new ManualResetEvent(false);

        /// <summary>
        /// Components are resolved once here, so the service locator must already be populated with
        /// its sync and exclude components before construction.
        /// </summary>
        public SyncService(ServiceLocator serviceLocator, Events events, IApplicationState applicationState)
        {
            this.events = events;
            this.applicationState = applicationState;
            this.serviceLocator = serviceLocator;
            this.syncPointSet = serviceLocator.Sync.SyncPointSet;
            this.shareStrategy = serviceLocator.Sync.ShareStrategy;
            this.quotaSet = serviceLocator.Sync.QuotaSet;
            this.exclusionSet = serviceLocator.Exclude.ExclusionSet;
            this.companyUsersAndGroups = serviceLocator.Sync.CompanyUsersAndGroups;
            this.session = serviceLocator.Sync.Session;
        }

        /// <summary>
        ///     Request application exit.
        /// </summary>
        public CancelExitResult Quit(bool forceQuit = false)
        {
            return this.serviceLocator.Application.Exit(forceQuit);
        }

        /// <summary>
        ///     Pause the Dordalor service.
        /// </summary>
        /// <param name="reason">The reason to pause.</param>
        public void Pause(PauseReason reason = PauseReason.ByUser)
        {
            this.serviceLocator.Threading.Pauser.Pause(reason);
        }

        /// <summary>
        ///     Resume the Dordalor service.
        /// </summary>
        /// <param name="reason">The reason to resume.</param>
        public void Resume(PauseReason reason = PauseReason.ByUser)
        {
            this.serviceLocator.Threading.Pauser.Resume(reason);
        }

        /// <summary>
        ///     Retrieves a SyncPoint using the SyncPointId property.
        /// </summary>
        /// <param name="syncPointId">An unique SyncPoint ID.</param>
        /// <returns>SyncPoint object matching the specified SyncPointId input.</returns>
        public SyncPoint GetSyncPoint(SyncPointId syncPointId)
        {
            // Throws instead of returning null, so every caller that goes through here can rely on
            // a non-null SyncPoint.
            SyncPoint syncPoint;
            if (this.syncPointSet.TryGetById(syncPointId, out syncPoint))
            {
                return syncPoint;
            }
            throw new SyncPointNotFoundException(syncPointId);
        }

        /// <summary>
        ///     Maps a SyncPoint to the local computer. If the SyncPoint is already mapped, this method does nothing.
        /// </summary>
        /// <param name="syncPointId">An unique SyncPoint ID.</param>
        /// <param name="path">The full path of the local folder to map the SyncPoint to or "" for default location.</param>
        /// <returns>SyncPoint object matching the specified SyncPointId input.</returns>
        public SyncPoint Map(SyncPointId syncPointId, string path)
        {
            SyncPoint syncPoint = GetSyncPoint(syncPointId);
            // Already mapped sync points are returned unchanged, which makes repeated Map calls
            // harmless and ignores the new path.
            if (syncPoint.State.IsMapped())
            {
                return syncPoint;
            }
            return this.serviceLocator.Sync.SyncPointStrategy.MapSyncPoint(syncPoint, new SyncPath(path));
        }

        /// <summary>
        ///     Unmaps a SyncPoint from the local computer. If the SyncPoint is already unmapped, this method does nothing.
        /// </summary>
        /// <param name="syncPointId">An unique SyncPoint ID.</param>
        /// <returns>SyncPoint object matching the specified SyncPointId input.</returns>
        public SyncPoint UnMap(SyncPointId syncPointId)
        {
            SyncPoint syncPoint = GetSyncPoint(syncPointId);
            // Checked before the mapped state, so an unmapped sync point still shows the offline
            // notice when there is no connection.
            if (!this.serviceLocator.Sync.Session.Connected)
            {
                events.DisplayNotConnectedToNetwork.Publish(null);
                return syncPoint;
            }
            if (!syncPoint.State.IsMapped())
            {
                return syncPoint;
            }
            // The strategy returns a new SyncPoint instance, which replaces the stale one given to
            // the caller.
            syncPoint = this.serviceLocator.Sync.SyncPointStrategy.UnmapSyncPoint(syncPoint);
            return syncPoint;
        }

        /// <summary>
        /// Checks if a Syncpoint can be unmapped.
        /// </summary>
        /// <param name="syncPointId">An unique SyncPoint ID.</param>
        /// <returns>whether SyncPoint can be unmapped, and when not, a specific reason why can not</returns>
        public CanUnmap CanUnmapSyncPoint(SyncPointId syncPointId)
        {
            return this.serviceLocator.Sync.SyncPointStrategy.CanUnmapSyncPoint(GetSyncPoint(syncPointId));
        }

        /// <summary>
        /// An unknown ID returns false rather than throwing, unlike the methods that use
        /// GetSyncPoint.
        /// </summary>
        public bool ShouldShowDataLossNotification(SyncPointId syncPointId)
        {
            if (!this.syncPointSet.TryGetById(syncPointId, out var syncPoint))
            {
                return false;
            }

            // Drive sync points lose data only while uploads are still pending; mapped folders
            // lose data when a remote wipe is required.
            return
                syncPoint.State.IsDrive() ?
                    IsSyncPointUploading(syncPoint.Id) :
                    syncPoint.IsRemoteWipeRequired;
        }

        /// <summary>
        ///     Delete the SyncPoint.
        /// </summary>
        /// <param name="syncPointId">An unique SyncPoint ID.</param>
        /// <param name="alsoDeleteLocalFolder">true if the local folder should be deleted; otherwise false, meaning that the folder will just be converted to a regular folder.</param>
        public void Delete(SyncPointId syncPointId, bool alsoDeleteLocalFolder)
        {
            SyncPoint syncPoint = GetSyncPoint(syncPointId);
            this.serviceLocator.Sync.SyncPointStrategy.DeleteSyncPoint(syncPoint, alsoDeleteLocalFolder);
        }

        /// <summary>
        ///     Rename the SyncPoint.
        /// </summary>
        /// <param name="syncPointId">An unique SyncPoint ID</param>
        /// <param name="newName">The new name for the SyncPoint.</param>
        /// <returns>SyncPoint object matching the specified SyncPointId input.</returns>
        public SyncPoint Rename(SyncPointId syncPointId, string newName)
        {
            SyncPoint syncPoint = GetSyncPoint(syncPointId);
            // Ordinal, case-sensitive comparison, so changing only the letter case still counts as
            // a rename.
            if (!syncPoint.Name.Equals(newName))
            {
                // Rename returns a new instance; the set must be updated explicitly or the change
                // stays local to this call.
                syncPoint = syncPoint.Rename(newName);
                this.serviceLocator.Sync.SyncPointSet.UpdateSyncPoint(syncPoint);
            }
            return syncPoint;
        }

        /// <summary>
        ///     Checks if a new SyncPoint can be created at the specified path. A SyncPoint can only be created in the default
        ///     SyncPoint location or in the folders to map location.
        /// </summary>
        /// <param name="path">The sync path specifying where to create the new SyncPoint.</param>
        /// <param name="conflictingSyncPoint">
        ///     If CanCreate is set to false, this parameter will contain the SyncPoint that is
        ///     conflicting.
        /// </param>
        /// <returns>
        ///     A status specifying whether the folder can be mapped. If the value is
        ///     CannotMapInsideSyncPoint, the additional out parameter conflictingSyncPoint is set to the value of SyncPoint that
        ///     prevents the create.
        /// </returns>
        public CanMapAtPathStatus CanAdd(string path, out SyncPoint conflictingSyncPoint)
        {
            return this.serviceLocator.Sync.SyncPointStrategy.CanCreateSyncPointAtPath(new SyncPath(path), out conflictingSyncPoint);
        }

        /// <summary>
        ///     Checks if the specified SyncPoint can be mapped to the specified folder.
        /// </summary>
        /// <param name="syncPointId">The id of the sync point to map.</param>
        /// <param name="path">The path to map the SyncPoint to.</param>
        /// <param name="conflictingSyncPoint">
        ///     If CanCreate is set to false, this parameter will contain the SyncPoint that is
        ///     conflicting.
        /// </param>
        /// <returns>
        ///     A status specifying whether the folder can be mapped. If the value is
        ///     CannotMapInsideSyncPoint, the additional out parameter conflictingSyncPoint is set to the value of SyncPoint that
        ///     prevents the create.
        /// </returns>
        public CanMapAtPathStatus CanMap(SyncPointId syncPointId, string path,
            out IEnumerable<SyncPoint> conflictingSyncPoint)
        {
            return this.serviceLocator.Sync.SyncPointStrategy.CanMapSyncPoint(GetSyncPoint(syncPointId),
                new SyncPath(path), out conflictingSyncPoint);
        }

        /// <summary>
        ///     Creates a new SyncPoint at the specified path. A SyncPoint can only be created in the default SyncPoint location or
        ///     in the folders to map location.
        /// </summary>
        /// <param name="path">The path specifying where to create the new SyncPoint.</param>
        /// <returns>SyncPoint object matching the specified path input.</returns>
        public SyncPoint Add(string path)
        {
            return this.serviceLocator.Sync.SyncPointStrategy.CreateSyncPoint(new SyncPath(path), false);
        }

        /// <summary>
        ///     Gets the SyncPoint for a specific local path (the full path to a folder in the file system).
        /// </summary>
        /// <param name="path">The full path to a folder in the local file system. This path must belong to a folder that is inside a SyncPoint for the method to be successful.</param>
        /// <returns>The SyncPoint for the specified path or null if the path was not within a SyncPoint or was not on the local machine.</returns>
        public SyncPoint GetSyncPointForPath(string path)
        {
            return this.syncPointSet.GetSyncPointForPath(new SyncPath(path));
        }

        /// <summary>
        ///     Gets the SyncPoint identified by the specified shortcut path (the full path to the SyncPoint shortcut in the file
        ///     system).
        /// </summary>
        /// <param name="path">The full path where the SyncPoint shortcut is located</param>
        /// <returns>The SyncPoint for the specified path or null if the path was not a path to a SyncPoint shortcut.</returns>
        public SyncPoint GetSyncPointByShortcutPath(string path)
        {
            return this.serviceLocator.Drive.DriveHandler.GetSyncPointByShortcutPath(new SyncPath(path));
        }

        /// <summary>
        ///     Gets the SyncPoint for a specific mapped path (the full path to a mapped folder in the file system).
        /// </summary>
        /// <param name="path">The full path to a mapped folder in the local file system. If the path is not a path to a mapped folder on the current machine, this method returns null.</param>
        /// <returns>The SyncPoint for the specified path or null if the path was not a path to a mapped folder on the machine.</returns>
        public SyncPoint GetSyncPointFromMappedPath(string path)
        {
            return this.syncPointSet.GetSyncPointFromMappedPath(new SyncPath(path));
        }

        /// <summary>
        ///     Shows dialog to add (create) SyncPoint at the specified directory path.
        /// </summary>
        /// <param name="path">The directory where the SyncPoint should be created. If the path is to a file, the containing directory will be used.</param>
        public void DisplayAdd(string path)
        {
            events.DisplayAdd.Publish(path);
        }

        /// <summary>
        ///     Gets the collection of <see cref="SyncPoint" />s.
        /// </summary>
        /// <returns>A collection of SyncPoint objects.</returns>
        public IEnumerable<SyncPoint> GetSyncPoints()
        {
            // Lazy iterator: the underlying set is enumerated only when the caller iterates, so
            // the caller sees its state at that time, not at call time.
            foreach (var syncPoint in this.serviceLocator.Sync.SyncPointSet)
            {
                yield return syncPoint;
            }
        }

        /// <summary>
        ///     Initiates a refresh of the list of the <see cref="SyncPoint" />s.
        /// </summary>
        public void RefreshSyncPoints()
        {
            // Need to do this on a new thread since GetSyncPoints can also raise an event which might lead to a deadlock
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                // Exceptions are logged, not rethrown, because nothing observes the task; without
                // the catch a failure would go unobserved.
                try
                {
                    // Refresh the storage endpoints and THEN the syncpoints
                    this.RefreshStorageEndpointSet(true);
                    // Runs after the blocking endpoint refresh, so sync points are loaded against
                    // an up-to-date endpoint list.
                    syncPointSet.GetSyncPoints();
                }
                catch (Exception exception)
                {
                    log.ErrorFormat(Resources.attempt_to_get_syncpoints_failed, exception.Message);
                }
            });
        }

        /// <summary>
        ///     Schedules a refresh of the list of <see cref="SyncPoint" />s when one isn't already in-progress.
        /// </summary>
        /// <param name="regionalOrchestrationLayerId">Indicates that this refresh was triggered by in-service subscription notification</param>
        public void ScheduleRefreshSyncPoints(int regionalOrchestrationLayerId)
        {
            // Queued on the set's own fiber, so refreshes run one at a time in order with other
            // work on that fiber instead of on the caller's thread.
            serviceLocator.Sync.SyncPointSet.Fiber.Enqueue(() =>
            {
                serviceLocator.Sync.SyncPointSet.GetSyncPoints(regionalOrchestrationLayerId);
            });
        }

        /// <summary>
        ///     Gets the collection of <see cref="StorageEndpoint" />s.
        /// </summary>
        /// <returns>A collection of StorageEndpoint objects.</returns>
        public IEnumerable<StorageEndpoint> GetStorageEndpoints()
        {
            foreach (var storageEndpoint in this.serviceLocator.Sync.StorageEndpointSet)
            {
                yield return storageEndpoint;
            }
        }

        /// <summary>
        ///     Gets the collection of <see cref="RegionalOrchestrationLayer" />s.
        /// </summary>
        /// <returns>A collection of RegionalOrchestrationLayer objects.</returns>
        public IEnumerable<RegionalOrchestrationLayer> GetRegionalOrchestrationLayers()
        {
            foreach (var regionalOrchestrationLayer in this.serviceLocator.Sync.RegionalOrchestrationLayerSet)
            {
                yield return regionalOrchestrationLayer;
            }
        }

        /// <summary>
        ///     Goes to MyDordalor UI in browser.
        /// </summary>
        public string GetMyDordalorUrl()
        {
            // An account over quota is sent to the over-quota page instead of the normal page.
            var part = this.quotaSet.IsDefaultStorageVaultOverQuota
                ? Resources.MYDORDALOR_OVERQUOTA_PAGE_URL_PART
                : Resources.MYDORDALOR_PAGE_URL_PART;

            return this.session.GenerateMyDordalorUrl(part);
        }

        /// <summary>
        ///     Navigates your favorite web browser to the online file browser url for the current account
        /// </summary>
        public string GetOnlineFileBrowserUrl()
        {
            // The same over-quota page takes precedence over the file browser page.
            var part = this.quotaSet.IsDefaultStorageVaultOverQuota
                ? Resources.MYDORDALOR_OVERQUOTA_PAGE_URL_PART
                : Resources.ONLINE_FILE_BROWSER_PAGE_URL_PART;

            return this.session.GenerateMyDordalorUrl(part);
        }

        /// <summary>
        /// Navigates to the customer support site, or the Dordalor Help site if the customer-specific help URL is not assigned.
        /// </summary>
        /// <returns></returns>
        public string GetHelpUrl()
        {
            // A company help URL wins when the policy exists and the URL is neither null nor
            // empty; otherwise the generic help page is used.
            Policy companyPolicy;
            if (this.session.TryGetCompanyPolicy(out companyPolicy))
            {
                var helpUrl = companyPolicy.HelpUrl;
                if (!String.IsNullOrEmpty(helpUrl))
                {
                    return helpUrl;
                }
            }
            return this.session.GenerateMyDordalorUrl(Resources.HELP_PAGE_URL_PART);
        }

        /// <summary>
        /// Navigates to the feedback site or generic ">Dordalor feedback site if <see cref="Policy.FeedbackUrl"> is not assigned.
        /// </summary>
        /// <returns></returns>
        public string GetFeedbackUrl()
        {
            // Same precedence as help: the policy feedback URL, otherwise the platform default.
            Policy companyPolicy;
            if (this.session.TryGetCompanyPolicy(out companyPolicy))
            {
                var feedbackUrl = companyPolicy.FeedbackUrl;
                if (!String.IsNullOrEmpty(feedbackUrl))
                {
                    return feedbackUrl;
                }
            }
            return serviceLocator.Platform.DefaultFeedbackUrl;
        }

        /// <summary>
        ///     Checks whether a local folder specified by the given path can be shared. An underlying parent or child SyncPoint
        ///     will prevent a folder from being shared.
        /// </summary>
        /// <param name="path">The path to the folder to check.</param>
        /// <param name="isDirectory"></param>
        /// <param name="conflictingSyncPoint">
        ///     The conflicting SyncPoint will be set as an out parameter if not null, otherwise it will
        ///     be undefined.
        /// </param>
        /// <returns>Whether the local folder can be shared or if an underlying parent or child SyncPoint is preventing it.</returns>
        public CanShareSyncPathStatus CanShare(string path, bool isDirectory, out SyncPoint conflictingSyncPoint)
        {
            return shareStrategy.CanShare(new SyncPath(path), isDirectory, out conflictingSyncPoint);
        }

        /// <summary>
        ///     Checks whether a syncpoint with given ID can be shared. An underlying parent or child SyncPoint
        ///     will prevent a syncpoint from being shared.
        /// </summary>
        /// <param name="id">The syncpoint id to check.</param>
        /// <param name="conflictingSyncPoint">
        ///     The conflicting SyncPoint will be set as an out parameter if not null, otherwise it will
        ///     be undefined.
        /// </param>
        /// <returns>Whether the local folder can be shared or if an underlying parent or child SyncPoint is preventing it.</returns>
        public CanShareSyncPathStatus CanShare(SyncPointId id, out SyncPoint conflictingSyncPoint)
        {
            return shareStrategy.CanShare(id, out conflictingSyncPoint);
        }

        /// <summary>
        ///     Opens a dialog with different options for sharing the local folder specified by the folder path given.
        /// </summary>
        /// <param name="shortcutOrFolderPath">
        ///     The shortcut or folder path to the folder to share. If the passed in path to the folder is a shortcut, it will be translated to the path it points to.
        /// </param>
        public void DisplayShareFolder(string shortcutOrFolderPath)
        {
            events.DisplayShareFolder.Publish(shortcutOrFolderPath);
        }

        /// <summary>
        ///     Opens a dialog with different options for displaying existing participants on the share of the local folder
        ///     specified by the folder path given.
        /// </summary>
        /// <param name="shortcutOrFolderPath">
        ///     The shortcut or path to the folder to manage participants on. If the passed in path
        ///     to the folder is a shortcut, it will be translated to the path it points to.
        /// </param>
        public void DisplayManageParticipants(string shortcutOrFolderPath)
        {
            // A shortcut path is tried first; a plain folder path is accepted only when it is
            // exactly the root of a sync point, not a folder inside one.
            SyncPoint syncPoint = GetSyncPointByShortcutPath(shortcutOrFolderPath);
            if (syncPoint == null)
            {
                SyncPath syncPath = new SyncPath(shortcutOrFolderPath);
                syncPoint = syncPointSet.GetImmediateSyncPointForPath(syncPath);
                // The null-conditional makes a missing sync point compare unequal, so both "not
                // found" and "found an ancestor" are logged and ignored.
                if (syncPoint?.SyncPath != syncPath)
                {
                    log.Warn(Resources.attempt_to_manage_participants_on_a_non_syncpoint_path + shortcutOrFolderPath);
                    return;
                }
            }
            events.DisplayManageParticipants.Publish(syncPoint);
        }

        /// <summary>
        ///     Checks if participants can be managed for the specified sync path.
        /// </summary>
        /// <param name="shortcutOrFolderPath">
        ///     The shortcut or path for which to check whether participants can be managed. If the passed in path to the folder
        ///     is a shortcut, it will be translated to the path it points to.
        /// </param>
        /// <returns>A value indicating whether participants can be managed, and if not, what the reason is.</returns>
        public CanShareSyncPathStatus CheckCanManageParticipants(string shortcutOrFolderPath)
        {
            // A shortcut resolves to a sync point ID; anything else is checked as a plain path.
            SyncPoint syncPoint = GetSyncPointByShortcutPath(shortcutOrFolderPath);
            if (syncPoint != null)
            {
                return shareStrategy.CanManageParticipants(syncPoint.Id);
            }
            SyncPath path = new SyncPath(shortcutOrFolderPath);
            return shareStrategy.CanManageParticipants(path);
        }

        /// <summary>
        ///     Checks if participants can be managed for the specified SyncPointId.
        /// </summary>
        /// <param name="syncPointId">An unique SyncPoint ID</param>
        /// <returns>A value indicating whether participants can be managed, and if not, what the reason is.</returns>
        public CanShareSyncPathStatus CheckCanManageSyncPointParticipants(SyncPointId syncPointId)
        {
            return shareStrategy.CanManageParticipants(syncPointId);
        }

        /// <summary>
        ///     Creates a SyncPoint for the sharing of the specified folder path and shares it with a list of
        ///     participants.
        /// </summary>
        /// <param name="folderPath">The local path to the folder to share.</param>
        /// <param name="participants">A list of participants to share the folder with.</param>
        /// <returns>The created SyncPoint.</returns>
        public SyncPoint ShareFolder(string folderPath, IEnumerable<Participant> participants)
        {
            return serviceLocator.Sync.ShareStrategy.ShareFolder(new SyncPath(folderPath), participants);
        }

        /// <summary>
        ///     Shares an existing SyncPoint with a list of participants, changing its type to shared SyncPoint.
        /// </summary>
        /// <param name="syncPointId">Id of the SyncPoint to share.</param>
        /// <param name="participants">A list of participants to share the folder with.</param>
        /// <returns>The created SyncPoint.</returns>
        public SyncPoint ShareSyncPoint(SyncPointId syncPointId, IEnumerable<Participant> participants)
        {
            return serviceLocator.Sync.ShareStrategy.ShareSyncPoint(syncPointId, participants);
        }

        /// <summary>
        ///     Returns a list of protection statuses that the folder has with regards to potential sharing.
        /// </summary>
        /// <param name="shortcutOrFolderPath">The path to the folder to check.</param>
        /// <returns>List of protection statuses</returns>
        public IEnumerable<PolicyProtectionStatus> GetFolderProtectionStatusForSharing(string shortcutOrFolderPath)
        {
            // Same shortcut-first resolution as CheckCanManageParticipants.
            SyncPoint syncPoint = GetSyncPointByShortcutPath(shortcutOrFolderPath);
            if (syncPoint != null)
            {
                return shareStrategy.GetSyncPointProtectionStatusForSharing(syncPoint.Id);
            }
            var path = new SyncPath(shortcutOrFolderPath);
            return shareStrategy.GetFolderProtectionStatusForSharing(path);
        }

        /// <summary>
        ///     Returns a list of protection statuses that the syncpoint has with regards to potential sharing.
        /// </summary>
        /// <param name="syncPointId">The id of the SyncPoint to check.</param>
        /// <returns>List of protection statuses</returns>
        public IEnumerable<PolicyProtectionStatus> GetSyncPointProtectionStatusForSharing(SyncPointId syncPointId)
        {
            return shareStrategy.GetSyncPointProtectionStatusForSharing(syncPointId);
        }

        /// <summary>
        /// Returns one DLP status followed by one antivirus status when scanning applies; every
        /// case where scanning does not apply returns a prebuilt list instead.
        /// </summary>
        public IEnumerable<PolicyProtectionStatus> GetProtectionStatus(string path)
        {
            var syncPath = new SyncPath(path);
            var syncPoint = this.syncPointSet.GetSyncPointForPath(syncPath);
            if (syncPoint == null)
            {
                // A path outside any sync point, a file missing from the cache, or a file not yet
                // in the cloud all yield the "unknown" list.
                return PolicyProtectionStatus.NotApplicableUnknownList;
            }
            // When neither DLP nor antivirus scanning is enabled the answer is definite, so the
            // "none" list is returned instead of "unknown".
            if (!syncPoint.DlpSettings.Enabled && !syncPoint.AvsSettings.Enabled)
            {
                return PolicyProtectionStatus.NotApplicableNoneList;
            }
            if (!serviceLocator.Cache.SyncDataCache.TryGetFile(syncPoint, syncPath, out var file))
            {
                return PolicyProtectionStatus.NotApplicableUnknownList;
            }
            if (!file.CloudFileId.HasValue)
            {
                return PolicyProtectionStatus.NotApplicableUnknownList;
            }
            // A file needs a cloud ID before the server can be asked for its scan result.
            var fileWithScanResult = session.GetFileScanResult(syncPoint.Id, file.CloudFileId.Value, true);
            var dlpStatus = GetProtectionStatus(DasType.DLP, syncPoint, fileWithScanResult);
            var avsStatus = GetProtectionStatus(DasType.AVS, syncPoint, fileWithScanResult);
            return new List<PolicyProtectionStatus>() {dlpStatus, avsStatus};
        }

        /// <summary>
        /// Maps one scan result onto the policy reaction for creating a shared link: Disallow
        /// becomes Protected, Warn becomes Warn, anything else becomes None.
        /// </summary>
        private PolicyProtectionStatus GetProtectionStatus(DasType dasType, SyncPoint syncPoint, Rest.File fileWithScanResult)
        {
            var settings = dasType == DasType.DLP ? syncPoint.DlpSettings : syncPoint.AvsSettings;
            // A file with no scan results, or no result for this scan type, is reported as
            // NotApplicable rather than as an unprotected result.
            if (fileWithScanResult.DasScanResults == null)
            {
                return new PolicyProtectionStatus(dasType, DasScanResultType.NotApplicable,
                    PolicyProtectionState.None);
            }
            var scanResult = fileWithScanResult.DasScanResults.FirstOrDefault(r => r.DasTypeId == dasType);
            if (scanResult == null)
            {
                return new PolicyProtectionStatus(dasType, DasScanResultType.NotApplicable,
                    PolicyProtectionState.None);
            }
            // Scan result types not listed here fall through to None while keeping the reported
            // result type.
            switch (scanResult.DasScanResultType)
            {
                case DasScanResultType.Sensitive:
                    if (settings.CreateSharedLink.Restricted == PolicyReaction.Disallow)
                    {
                        return new PolicyProtectionStatus(dasType, scanResult.DasScanResultType,
                            PolicyProtectionState.Protected);
                    }
                    if (settings.CreateSharedLink.Restricted == PolicyReaction.Warn)
                    {
                        return new PolicyProtectionStatus(dasType, scanResult.DasScanResultType,
                            PolicyProtectionState.Warn);
                    }
                    break;
                case DasScanResultType.Insensitive:
                    if (settings.CreateSharedLink.Unrestricted == PolicyReaction.Disallow)
                    {
                        return new PolicyProtectionStatus(dasType, scanResult.DasScanResultType,
                            PolicyProtectionState.Protected);
                    }
                    if (settings.CreateSharedLink.Unrestricted == PolicyReaction.Warn)
                    {
                        return new PolicyProtectionStatus(dasType, scanResult.DasScanResultType,
                            PolicyProtectionState.Warn);
                    }
                    break;
                case DasScanResultType.Unclassified:
                    if (settings.CreateSharedLink.Unclassified == PolicyReaction.Disallow)
                    {
                        return new PolicyProtectionStatus(dasType, scanResult.DasScanResultType,
                            PolicyProtectionState.Protected);
                    }
                    if (settings.CreateSharedLink.Unclassified == PolicyReaction.Warn)
                    {
                        return new PolicyProtectionStatus(dasType, scanResult.DasScanResultType,
                            PolicyProtectionState.Warn);
                    }
                    break;
            }
            return new PolicyProtectionStatus(dasType, scanResult.DasScanResultType, PolicyProtectionState.None);
        }

        /// <summary>
        ///     Opens a dialog with different options for sharing the local file or creating a link.
        /// </summary>
        /// <param name="path">The path to the file that contains the share link to share.</param>
        public void DisplayShareFileUrl(string path)
        {
            events.DisplaySharableLink.Publish(path);
        }

        /// <summary>
        ///     Returns the URL for opening the Office File Browser to see the contents of the specified path with the
        ///     specific file selected.
        /// </summary>
        /// <remarks>
        ///     If the item referenced by the <paramref name="fileOrFolderPath" /> is not inside a Dordalor SyncPoint, it
        ///     will still open the browser, but an error message might be displayed asking for an account association.
        /// </remarks>
        /// <param name="fileOrFolderPath">
        ///     The local path to the item for which to return the online URL. If this path is null,
        ///     empty string or an Exception will be thrown.
        /// </param>
        /// <returns>The URL to the given path.</returns>
        /// <exception cref="ArgumentNullException">Thrown if the <paramref name="fileOrFolderPath" /> is null or empty.</exception>
        public string GetSelectInOnlineBrowserUrl(string fileOrFolderPath)
        {

            // Throws instead of returning a URL when the path is outside every sync point.
            var syncPath = new SyncPath(fileOrFolderPath);
            SyncPoint syncPoint = this.syncPointSet.GetSyncPointForPath(syncPath);
            if (syncPoint == null)
            {
                throw new NotPartOfASyncPointException(fileOrFolderPath);
            }
            // The online browser path is built relative to the root sync point, so nested sync
            // points resolve inside their root.
            SyncPoint rootSyncPoint = this.syncPointSet.GetRootSyncPoint(syncPoint);
            var part = Resources.SELECT_IN_ONLINE_BROWSER_URL_PART + PathUtil.GetOFBPath(rootSyncPoint, syncPoint, syncPath, Resources.EMPTY_STRING);
            return this.session.GenerateMyDordalorUrl(part);
        }

        /// <summary>
        ///     Defines the url that will be returned for the SelectGetOnlineLocationUrlSelect method.
        /// </summary>
        /// <param name="path">
        ///     The path to the file that should be opened online. The file must live inside a SyncPoint to be
        ///     recognized.
        /// </param>
        /// <param name="action">Specifies whether the file should be opened for viewing or for editing.</param>
        /// <returns>The URL to open the file in Office Online.</returns>
        public string GetOpenFileInOfficeOnlineUrl(string path, WopiOpenFileAction action, WopiFileLockCase fileLockCase)
        {
            // The WOPI strategy returns only the relative part; the session turns it into an
            // absolute account URL.
            var part = this.serviceLocator.WOPI.WopiStrategy.GetOpenFileInOfficeOnlineUrl(new SyncPath(path), action, fileLockCase);
            return this.session.GenerateMyDordalorUrl(part);
        }

        /// <summary>
        /// Defines whether the file can be opened in Office Online.
        /// </summary>
        /// <param name="path">A path to the file.</param>
        /// <returns>A response that specifies whether the file can be opened in Office Online.</returns>
        public CanOpenFileInOfficeOnlineResult CanOpenFileInOfficeOnline(string path)
        {
            return this.serviceLocator.WOPI.WopiStrategy.CanOpenFileInOfficeOnline(new SyncPath(path));
        }

        /// <summary>
        /// Defines whether the file can be opened in Office Online, and if possible opens it.
        /// </summary>
        /// <param name="path">A path to the file.</param>
        public void RequestOpenFileInOfficeOnline(string path, WopiOpenFileAction action)
        {
            FileLock fileLock;
            // A file with no cached lock is opened straight away as unlocked; only the cache is
            // consulted, so a lock taken elsewhere but not cached yet is not seen.
            if (!this.serviceLocator.Sync.FileLockStrategy.TryGetCachedFileLock(new SyncPath(path), out fileLock))
            {
                this.events.OpenFileInOfficeOnline.Publish(new OpenFileInOfficeOnlineEventArgs(path, action, WopiFileLockCase.Unlocked));
            }
            else
            {
                // At this point we know that the file is locked. One of the following would be true:
                // * File locked by this computer in Dordalor Web or Dordalor Drive
                // * File locked by this computer in Office Online session
                // * File locked by another computer in Dordalor Web or Dordalor Drive
                // * File locked by another computer in Office Online session

                if (fileLock.GetOrigin(serviceLocator) == FileLockOrigin.OfficeOnline)
                {
                    var eventData = new OpenFileInOfficeOnlineEventArgs(path, action, WopiFileLockCase.AlreadyLockedInOfficeOnline);
                    this.events.OpenFileInOfficeOnline.Publish(eventData);
                }
                else
                {
                    var eventData = new RequestOpenFileInOfficeOnlineEventArgs(path, action);
                    this.events.DisplayLockedFileOpeningInOfficeOnlineUI.Publish(eventData);
                }
            }
        }

        /// <summary>
        /// Opens the file in Office Online.
        /// </summary>
        /// <param name="path">A path to the file.</param>
        /// <param name="action">Specifies whether the file should be opened for viewing or for editing.</param>
        public void OpenFileInOfficeOnline(string path, WopiOpenFileAction action, WopiFileLockCase wopiFileLockCase)
        {
            this.events.OpenFileInOfficeOnline.Publish(new OpenFileInOfficeOnlineEventArgs(path, action, wopiFileLockCase));
        }

        public void CloseFileInOffice(string path, bool closeAppIfNoOpenFiles)
        {
            // A path not open locally is ignored silently.
            var fileInUse = this.serviceLocator.InUseNotifications.InUseTracker.FindLocalFileInUse(new SyncPath(path));
            if (fileInUse == null)
            {
                return;
            }

            this.serviceLocator.InUseNotifications.FileVersionController.CloseFile(fileInUse, closeAppIfNoOpenFiles);
        }

        public void SwitchToLatestVersion(string path, bool shouldSaveLocalChanges)
        {
            var fileInUse = this.serviceLocator.InUseNotifications.InUseTracker.FindLocalFileInUse(new SyncPath(path));

            if (fileInUse == null)
            {
                return;
            }

            this.serviceLocator.InUseNotifications.FileVersionController.SwitchToLatestVersion(fileInUse, shouldSaveLocalChanges);
        }

        /// <summary>
        /// Gets information about the file in use on the current machine.
        /// </summary>
        /// <param name="path">The path to the file.</param>
        /// <returns>FileInUse object when there is a file in use; otherwise - null. </returns>
        public FileInUse FindLocalFileInUse(string path)
        {
            return this.serviceLocator.InUseNotifications.InUseTracker.FindLocalFileInUse(new SyncPath(path));
        }

        /// <summary>
        /// Gets a <see cref="FileInUse"/> object that provides a summary of the device and user in possession of the file on the account.
        /// </summary>
        /// <param name="path">The path to the file.</param>
        /// <returns>An IEnumerable of FileInUse objects that contain information about devices with the file open on the account.</returns>
        public IEnumerable<FileInUse> GetFileInUseInformation(string path)
        {
            return this.serviceLocator.InUseNotifications.InUseTracker.GetFileInUseInformation(new SyncPath(path));
        }

        /// <summary>
        ///     Excludes a given type from a given folder path. Can be used to exclude a file specified type, or a directory,
        ///     specified type.
        /// </summary>
        /// <param name="exclusionType">The type of objects to exclude.</param>
        /// <param name="path">The path on which to exclude the given type.</param>
        public void Exclude(ExclusionType exclusionType, string path)
        {
            // Translates the exclusion set's nested exceptions into the public ones that callers
            // and ExcludeWithErrorNotification catch.
            try
            {
                this.exclusionSet.Add(path, exclusionType);
            }
            catch (ExclusionSetBase.CanNotExcludeDefaultSyncpointLocationException)
            {
                throw new CanNotExcludeDefaultSyncpointLocationException();
            }
            catch (ExclusionSetBase.CanNotExcludeInFoldersToMapLocationException)
            {
                // Can't determine the sync point path here. It is the caller's responsibility to resubmit to exclusion with the correct sync point.
                throw new CanNotExcludeInFoldersToMapLocationException(path);
            }
        }

        /// <summary>
        ///     Attempts to exclude a given type from a given folder path. Can be used to exclude a file specified type, or a
        ///     directory,
        ///     specified type.
        /// </summary>
        /// <param name="exclusionType">The type of objects to exclude.</param>
        /// <param name="path">The path on which to exclude the given type.</param>
        public void ExcludeWithErrorNotification(ExclusionType exclusionType, string path)
        {
            // Turns the two refusal exceptions into UI notifications; any other exception still
            // propagates.
            try
            {
                this.Exclude(exclusionType, path);
            }
            catch (CanNotExcludeDefaultSyncpointLocationException)
            {
                this.DisplayCanNotExcludeDefaultSyncpointLocation();
            }
            catch (CanNotExcludeInFoldersToMapLocationException)
            {
                this.DisplayCanNotExcludeInFoldersToMapLocation(path);
            }
        }

        /// <summary>
        ///     Check if a given type from a given folder path can be excluded. Can be used to exclude a file specified type, or a
        ///     directory,
        ///     specified type.
        /// </summary>
        /// <param name="exclusionType">The type of objects to exclude.</param>
        /// <param name="path">The path on which to exclude the given type.</param>
        public CanExcludePath CanExclude(string path, ExclusionType exclusionType)
        {
            return this.exclusionSet.CanExclude(path, exclusionType);
        }

        /// <summary>
        /// Returns true only when exclusion is allowed; every refusal shows its notification and
        /// returns false. An unknown enum value throws so new reasons are not ignored silently.
        /// </summary>
        private bool VerifyCanExcludeOrNotify(string path, bool isDirectory)
        {
            ExclusionType exclusionType = isDirectory ? ExclusionType.IndividualFolder : ExclusionType.IndividualFile;
            var canExcludeFile = CanExclude(path, exclusionType);
            switch (canExcludeFile)
            {
                case CanExcludePath.True:
                    return true;
                case CanExcludePath.WithinBackupFolder:
                    this.DisplayCanNotExcludeInFoldersToMapLocation(path);
                    break;
                case CanExcludePath.DefaultSyncpointLocation:
                    this.DisplayCanNotExcludeDefaultSyncpointLocation();
                    break;
                default:
                    // Reached only for CanExcludePath values added later without a case here.
                    throw new ArgumentOutOfRangeException(string.Format(Resources.unrecognized_CanExcludePathEnum, canExcludeFile));
            }
            return false;
        }

        /// <summary>
        ///     Displays the UI to exclude a specific file.
        /// </summary>
        /// <param name="path">The path of the file to exclude.</param>
        public void DisplayExcludeFile(string path)
        {
            if (VerifyCanExcludeOrNotify(path,false))
            {
                events.DisplayExcludeFile.Publish(path);
            }
        }

        /// <summary>
        ///     Display user notification that the requested path can not be excluded since it is a default SyncPoint location.
        /// </summary>
        public void DisplayCanNotExcludeDefaultSyncpointLocation()
        {
            events.DisplayCanNotExcludeDefaultSyncpointLocation.Publish(null);
        }

        /// <summary>
        ///     Display user notification that the requested path can not be excluded since it is a in folder to map.
        /// </summary>
        public void DisplayCanNotExcludeInFoldersToMapLocation(string path)
        {
            events.DisplayCanNotExcludeInFoldersToMapLocation.Publish(path);
        }

        /// <summary>
        ///     Removes the exclusion objects with the given IDs.
        /// </summary>
        /// <remarks>
        ///     This method will check that the caller had based its change on the system state. This check is done by supplying
        ///     an expected result. In the case where the exclusions owned by other callers interferes with the change, the change
        ///     will not be performed and the function will return false to notify the caller to retry.
        /// </remarks>
        /// <param name="exclusionIdsToRemove">ID list of Exclusion objects to remove</param>
        /// <param name="expectedRemainingExclusionIds">Expected result set after the change is performed.</param>
        public void RemoveExclusions(IEnumerable<int> exclusionIdsToRemove, IEnumerable<int> expectedRemainingExclusionIds)
        {
            // The set compares the expected remaining IDs with the actual result; a mismatch means
            // another caller changed the exclusions, so the change is rejected and reported as a
            // concurrency error.
            if (!serviceLocator.Exclude.ExclusionSet.RemoveExclusions(exclusionIdsToRemove, expectedRemainingExclusionIds))
            {
                throw new ConcurrencyException(Resources.exclusion_set_change_is_conflicting_with_another_caller);
            }
        }

        /// <summary>
        ///     Gets a collection of Exclusion objects.
        /// </summary>
        public IEnumerable<Exclusion> GetExclusions()
        {
            // Copied into an array so the caller gets a snapshot that later changes to the set do
            // not affect.
            return serviceLocator.Exclude.ExclusionSet.ToArray();
        }

        /// <summary>
        ///     Check if a given folder path is excluded.
        /// </summary>
        /// <param name="path">The path on which to check whether it is excluded.</param>
        /// <param name="isDirectory">A value indicating whether path denotes a directory.</param>
        /// <returns>true if the exclude directory exist in the exclusion list</returns>
        public bool IsExcluded(string path, bool isDirectory)
        {
            return serviceLocator.Exclude.ExclusionSet.Excludes(new SyncPath(path), isDirectory);
        }

        /// <summary>
        ///     Returns the DordaLor OS state of the given SyncPoint or file.
        /// </summary>
        public FileSystemItemState GetStatus(string path, bool isDirectory = false)
        {
            return this.serviceLocator.OS.FileSystemItemStateController.GetState(new SyncPath(path), isDirectory);
        }

        /// <summary>
        ///     Returns the the data that should be displayed on the "about" window.
        /// </summary>
        public TransferInformation GetTransferInformation()
        {
            return this.applicationState.GetCurrentState();
        }

        public void UpdateCredentials(Guid machineId, System.Security.SecureString machineToken,
            DateTime machineTokenValidUntilUtc)
        {
            // Read before the settings below are written, because writing them marks the machine
            // as registered.
            bool firstTimeInstalling = !this.serviceLocator.Settings.RegistrySettings.IsRegistered();

            this.serviceLocator.Settings.RegistrySettings.MachineId = machineId;
            this.serviceLocator.Settings.RegistrySettings.MachineToken = machineToken;
            this.serviceLocator.Settings.RegistrySettings.MachineTokenValidUntilUtc = machineTokenValidUntilUtc;
            this.serviceLocator.Settings.RegistrySettings.InstallationType = InstallType.InstallSyncp;

            if (firstTimeInstalling)
            {
                // The default sync point folder has to exist before login starts creating sync
                // points in it.
                if (!Directory.Exists(this.serviceLocator.Settings.RegistrySettings.DefaultSyncPointLocation.CalculateOriginalPath()))
                {
                    Directory.CreateDirectory(this.serviceLocator.Settings.RegistrySettings.DefaultSyncPointLocation.CalculateOriginalPath());
                }

                // Subscribed before the setup message is published, so a SyncPointsReady raised
                // quickly is not missed.
                serviceLocator.Sync.SyncPointsReady.SubscribeOnProducerThreads((message) =>
                {
                    syncointsReadyWaitHandle.Set();
                });

                // Kick off login process.
                serviceLocator.Events.SetUpCompletedMessage.Publish(new SetUpCompletedMessage());
                // Blocks with no timeout until sync points are ready, so the call does not return
                // if they never are.
                syncointsReadyWaitHandle.WaitOne(); // Wait until the SyncPointsReady event is raised
            }
            else
            {
                // Already registered machines only log in again with the new credentials.
                session.ReLogin();
            }
        }

        /// <summary>
        ///     Returns the the paths that are currently in the upload queue.
        /// </summary>
        public IEnumerable<PathAndSize> GetUploadQueue()
        {
            // Each upload entry reports the path of its first tracked file; an entry with no
            // tracked files makes First throw.
            return this.serviceLocator.Upload.Uploader.UploadQueue
                .Select(
                    x =>
                        new PathAndSize(x.TrackedFiles.First().SyncPath.CalculateOriginalPath(),
                            x.Length));
        }

        /// <summary>
        ///     Returns the the paths that are currently in the download queue.
        /// </summary>
        public IEnumerable<PathAndSize> GetDownloadQueue()
        {
            // Files whose cloud length is not known yet are reported as size 0.
            return serviceLocator.Download.DownloadController.DownloadQueue
                .Select(
                    x =>
                        new PathAndSize(x.SyncPath.CalculateOriginalPath(),
                            x.CloudLength ?? 0));
        }

        /// <summary>
        ///     Retrieves the quota for the primary SyncPoint.
        /// </summary>
        public Sync.Quota GetQuota()
        {
            return this.GetDefaultStorageEndpointQuota();
        }

        public void UnlinkAccount(bool skipUnlinkMachineWhenNetworkOff = false)
        {
            this.serviceLocator.OS.ShellIntegration.CleanupShellShortcuts();
            // An unset machine ID means the machine was never registered, so there is nothing to
            // delete on the server.
            if (this.serviceLocator.Settings.RegistrySettings.MachineId != default(Guid))
            {
                this.session.DeleteMachine(this.serviceLocator.Settings.RegistrySettings.MachineId, true, skipUnlinkMachineWhenNetworkOff);
            }
        }
        
        /// <summary>
        /// Erases cache, mappings and settings; then exits with COMPLETE_RESET exit code.
        /// </summary>
        /// <param name="logMessage">A message with detailed information about the reason for performing this action</param>
        public void ResetDataStore(string logMessage)
        {
            // Runs under the IO fiber lock so the reset does not overlap other data store work;
            // the message is passed for logging.
            this.serviceLocator.IO.Fiber.LockAndRun(logMessage, this.serviceLocator.IO.DataStore.Reset);
        }

        /// <summary>
        ///     Gets the policy for the default storage vault.
        /// </summary>
        public Policy GetCompanyPolicy()
        {
            return session.CompanyPolicy;
        }

        /// <summary>
        ///     Get absolute Url to browse SyncPoint
        /// </summary>
        /// <param name="browseSyncpointDetails">element of <see cref="BrowseSyncpointDetails"/></param>
        public string GetBrowseSyncPointUrl(BrowseSyncpointDetails browseSyncpointDetails)
        {
            // A missing root means the sync point is no longer in the set, reported like an
            // unknown ID.
            SyncPoint rootSyncpoint = this.syncPointSet.GetRootSyncPoint(browseSyncpointDetails.Syncpoint);
            if (rootSyncpoint != null)
            {
                var part = Resources.SELECT_IN_ONLINE_BROWSER_URL_PART + PathUtil.GetOFBPath(rootSyncpoint, browseSyncpointDetails.Syncpoint, null,
                    browseSyncpointDetails.PathDetails);
                return session.GenerateMyDordalorUrl(part);
            }
            throw new SyncPointNotFoundException(browseSyncpointDetails.Syncpoint.Id);
        }

        /// <summary>
        ///     Sets the security token for a specified storage endpoint.
        /// </summary>
        /// <param name="storageEndpointId">An unique storage endpoint ID.</param>
        /// <param name="token">A security token.</param>
        public void SetStorageEndpointToken(Guid storageEndpointId, string token)
        {
            serviceLocator.Sync.StorageEndpointSet.SetStorageEndpointToken(storageEndpointId, token);
        }

        /// <summary>
        ///     Gets the security token for a specified storage endpoint.
        /// </summary>
        /// <param name="storageEndpointId">An unique storage endpoint ID.</param>
        /// <returns>A security token</returns>
        public string GetStorageEndpointToken(Guid storageEndpointId)
        {
            return this.serviceLocator.Sync.StorageEndpointSet.GetStorageEndpointToken(storageEndpointId);
        }

        /// <summary>
        ///     Sends an email with a confirmation code to a recipient.
        /// </summary>
        /// <param name="storageEndpointId">An unique storage endpoint ID.</param>
        /// <param name="syncPointId">A sync point ID</param>
        public void SendExternalUserConfirmationCodeEmail(Guid storageEndpointId, SyncPointId syncPointId)
        {
            // Each endpoint call below turns the web client's nested exceptions into public ones
            // and appends the endpoint ID to the message.
            try
            {
                serviceLocator.Sync.StorageEndpointSet.SendExternalUserConfirmationCodeEmail(storageEndpointId, syncPointId);
            }
            catch (StorageEndpointWebServicesClient.NoConnection)
            {
                throw new NoConnectionException(Resources.no_connection_to_the_server + storageEndpointId);
            }
        }

        /// <summary>
        ///     Sets the storage endpoint security token using the given password.
        /// </summary>
        /// <remarks>
        ///     This method is typically used to retrieve a security token after a previous exception was raised that
        ///     indicates that a token is required for authentication.
        /// </remarks>
        /// <param name="storageEndpointId">An unique storage endpoint ID.</param>
        /// <param name="password">The password to use when retrieving the token</param>
        /// <exception cref="InvalidPasswordException">If the given password is invalid.</exception>
        public void ObtainAndSetStorageEndpointTokenViaPassword(Guid storageEndpointId, string password)
        {
            try
            {
                serviceLocator.Sync.StorageEndpointSet.ObtainAndSetTokenViaPassword(storageEndpointId, password);
            }
            catch (StorageEndpointWebServicesClient.BadPassword)
            {
                throw new InvalidPasswordException(Resources.bad_password_provided_for_endpoint + storageEndpointId);
            }
            catch (StorageEndpointWebServicesClient.NoConnection)
            {
                throw new NoConnectionException(Resources.no_connection_to_the_server + storageEndpointId);
            }
        }

        /// <summary>
        ///     Retrives token access cookie from storage endpoint.
        /// </summary>
        /// <param name="storageEndpointId">An unique storage endpoint ID</param>
        /// <returns>Token</returns>
        public string ObtainStorageEndpointCookie(Guid storageEndpointId)
        {
            try
            {
                return serviceLocator.Sync.StorageEndpointSet.GetStorageEndpointCookie(storageEndpointId);
            }
            catch (StorageEndpointWebServicesClient.NoConnection)
            {
                throw new NoConnectionException(Resources.no_connection_to_the_server + storageEndpointId);
            }
        }

        /// <summary>
        ///     Determines whether confirmation code is valid.
        /// </summary>
        /// <param name="storageEndpointId">An unique storage endpoint ID.</param>
        /// <param name="confirmationCode">Confirmation code</param>
        /// <returns>True for valid code, otherwise false</returns>
        public bool ValidateConfirmationCode(Guid storageEndpointId, string confirmationCode)
        {
            try
            {
                return serviceLocator.Sync.StorageEndpointSet.ValidateConfirmationCode(storageEndpointId, confirmationCode);
            }
            catch (StorageEndpointWebServicesClient.NoConnection)
            {
                throw new NoConnectionException(Resources.no_connection_to_the_server + storageEndpointId);
            }
        }

        /// <summary>
        ///     Obtains the storage endpoint token using the given confirmation code and password.
        /// </summary>
        /// <remarks>
        ///     This method is typically used by external user after receiving confirmation code by email to storage endpoint
        ///     security token after user opened link in sharing email.
        /// </remarks>
        /// <param name="storageEndpointId">An unique storage endpoint ID.</param>
        /// <param name="confirmationCode">Confirmation code</param>
        /// <param name="password">The password to use when retrieving the token</param>
        /// <exception cref="InvalidPasswordException">If the given password is invalid.</exception>
        public void ObtainAndSetStorageEndpointTokenViaConfirmationCode(Guid storageEndpointId, string confirmationCode,
            string password)
        {
            try
            {
                serviceLocator.Sync.StorageEndpointSet.ObtainAndSetTokenViaConfirmationCode(storageEndpointId,
                    confirmationCode, password);
            }
            catch (StorageEndpointWebServicesClient.BadPassword)
            {
                // A rejected confirmation code arrives from the client as BadPassword and is
                // reported as an invalid password.
                throw new InvalidPasswordException(Resources.bad_confirmation_code_provided_for_endpoint + storageEndpointId);
            }
            catch (StorageEndpointWebServicesClient.NoConnection)
            {
                throw new NoConnectionException(Resources.no_connection_to_the_server + storageEndpointId);
            }
        }

        /// <summary>
        /// Nothing is disposed: the components belong to the service locator and the wait handle
        /// stays open.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        ///     Gets the collection of users for the account.
        /// </summary>
        /// <returns>A collection of User objects.</returns>
        public IEnumerable<string> GetCompanyUsersEmail()
        {
            return this.companyUsersAndGroups.GetCompanyUsersEmail();
        }

        /// <summary>
        ///     Gets the collection of users for the account.
        /// </summary>
        /// <returns>A collection of User objects.</returns>
        public IEnumerable<User> GetCompanyUsers()
        {
            return this.companyUsersAndGroups.GetCompanyUsers();
        }

        /// <summary>
        ///     Gets the collection of groups for the account.
        /// </summary>
        /// <returns>A collection of Group objects.</returns>
        public IEnumerable<Group> GetCompanyGroups()
        {
            return this.companyUsersAndGroups.GetCompanyGroups();
        }

        /// <summary>
        ///     Gets a list of the user names and email addresses for a specified number of users matching the keyword.
        /// </summary>
        /// <param name="keyword">The keyword to search the user names.</param>
        /// <param name="count">The amount of maximum results to return.</param>
        /// <returns>A collection of keywords that matched.</returns>
        public IEnumerable<UserSuggestResult> GetCompanyUserSuggestions(string keyword, int count)
        {
            return this.companyUsersAndGroups.GetCompanyUserSuggestions(keyword, count);
        }

        /// <summary>
        ///     Gets a list of the group names for a specified number of groups matching the keyword.
        /// </summary>
        /// <param name="keyword">The keyword to search the group names.</param>
        /// <param name="count">The amount of maximum results to return.</param>
        /// <returns>A collection of keywords that matched.</returns>
        public IEnumerable<Group> GetCompanyGroupSuggestions(string keyword, int count)
        {
            return this.companyUsersAndGroups.GetCompanyGroupSuggestions(keyword, count);
        }

        /// <summary>
        ///     Retrieves the default storage endpoint quota for the primary SyncPoint.
        /// </summary>
        public Sync.Quota GetDefaultStorageEndpointQuota()
        {
            return this.quotaSet.GetDefaultStorageEndpointQuota();
        }

        /// <summary>
        ///     Retrieves the quotas of all owned storage endpoints for the account.
        /// </summary>
        public IEnumerable<Sync.Quota> GetOwnedStorageEndpointsQuota()
        {
            // Lazy iterator: the quota set is read only when the caller enumerates.
            foreach (var quota in this.serviceLocator.Sync.QuotaSet.GetOwnedStorageEndpointsQuota())
            {
                yield return quota;
            }
        }

        /// <summary>
        ///     Gets the collection of quotas of all shared storage endpoints for the account.
        /// </summary>
        public IEnumerable<Sync.Quota> GetSharedStorageEndpointsQuota()
        {
            foreach (var quota in this.serviceLocator.Sync.QuotaSet.GetSharedStorageEndpointsQuota())
            {
                yield return quota;
            }
        }

        /// <summary>
        ///     Displays UI with notification that something could not be done for the syncpoint because of a admin policy that
        ///     prevents it.
        /// </summary>
        public void DisplayExcludedByAdminPolicy()
        {
            events.DisplayExcludedByAdminPolicy.Publish(null);
        }

        /// <summary>
        ///     Displays UI with notification that something could not be done for the path since the parent folder is excluded.
        /// </summary>
        /// <param name="path"></param>
        public void DisplayCanNotIncludeInsideExcludedFolder(string path, bool mandatory)
        {
            events.DisplayCanNotIncludeInsideExcludedFolder.Publish(new CanNotIncludeEventArgs(new SyncPath(path), mandatory));
        }

        /// <summary>
        ///     Checks whether write permission is allowed at the specified path (for current user).
        /// </summary>
        /// <param name="path">A path to check</param>
        /// <returns>true if current user has write permission</returns>
        public bool HasWritePermissionAtPath(string path)
        {
            return serviceLocator.Sync.SyncPointStrategy.HasWritePermissionAtPath(new SyncPath(path));
        }

        /// <summary>
        ///     Displays the main window
        /// </summary>
        public void DisplayStartupUI()
        {
            events.DisplayUI.Publish(null);
        }

        /// <summary>
        ///     Display UI for managing version history of selected file.
        /// </summary>
        /// <param name="path">Path to file</param>
        public void DisplayManage(string path)
        {
            events.DisplayManage.Publish(path);
        }

        /// <summary>
        ///     Displays UI to include a specific file.
        /// </summary>
        /// <param name="path">The path of the file to include.</param>
        private void DisplayIncludePath(string path, bool isDirectory)
        {
            // Paths recognised by the platform as a special sync point type are mapped or created
            // instead of going through exclusions.
            SyncPath syncPath = new SyncPath(path);
            // Special sync point handling
            SyncPointType? syncPointType = serviceLocator.Platform.GetSyncPointType(syncPath);
            if (syncPointType != null && syncPointType.IsSpecialSyncPointType())
            {
                // The existing sync point of that type is mapped to the path; when none exists a
                // new one is created.
                var syncPoint = GetSyncPoints().FirstOrDefault(sp => sp.Type == syncPointType);
                if (syncPoint != null)
                {
                    this.Map(syncPoint.Id, path);
                }
                else
                {
                    this.Add(path);
                }

                return;
            }

            // Regular handling

            var results = serviceLocator.Exclude.ExclusionSet.CanInclude(syncPath, isDirectory);
            switch (results.Reason)
            {
                case CanIncludePath.CanNotIncludeReason.CanInclude:
                    // Nothing is shown when no exclusions apply, because the path is already
                    // included.
                    if (results.AppliedExclusions.Any())
                    {
                        var message = new IncludePathMessage(path, results.AppliedExclusions, results.RemainingExclusions);
                        if (isDirectory)
                        {
                            events.DisplayIncludeFolder.Publish(message);
                        }
                        else
                        {
                            events.DisplayIncludeFile.Publish(message);
                        }
                    }
                    break;
                case CanIncludePath.CanNotIncludeReason.ExcludedByAdminPolicy:
                    this.DisplayExcludedByAdminPolicy();
                    break;
                case CanIncludePath.CanNotIncludeReason.InsideExcludedFolder:
                    // Reports the excluded parent folder, not the requested path, together with
                    // whether that exclusion is mandatory.
                    this.DisplayCanNotIncludeInsideExcludedFolder(results.ExcludedParentPath, results.PreventIncludeExclusion.Mandatory);
                    break;
            }
        }

        public void DisplayIncludeFile(string path)
        {
            DisplayIncludePath(path, false);
        }

        /// <summary>
        ///     Displays the UI Exclude a specific folder.
        /// </summary>
        /// <param name="path">the path of the folder to exclude</param>
        public void DisplayExcludeFolder(string path)
        {
            if (VerifyCanExcludeOrNotify(path, true))
            {
                events.DisplayExcludeFolder.Publish(path);
            }
        }

        /// <summary>
        ///     Displays the UI Include a specific folder.
        /// </summary>
        /// <param name="path">the path of the folder to include</param>
        public void DisplayIncludeFolder(string path)
        {
            DisplayIncludePath(path, true);
        }

        /// <summary>
        ///     Displays the help url in th browser
        /// </summary>
        public void DisplayHelpUrl()
        {
            events.DisplayHelpUrl.Publish(null);
        }

        /// <summary>
        ///     Displays the online version of a Syncpoint from its ID
        /// </summary>
        /// <param name="syncPointId">Id of the Syncpoint</param>
        public void BrowseSyncPointOnlineById(SyncPointId syncPointId)
        {
            if (this.serviceLocator.Sync.SyncPointSet.TryGetById(syncPointId, out var syncPoint))
            {
                this.events.BrowseSyncPointOnline.Publish(new BrowseSyncpointDetails(syncPoint));
            }
            else
            {
                log.ErrorFormat(Resources.invalid_syncpoint_id, syncPointId);
            }
        }

        /// <summary>
        ///     Display SyncPath online
        /// </summary>
        /// <param name="shortcutOrFolderPath">Path of the Syncpoint</param>
        /// <returns>A value indicating whether the operation successful.</returns>
        public bool BrowseSyncPointOnlineByPath(string shortcutOrFolderPath)
        {
            // Walks the path from its root one directory at a time; the first prefix that resolves
            // to a sync point wins, and the rest becomes the path inside it.
            var pathparts = PathUtil.SplitPathByDirectories(shortcutOrFolderPath);
            string pathDetail = Resources.EMPTY_STRING;
            bool found = false;
            SyncPoint syncPoint = null;
            // Throws when the split returns no parts, for example for an empty path.
            string path = pathparts[0];
            for (int i = 1; i < pathparts.Length; i++)
            {
                if (!found)
                {
                    path = path + Path.DirectorySeparatorChar + pathparts[i];
                    if (this.serviceLocator.Sync.SyncPointStrategy.TryGetSyncPointByShortcutOrFolderPath(new SyncPath(path), out syncPoint))
                    {
                        found = true;
                    }
                }
                else
                {
                    // Example: for C:\A\SP\x\y with SP a sync point, the detail becomes the
                    // separator resource plus "x" then plus "y".
                    pathDetail = pathDetail + Resources.path_seperator_string + pathparts[i];
                }
            }
            // The check for the top level alone never runs, because the loop starts with the
            // second part.
            if (found && syncPoint != null)
            {
                this.events.BrowseSyncPointOnline.Publish(new BrowseSyncpointDetails(syncPoint, pathDetail));
                return true;
            }
            return false;
        }

        /// <summary>
        ///     Gets all SyncPoints that are descendants of the specified SyncPoint.
        /// </summary>
        /// <param name="parentSyncPointId">The ID of the parent SyncPoint.</param>
        /// <returns>The descendants of the specified SyncPoint.</returns>
        public IEnumerable<SyncPoint> GetDescendentsForSyncPoint(SyncPointId parentSyncPointId)
        {
            var parent = this.GetSyncPoint(parentSyncPointId);
            return this.syncPointSet.GetDescendentsForSyncPoint(parent);
        }

        /// <summary>
        ///     Gets the collection of SyncPoints for the given parentSyncPointId.
        /// </summary>
        public IEnumerable<SyncPoint> GetExplicitlyMappedDescendentsForSyncPoint(SyncPointId parentSyncPointId)
        {
            var parent = this.GetSyncPoint(parentSyncPointId);
            return this.syncPointSet.GetExplicitlyMappedDescendentsForSyncPoint(parent);
        }

        /// <summary>
        ///     Returns the syncpoin and file syncronization states.
        /// </summary>
        /// <param name="path">The path to the file.</param>
        /// <returns>A <see cref="InUseState" /> value representing the current state of a Dordalor.</returns>
        public InUseState GetInUseState(string path)
        {
            // Offline takes precedence over every other state, including paths outside any sync
            // point.
            if (!applicationState.GetCurrentState().IsConnected)
            {
                return InUseState.Offline;
            }

            SyncPath syncPath = new SyncPath(path);
            SyncPoint syncPoint = serviceLocator.Sync.SyncPointSet.GetSyncPointForPath(syncPath);
            if (syncPoint == null)
            {
                return InUseState.NotInDordalor;
            }

            FileInUse[] fileInUseInfoArray = serviceLocator.InUseNotifications.InUseTracker.GetFileInUseInformation(syncPath).ToArray();
            FileInUse fileInUse = fileInUseInfoArray.FirstOrDefault(f => f.CurrentMachine);
            // A file not yet cached is still syncing unless it is excluded.
            if (!serviceLocator.Cache.SyncDataCache.TryGetFile(syncPoint, syncPath, out TrackedFile trackedFile))
            {
                return serviceLocator.Exclude.ExclusionSet.Excludes(syncPath, false) ? InUseState.NotInDordalor : InUseState.Syncing;
            }

            // Order matters: upload or delete problems, then download problems, then any non-final
            // state, before in-use checks.
            if (trackedFile.SyncState.IsAny(SyncState.CantDelete, SyncState.CantUpload))
            {
                return InUseState.Issue;
            }
            if (trackedFile.SyncState == SyncState.CanNotDownload)
            {
                if (trackedFile.CantChangeReason == CantChangeReason.Branched)
                {
                    return InUseState.Branching;
                }
                if (trackedFile.CantChangeReason == CantChangeReason.FileInUse)
                {
                    return InUseState.Issue;
                }
                return InUseState.Syncing;
            }
            if (!trackedFile.SyncState.IsAny(SyncState.Synchronized, SyncState.VisibleInSyncDrive))
            {
                return InUseState.Syncing;
            }

            // We know that trackedFile is at least Synchronized.
            bool hasParticipantWithRemoteEdit = fileInUseInfoArray.Any(f => !f.CurrentMachine &&
                                                                             f.FileVersionId.HasValue &&
                                                                             f.FileVersionId.Value == trackedFile.CloudVersionId);
            if (hasParticipantWithRemoteEdit)
            {
                return InUseState.Issue;
            }

            // Both this machine and another editing gives Warning; only one side editing gives
            // EditedLocally or EditedRemotely.
            bool isParticipantEditing = fileInUseInfoArray.Any(f => f.Status == FileInUseStatus.Edited && !f.CurrentMachine);
            if (fileInUse != null && fileInUse.Status == FileInUseStatus.Edited)
            {
                if (!isParticipantEditing)
                {
                    return InUseState.EditedLocally;
                }

                // This machine and another machine are both editing the file.
                return InUseState.Warning;
            }

            if (isParticipantEditing)
            {
                return InUseState.EditedRemotely;
            }

            // A pending download is an issue on a drive because the shown file is stale, but
            // normal syncing in a mapped folder.
            if (trackedFile.ShouldDownload)
            {
                return syncPoint.State.IsDrive() ? InUseState.Issue : InUseState.Syncing;
            }

            return InUseState.Synced;
        }

        /// <summary>
        ///     Loads (synchronously) the regional orchestration layers during installation.
        /// </summary>
        public void LoadRegionalOrchestrationLayersDuringInstallation(string email)
        {
            this.serviceLocator.Sync.RegionalOrchestrationLayerSet.LoadDuringInstallation(email);
        }

        /// <summary>
        ///     Returns the home region for the account.
        /// </summary>
        /// <returns>The home RegionalOrchestrationLayer.</returns>
        public RegionalOrchestrationLayer GetHomeRegionalOrchestrationLayer()
        {
            return this.serviceLocator.Sync.RegionalOrchestrationLayerSet.HomeRegionalOrchestrationLayer;
        }

        /// <summary>
        /// Returns a value indicating whether the syncpoints have been initialized. 
        /// </summary>
        /// <returns>A value indicating whether the syncpoints are initialized and synced with the server.</returns>
        public bool GetSyncPointsInitializedStatus()
        {
            try
            {
                // True once the set holds at least one sync point; an empty set or any exception
                // while enumerating reads as not initialized.
                return syncPointSet.Any();
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        ///     Returns the current logical drive path.
        /// </summary>
        /// <returns>
        ///     The logical drive path if the drive is configured on this computer; otherwise empty string.  Drive needn't be
        ///     active.
        /// </returns>
        public string GetDordalorDrivePath()
        {
            // Returns null rather than an empty string when the drive is disabled or has no path.
            return this.serviceLocator.Drive.DriveHandler.IsEnabled ? this.serviceLocator.Drive.DriveHandler.SyncPath?.CalculateOriginalPath() : null;
        }

        /// <summary>
        ///     Returns the current logical drive state.
        /// </summary>
        /// <returns>The <see cref="DriveState" /> if the drive is configured on this computer; otherwise <seealso cref="DriveState.NotMounted" />.</returns>
        public DriveState GetDordalorDriveState()
        {
            return this.serviceLocator.Drive.DriveHandler.State;
        }

        /// <summary>
        ///     Returns the current physical sync entry folder path to be used by default when mounting a sync drive.
        /// </summary>
        /// <returns>
        ///     The physical path if the drive is enabled on this computer; otherwise the default sync folder path.  Drive needn't
        ///     be active.
        /// </returns>
        public string GetDordalorEntryFolderPath()
        {
            // Only a mounted drive uses its own path; every other state falls back to the default
            // sync point location.
            return this.serviceLocator.Drive.DriveHandler.State != DriveState.Mounted ? this.serviceLocator.Settings.RegistrySettings.DefaultSyncPointLocation.CalculateOriginalPath() : this.serviceLocator.Drive.DriveHandler.SyncPath.CalculateOriginalPath();
        }

        /// <summary>
        ///     Sets the maximum local capacity that Dordalor Drive should use.
        /// </summary>
        /// <param name="cacheSizeInBytes">The maximum capacity to be allocated to the cache in bytes</param>
        public void SetDriveCacheSize(long cacheSizeInBytes)
        {
            this.serviceLocator.Drive.DriveHandler.SetCacheSize(cacheSizeInBytes);
        }

        /// <summary>
        ///     Returns a suitable path for the given SyncPoint id and user provided name.
        /// </summary>
        /// <param name="syncPointId">Id of the SyncPoint to check</param>
        /// <param name="parentPath">Parent path of the path that will be suggested.</param>
        /// <param name="userSelectedName">Name that the user supplied.</param>
        /// <returns>The name of the folder where the SyncPoint should be created if the user doesn't specified otherwise.</returns>
        public string GetSyncPointPath(SyncPointId syncPointId, string parentPath, string userSelectedName = "")
        {
            var syncPoint = this.GetSyncPoint(syncPointId);
            return this.serviceLocator.Sync.SyncPointStrategy.SuggestSyncPath(syncPoint, new SyncPath(parentPath), userSelectedName).CalculateOriginalPath();
        }

        /// <summary>
        ///     Set enabled indicator "Available offline" on <see cref="TrackedItem" /> by given path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="enabled">if set to <c>true</c> [enabled].</param>
        /// <param name="isDirectory">if set to <c>true</c> [is directory].</param>
        public void SetFavorite(string path, bool enabled, bool isDirectory)
        {
            try
            {
                this.serviceLocator.Drive.DriveHandler.SetFavorite(new SyncPath(path), enabled, isDirectory);
            }
            catch (DriveHandler.NotInDriveSyncPointException exception)
            {
                // Rethrown with the path from the drive handler's exception, which may differ from
                // the path requested.
                throw new NotPartOfASyncPointException(exception.SyncPath.CalculateOriginalPath());
            }
        }

        /// <summary>
        ///     Set enabled indicator "Available offline" on <see cref="TrackedItem" /> by given path and shows confirmation dialog
        ///     when there is low disk free space.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="enabled">if set to <c>true</c> [enabled].</param>
        /// <param name="isDirectory">if set to <c>true</c> [is directory].</param>
        public void SetAvailableOfflineWithConfirmation(string path, bool enabled, bool isDirectory)
        {
            try
            {
                var status = this.GetStatus(path, isDirectory);
                // The low space check applies only when enabling an item that is not a favorite
                // yet; the enabled argument is passed to SetFavorite as requested.
                var isAlreadyFavorite = status.HasFlag(FileSystemItemState.Favorite);
                if (!status.HasFlag(FileSystemItemState.Excluded) && enabled && !isAlreadyFavorite)
                {
                    long trackedItemSize = GetTrackedItemSize(path);
                    SpaceInDrive spaceInDrive = serviceLocator.OS.SpaceInDriveProvider.GetSelectedDrive(serviceLocator.Paths.DriveCachePath);
                    // Free space after the download and the reserved minimum. Example: 100 GB
                    // total, 15 GB free, 4 GB item, 1 GB reserve leaves 10 GB, a ratio of 0.10,
                    // which warns.
                    long newFreeSpace = spaceInDrive.AvailableSpaceInBytes - trackedItemSize -
                                        serviceLocator.Settings.RegistrySettings.MinFreeDiskSpaceReqForDownload;
                    double freeSpaceRatio = (double) newFreeSpace/spaceInDrive.TotalSpaceInBytes;
                    // Space that would go negative is not warned about here; it is left to
                    // SetFavorite to refuse.
                    if (newFreeSpace > 0 && freeSpaceRatio <= MIN_FREE_SPACE_RATIO_TO_INFORM_USER)
                    {
                        DisplayFavoriteLowFreeSpace(path);
                        return;
                    }
                }
                SetFavorite(path, enabled, isDirectory);
            }
            catch (CanNotFavoriteException exception)
            {
                log.Warn(Resources.file_not_supported_for_favorite + path, exception);
                DisplayCanNotFavorite(exception.SyncPath.CalculateOriginalPath(), exception.Reason);
            }
            catch (NotPartOfASyncPointException exception)
            {
                log.Warn(Resources.file_not_supported_for_favorite + path, exception);
                DisplayNotPartOfASyncPoint(path);
            }
        }

        /// <summary>
        ///     Displays UI with notification that Item could not be favorited with a specific reason.
        /// </summary>
        /// <param name="path">Path to file or folder.</param>
        /// <param name="reason">Reason why the system could not favorite.</param>
        public void DisplayCanNotFavorite(string path, CanNotFavoriteReason reason)
        {
            events.DisplayCanNotFaforite.Publish(new CanNotFavoriteEventArgs(new SyncPath(path), reason));
        }

        /// <summary>
        ///     Displays UI with notification that Item could not be favorited because there isn't enough free space on the
        ///     harddrive.
        /// </summary>
        /// <param name="path">Path to file or folder.</param>
        public void DisplayFavoriteLowFreeSpace(string path)
        {
            events.DisplayFavoriteLowFreeSpace.Publish(path);
        }

        /// <summary>
        ///     Displays UI with notification that path is not a part of a SyncPoint.
        /// </summary>
        /// <param name="path">Path to file or folder.</param>
        public void DisplayNotPartOfASyncPoint(string path)
        {
            events.DisplayNotPartOfASyncPoint.Publish(path);
        }

        /// <summary>
        ///     Get informations about used storage space for SyncDrive, mapped folders and selective copy.
        /// </summary>
        /// <returns>Object with informations about space used by Syncpoints</returns>
        public LocalStorageSpaceInfo GetLocalStorageSpaceInfo()
        {
            // Copied to an array so the set can change while the totals are being computed.
            var syncPoints = this.serviceLocator.Sync.SyncPointSet.ToArray();
            long localFolderCount = 0;
            long localFileCount = 0;
            long localAccumulatedFilesLength = 0;
            long favoriteFolderCount = 0;
            long favoriteFileCount = 0;
            long favoriteAccumulatedFilesLength = 0;
            long cacheFolderCount = 0;
            long cacheFileCount = 0;
            long cacheAccumulatedFilesLength = 0;

            foreach (var syncPoint in syncPoints)
            {
                var trackedFilesInSyncPoint = this.serviceLocator.Cache.SyncDataCache.AllTrackedFilesInSyncPoint(syncPoint.Id).ToArray();
                // Mapped local folders count every tracked file and folder; only drive sync points
                // are split into favorites and cache.
                if (syncPoint.State.IsLocal())
                {
                    localFileCount += trackedFilesInSyncPoint.Length;
                    localAccumulatedFilesLength += trackedFilesInSyncPoint.Sum(trackedFile => trackedFile.Length ?? 0);
                    localFolderCount += this.serviceLocator.Cache.SyncDataCache.AllTrackedFoldersCountInSyncPoint(syncPoint.Id);
                    continue;
                }

                foreach (var trackedFile in trackedFilesInSyncPoint)
                {
                    // Cloud-only files that are not downloading take no local space.
                    if (trackedFile.SyncState.IsOnlyInCloud() && trackedFile.DownloadingHash == null)
                    {
                        continue;
                    }
                    // Favorites are counted before cache, so a favorite file is never counted
                    // twice.
                    if (trackedFile.Favorite != Favorite.None && !this.serviceLocator.Exclude.ExclusionSet.Excludes(trackedFile.SyncPath, false))
                    {
                        favoriteFileCount++;
                        favoriteAccumulatedFilesLength += trackedFile.Length ?? 0;
                        continue;
                    }
                    if (trackedFile.SyncState.IsAny(SyncState.Synchronized, SyncState.Added, SyncState.Updated, SyncState.Moved, SyncState.Moved_Updated))
                    {
                        cacheFileCount++;
                        cacheAccumulatedFilesLength += trackedFile.Length ?? 0;
                        continue;
                    }
                    long fileLength;
                    // Remaining files count only if they are actually in the drive cache, using
                    // the size found on disk.
                    if (!this.serviceLocator.Exclude.ExclusionSet.Excludes(trackedFile.SyncPath, false) && this.serviceLocator.Drive.DriveHandler.IsFileInCache(trackedFile, out fileLength))
                    {
                        cacheFileCount++;
                        cacheAccumulatedFilesLength += fileLength;
                    }
                }
                foreach (var trackedFolder in this.serviceLocator.Cache.SyncDataCache.AllTrackedFoldersInSyncPoint(syncPoint.Id).ToArray())
                {
                    if (trackedFolder.Favorite != Favorite.None)
                    {
                        favoriteFolderCount++;
                        continue;
                    }
                    if (!this.serviceLocator.Exclude.ExclusionSet.Excludes(trackedFolder.SyncPath, true))
                    {
                        cacheFolderCount++;
                    }
                }
            }
            var localStorageSpaceInfo = new UsedStorageSpaceInfo(localAccumulatedFilesLength, localFolderCount, localFileCount);
            var favoritesStorageSpaceInfo = new UsedStorageSpaceInfo(favoriteAccumulatedFilesLength, favoriteFolderCount, favoriteFileCount);
            var cacheStorageSpaceInfo = new UsedStorageSpaceInfo(cacheAccumulatedFilesLength, cacheFolderCount, cacheFileCount);

            // Free cache space is clamped at zero when cached files exceed the effective cache
            // size.
            var freeSpace = this.serviceLocator.Drive.DriveHandler.EffectiveCacheSizeInBytes - cacheAccumulatedFilesLength;
            return new LocalStorageSpaceInfo(localStorageSpaceInfo, favoritesStorageSpaceInfo, cacheStorageSpaceInfo, Math.Max(0, freeSpace));
        }

        /// <summary>
        ///     Removes all 'available offline' for all <see cref="TrackedItem" />s
        /// </summary>
        public void ClearFavorites()
        {
            this.serviceLocator.Drive.DriveHandler.ClearFavorites();
        }

        /// <summary>
        ///     Clears downloaded but unlocked files from the cache.
        /// </summary>
        public void ClearDriveCache()
        {
            this.serviceLocator.Drive.DriveHandler.ClearCache();
        }

        /// <summary>
        ///     Get informations about size of <see cref="TrackedItem" /> by given path.
        /// </summary>
        /// <param name="path">Path to file of folder</param>
        /// <returns>The Length of the item in bytes.</returns>
        public long GetTrackedItemSize(string path)
        {
            SyncPath syncPath = new SyncPath(path);
            TrackedFile trackedFile = null;
            TrackedFolder trackedFolder = null;
            // The folder lookup runs only when the file lookup fails, so only one of the two
            // outputs is set.
            if (!this.serviceLocator.Cache.SyncDataCache.TryGetFile(syncPath, out trackedFile) && !this.serviceLocator.Cache.SyncDataCache.TryGetDirectory(syncPath, out trackedFolder))
            {
                throw new NotPartOfASyncPointException(path);
            }
            long size;
            if (trackedFile != null)
            {
                // The cloud length is preferred over the local length; unknown sizes count as 0.
                size = trackedFile.CloudLength ?? trackedFile.Length ?? 0;
            }
            else
            {
                // Sums every non-excluded file in the folder and all its subfolders.
                size = trackedFolder.Flatten(tf => serviceLocator.Cache.SyncDataCache.GetSubDirectoriesInFolder(tf.Id))
                    .SelectMany(tf => serviceLocator.Cache.SyncDataCache.GetFilesInFolder(tf.Id))
                    .Where(tf => !this.serviceLocator.Exclude.ExclusionSet.Excludes(tf.SyncPath, false))
                    .Sum(tf => tf.CloudLength ?? tf.Length ?? 0);
            }
            return size;
        }

        /// <summary>
        ///     Return SyncPoint with Opened Files.
        /// </summary>
        /// <param name="syncPoints">List of SyncPoints</param>
        /// <returns>Return List of Syncpoints which has atleast one file opened.</returns>
        public IEnumerable<SyncPoint> GetSyncPointsWithOpenedFiles(IEnumerable<SyncPoint> syncPoints)
        {
            List<SyncPoint> result = new List<SyncPoint>();
            foreach (SyncPoint syncPoint in syncPoints)
            {
                if (HasDirectoryOpenFiles(syncPoint.Path))
                {
                    result.Add(syncPoint);
                }
            }
            return result;
        }

        /// <summary>
        ///     Determines whether given path has any open file.
        /// </summary>
        /// <param name="path">Path to check.</param>
        /// <returns>True if the folder has any opened file including sub folders.</returns>
        public bool HasDirectoryOpenFiles(string path)
        {
            TrackedFolder trackedFolder;
            // A path not in the cache has no tracked files, so it has no open files.
            if (!this.serviceLocator.Cache.SyncDataCache.TryGetDirectory(new SyncPath(path), out trackedFolder))
            {
                return false;
            }
            return trackedFolder.Flatten(tf => this.serviceLocator.Cache.SyncDataCache.GetSubDirectoriesInFolder(tf.Id))
                .SelectMany(tf => this.serviceLocator.Cache.SyncDataCache.GetFilesInFolder(tf.Id))
                .Select(tf => this.serviceLocator.InUseNotifications.InUseTracker.FindLocalFileInUse(tf.SyncPath))
                .Where(fileInUse => fileInUse != null)
                .Any(fileInUse => fileInUse.Status != FileInUseStatus.Closed);
        }

        /// <summary>
        ///     Attempts to retry connecting to Dordalor.
        /// </summary>
        public void RetryConnecting()
        {
            this.serviceLocator.Sync.Session.RetryConnecting();
        }

        /// <summary>
        ///     Checks if a Syncpoint share can be accepted by the specified recipient.
        /// </summary>
        /// <param name="recipient">Recipient to share with.</param>
        /// <returns>
        ///     Whether SyncPoint can be shared or the reason why can not
        /// </returns>
        public CanAcceptFolderShareStatus CanAcceptFolderShare(string path, string recipient)
        {
            var syncPath = new SyncPath(path);

            return serviceLocator.Sync.ShareStrategy.CanAcceptFolderShare(syncPath, recipient);
        }

        /// <summary>
        ///     Checks if a Syncpoint share can be accepted by the specified recipient.
        /// </summary>
        /// <param name="syncpointId">An unique SyncPoint ID to share.</param>
        /// <param name="recipient">Recipient to share with.</param>
        /// <returns>
        ///     Whether SyncPoint can be shared or the reason why can not
        /// </returns>
        public CanAcceptFolderShareStatus CanAcceptSyncPointShare(SyncPointId syncPointId, string recipient)
        {
            return serviceLocator.Sync.ShareStrategy.CanAcceptSyncPointShare(syncPointId, recipient);
        }

        /// <summary>
        ///     Checks if a SyncPoint file share can be accepted by the specified file path and recipient
        /// </summary>
        /// <param name="path">SyncPoint file path</param>
        /// <param name="recipient">Recipient to share with</param>
        /// <returns>True if the SyncPoint file share can be accepted by the recipient</returns>
        public bool CanAcceptLinkShare(string path, string recipient)
        {
            // Every exception, including ones unrelated to the path, is reported as the path not
            // being part of a sync point.
            try
            {
                var syncPath = new SyncPath(path);

                return serviceLocator.Sync.ShareStrategy.CanAcceptLinkShare(syncPath, recipient);
            }
            catch
            {
                throw new NotPartOfASyncPointException(path);
            }
        }

        /// <summary>
        ///     Refreshes the storage endpoints.
        /// </summary>
        /// <param name="getNow">
        ///     If set to true, retrieves the list of storage endpoints now (by blocking) as opposed to queuing the
        ///     request for later.
        /// </param>
        public void RefreshStorageEndpointSet(bool getNow = false)
        {
            // Layers without data are skipped, since no endpoints can be fetched for them yet.
            foreach (var regionalOrchestrationLayer in GetRegionalOrchestrationLayers().Where(r => r.HasData))
            {
                this.serviceLocator.Sync.StorageEndpointSet.TryGetStorageEndpoints(regionalOrchestrationLayer.Id, getNow);
            }
        }

        /// <summary>
        ///     Sets the storage endpoint certificate thumbprint.
        /// </summary>
        /// <param name="storageEndpointId">An unique storage endpoint ID.</param>
        /// <param name="certificateThumbprint">The certificate thumbprint.</param>
        public void SetStorageEndpointCertificate(Guid storageEndpointId, string certificateThumbprint)
        {
            this.serviceLocator.Sync.StorageEndpointSet.UpdateStorageEndpointCertificate(storageEndpointId, certificateThumbprint);
        }

        /// <summary>
        /// Displays the UI needed to map the SyncPoint
        /// </summary>
        /// <param name="syncPointId"></param>
        public void DisplayMapSyncPointUI(SyncPointId syncPointId)
        {
            if (this.serviceLocator.Sync.SyncPointSet.TryGetById(syncPointId, out var syncPoint))
            {
                events.DisplayMapSyncPoint.Publish(syncPoint);
            }
            else
            {
                log.WarnFormat(Resources.unknown_syncpoint_id, syncPointId);
            }
        }

        /// <summary>
        /// Displays the dialog offering to migrate the local folder to the sync drive
        /// </summary>
        /// <param name="path">the path of the shared Folder</param>
        public void DisplayMigrateLocalFolderToSyncDriveDialog(string path)
        {
            events.DisplayMigrateLocalFolderToSyncDrive.Publish(path);
        }

        /// <summary>
        /// Determines whether a Syncpoint can be mapped
        /// </summary>
        /// <param name="syncPointId">An unique SyncPoint ID.</param>
        /// <returns>When mapping a SyncPoint is allowed or not allowed.</returns>
        public bool IsSyncPointMappingAllowed(SyncPointId syncPointId)
        {
            if (!syncPointSet.TryGetById(syncPointId, out var syncPoint))
            {
                return false;
            }

            return serviceLocator.Sync.SyncPointStrategy.IsSyncPointMappingAllowed(syncPoint);
        }

        /// <summary>
        /// Displays the UI to delete the SyncPoint
        /// </summary>
        /// <param name="shortcutOrFolderPath">path to the syncpoint shortcut or the local folder that points to the syncpoint</param>
        public void DisplayDeleteSyncPointUI(string shortcutOrFolderPath)
        {
            if (this.serviceLocator.Sync.SyncPointStrategy.TryGetSyncPointByShortcutOrFolderPath(new SyncPath(shortcutOrFolderPath), out var syncPoint))
            {
                events.DisplayDeleteSyncPointUI.Publish(syncPoint);
            }
            else
            {
                log.WarnFormat(Resources.unknown_syncpoint_path, shortcutOrFolderPath);
            }
        }


        /// <summary>
        /// Checks if a specified SyncPoint can be deleted
        /// </summary>
        /// <param name="syncPointId">An unique SyncPoint ID</param>
        /// <returns>Whether a SyncPoint can be deleted if can</returns>
        public bool CanDeleteSyncPoint(SyncPointId syncPointId)
        {
            if (!syncPointSet.TryGetById(syncPointId, out var syncPoint))
            {
                return false;
            }

            return serviceLocator.Sync.SyncPointStrategy.CanDeleteSyncPoint(syncPoint);
        }

        /// <summary>
        /// Checks if the specified SyncPoint can be deleted
        /// </summary>
        /// <param name="shortcutOrFolderPath">path to the syncpoint shortcut or the local folder that points to the syncpoint</param>
        /// <returns>Whether a SyncPoint can be deleted if can</returns>
        public bool CanDeleteSyncPointByPath(string shortcutOrFolderPath)
        {
            // Short-circuit: an unresolved path returns false before the strategy is asked.
            return serviceLocator.Sync.SyncPointStrategy.TryGetSyncPointByShortcutOrFolderPath(new SyncPath(shortcutOrFolderPath), out var syncPoint) &&
                   serviceLocator.Sync.SyncPointStrategy.CanDeleteSyncPoint(syncPoint);
        }

        /// <summary>
        /// Checks if a specified SyncPoint can be converted from a proper SyncPoint to a local folder
        /// </summary>
        /// <param name="syncPointId">An unique SyncPoint ID</param>
        /// <returns>Whether a SyncPoint can be converted from a proper SyncPoint to a local folder if can</returns>
        public CanDeleteLocalFolderResult CanDeleteLocalFolder(SyncPointId syncPointId)
        {
            if (!syncPointSet.TryGetById(syncPointId, out var syncPoint))
            {
                return CanDeleteLocalFolderResult.SyncPointNotFound;
            }

            return serviceLocator.Sync.SyncPointStrategy.CanDeleteLocalFolder(syncPoint);
        }

        /// <summary>
        /// Checks if a sync point has active uploads depending on it.
        /// </summary>
        /// <param name="syncPointId">An unique SyncPoint ID</param>
        /// <returns>specifies whether at least one upload is happening from the sync point</returns>
        public bool IsSyncPointUploading(SyncPointId syncPointId)
        {
            return serviceLocator.Sync.SyncPointStrategy.IsSyncPointUploading(syncPointId);
        }

        /// <summary>
        /// Displays a dalog asking for confirmation to unmap syncpoint
        /// </summary>
        /// <param name="syncPointId">An unique SyncPoint ID</param>
        public void UnMapSyncPointWithConfirmation(SyncPointId syncPointId)
        {
            // Checked before the sync point lookup, so an unknown ID while offline shows the
            // offline notice instead of throwing.
            if (!this.serviceLocator.Sync.Session.Connected)
            {
                events.DisplayNotConnectedToNetwork.Publish(null);
                return;
            }
            var syncPoint = GetSyncPoint(syncPointId);
            if (syncPoint.State.IsMapped())
            {
                events.UnMapSyncPointWithConfirmation.Publish(syncPoint);
            }
        }

        /// <summary>
        /// Makes Dordalor stop observing a folder in the shell.
        /// </summary>
        /// <param name="path"></param>
        public void EndObservingFolderInShell(string path)
        {
            // Null, empty or whitespace paths are ignored instead of being published.
            if (!string.IsNullOrWhiteSpace(path))
            {
                this.serviceLocator.OS.ShellEndedObservingFolder.Publish(new SyncPath(path));
            }
        }

        /// <summary>
        /// Gets the participants with whom a SyncPoint is being shared.
        /// </summary>
        /// <param name="syncPointId">The SyncPointId instance.</param>
        /// <param name="participants">An enumeration of participants with whom the SyncPoint is being shared.</param>
        /// <returns>A value indicating whether the SyncPoint participants can be returned and if not, what the reason is.</returns>
        public CanViewParticipantsResult TryGetSyncPointParticipants(SyncPointId syncPointId, out IEnumerable<Participant> participants)
        {
            return serviceLocator.Sync.ShareStrategy.TryGetSyncPointParticipants(syncPointId, out participants);
        }

        /// <summary>
        /// Gets the current bandwidth profile.
        /// </summary>
        public BandwidthProfile GetBandwidthProfile()
        {
            return this.serviceLocator.Bandwidth.BandwidthController.CurrentProfile;
        }

        /// <summary>
        /// Updates the settings pertaining to the reshare permissions and notification for the specified SyncPoint.
        /// </summary>
        /// <param name="syncPointId">The SyncPointId instance.</param>
        /// <param name="syncPointResharingPermission">A <see cref="SyncPointResharingPermission"/> value indicating what resharing permissions to apply on the specified SyncPoint.</param>
        /// <param name="notifyOnResharing">
        /// A value indicating whether to notify all participants of the specified SyncPoint in the event of resharing.
        /// </param>
        public SyncPoint UpdateSyncPointResharingSettings(SyncPointId syncPointId,
            SyncPointResharingPermission syncPointResharingPermission, bool notifyOnResharing)
        {
            SyncPoint syncPoint;

            if (!this.serviceLocator.Sync.SyncPointSet.TryGetById(syncPointId, out syncPoint))
            {
                throw new SyncPointNotFoundException(syncPointId);
            }

            return this.serviceLocator.Sync.ShareStrategy.UpdateSyncPointResharingSettings(
                syncPoint, syncPointResharingPermission, notifyOnResharing);
        }

        /// <summary>
        /// Gets the immediate SyncPoint for the given path.
        /// </summary>
        /// <remarks>
        /// Immediate SyncPoint over here refers to the SyncPoint for which the given path is next encountered going up the folder hierarchy or down to the end of the path.
        /// </remarks>
        /// <param name="path">The path to a folder or a file at which to look for a SyncPoint.</param>
        /// <returns><see cref="SyncPoint"/> object corresponding to the path that was provided if found, null otherwise.</returns>
        public SyncPoint GetImmediateSyncPointForPath(string path)
        {
            return this.serviceLocator.Sync.SyncPointSet.GetImmediateSyncPointForPath(new SyncPath(path));
        }

        /// <summary>
        /// Returns a value indicating whether a SyncPoint with the specified path was found.
        /// </summary>
        /// <remarks>
        /// If the function returns true, the SyncPoint will be a value other than null. Otherwise it will be null.
        /// </remarks>
        /// <param name="path">The path to check for a SyncPoint instance.</param>
        /// <param name="syncPoint">The SyncPoint instance.</param>
        /// <returns>A value indicating whether a SyncPoint with the specified path was found.</returns>
        public bool TryGetSyncPointByShortcutOrFolderPath(string path, out SyncPoint syncPoint)
        {
            return this.serviceLocator.Sync.SyncPointStrategy.TryGetSyncPointByShortcutOrFolderPath(new SyncPath(path), out syncPoint);
        }

        /// <summary>
        /// Migrates a folder into a Drive SyncPoint.
        /// </summary>
        /// <param name="path">The path to migrate into a drive SyncPoint.</param>
        public void MigrateFolderToSyncDrive(string path)
        {
            this.serviceLocator.Sync.FolderMigrator.MigrateFolderToSyncDrive(new SyncPath(path));
        }

        /// <summary>
        /// Determines if the specified folder has files that are excluded.
        /// </summary>
        /// <param name="path">The path of the folder to check.</param>
        /// <returns>A value indicating whether the specified folder has files that are excluded.</returns>
        public bool HasDirectoryExcludedFiles(string path)
        {
            return this.exclusionSet.CheckDirectoryForExcludedFiles(new SyncPath(path));
        }

        /// <summary>
        /// Determines if the specified file can be locked.
        /// </summary>
        /// <param name="path">The path of the file to check.</param>
        /// <returns>
        ///     A value that indicates if the file can be locked and the reason why it cannot.
        /// </returns>
        public CanChangeFileLock CanLockFile(string path)
        {
            return this.serviceLocator.Sync.FileLockStrategy.CanLockFile(new SyncPath(path));
        }

        /// <summary>
        /// Determines if the specified file can be unlocked.
        /// </summary>
        /// <param name="path">The path of the file to check.</param>
        /// <returns>
        ///     A value that indicates if the file can be unlocked and the reason why it cannot.
        /// </returns>
        public CanChangeFileLock CanUnlockFile(string path)
        {
            return this.serviceLocator.Sync.FileLockStrategy.CanUnlockFile(new SyncPath(path));
        }

        /// <summary>
        /// Determines if the file lock on the specified file can be updated.
        /// </summary>
        /// <param name="path">The path of the file to check.</param>
        /// <returns>
        ///     A value that indicates if the file lock can be updated and the reason why it cannot.
        /// </returns>
        public CanChangeFileLock CanUpdateFileLock(string path)
        {
            TrackedFile file;
            return this.serviceLocator.Sync.FileLockStrategy.CanUpdateFileLock(new SyncPath(path), out file);
        }

        /// <summary>
        /// Displays the lock file dialog for the specified file path.
        /// </summary>
        /// <param name="path">The path of the file for which the dialog is to be displayed.</param>
        public void DisplayLockFileDialog(string path)
        {
            events.DisplayLockFileUI.Publish(path);
        }

        /// <summary>
        /// Displays the unlock file dialog for the specified file path.
        /// </summary>
        /// <param name="path">The path of the file for which the dialog is to be displayed.</param>
        public void RequestUnlockFile(string path, FileLockTriggeringAction triggeringAction)
        {
            events.FileUnlockRequested.Publish(new FileLockRequestEventArgs(path, triggeringAction));
        }

        /// <summary>
        /// Displays the file lock settings dialog for the specified file path.
        /// </summary>
        /// <remarks>
        /// This method will be called when the user requests the file lock status dialog when the 
        /// file is already locked.
        /// </remarks>
        /// <param name="path">The path of the file for which the dialog is to be displayed.</param>
        /// <param name="fileLock">The details of the existing file lock on the file.</param>
        public void DisplayLockSettingsDialog(string path, FileLock fileLock)
        {
            events.DisplayLockSettingsUI.Publish(new FileLockEventArgs(path, fileLock));
        }

        /// <summary>
        /// Locks the specified file for the specified duration.
        /// </summary>
        /// <param name="path">The path of the file to lock.</param>
        /// <param name="lockDuration">The duration of time to hold the lock for.</param>
        public FileLock LockFile(string path, TimeSpan lockDuration, FileLockTriggeringAction triggeringAction)
        {
            return this.serviceLocator.Sync.FileLockStrategy.LockFile(new SyncPath(path), lockDuration, triggeringAction);
        }

        /// <summary>
        /// Updates the file lock on the specified file by extending its expiration by the specified duration.
        /// </summary>
        /// <param name="path">The path of the file for which the lock is to be updated.</param>
        /// <param name="lockDuration">The duration by which to extend the life of the lock.</param>
        public FileLock UpdateFileLock(string path, TimeSpan lockDuration, FileLockTriggeringAction triggeringAction)
        {
            return this.serviceLocator.Sync.FileLockStrategy.UpdateFileLock(new SyncPath(path), lockDuration, triggeringAction);
        }

        /// <summary>
        /// Releases a file lock on the specified file.
        /// </summary>
        /// <param name="path">The path of the file for which the lock is to be removed.</param>
        public void UnlockFile(string path, FileLockTriggeringAction triggeringAction)
        {
            this.serviceLocator.Sync.FileLockStrategy.UnlockFile(new SyncPath(path), triggeringAction);
        }

        /// <summary>
        /// Retrieves the file lock, if any, for the specified path.
        /// </summary>
        /// <remarks>
        /// This method will call the server each time.
        /// </remarks>
        /// <param name="path">The path of the file for which the file lock is sought.</param>
        /// <returns>The file lock on the specified file if it exists; otherwise null.</returns>
        public FileLock GetFileLock(string path)
        {
            return this.serviceLocator.Sync.FileLockStrategy.GetFileLock(new SyncPath(path));
        }

        /// <summary>
        /// Tries to retrieve any cached copy of the file lock for the specified file.
        /// </summary>
        /// <remarks>
        /// This method will not return any remote status changes. The timestamp for the file lock takes precedence over used to check for concurrency
        /// </remarks>
        /// <param name="path">The path of the file for which the file lock is sought.</param>
        /// <param name="fileLock">The file lock instance if found; otherwise null.</param>
        /// <returns>A value indicating whether the file lock was found.</returns>
        public bool TryGetCachedFileLock(string path, out FileLock fileLock)
        {
            return this.serviceLocator.Sync.FileLockStrategy.TryGetCachedFileLock(new SyncPath(path), out fileLock);
        }

        /// <summary>
        /// Gets the origin of the specified file lock.
        /// </summary>
        /// <param name="fileLock">The file lock instance.</param>
        /// <returns>A value indicating the origin of the specified file lock.</returns>
        public FileLockOrigin GetFileLockOrigin(FileLock fileLock)
        {
            return fileLock.GetOrigin(serviceLocator);
        }

        /// <summary>
        /// Sets the status of whether the user wants links to sub-folder shares via the downloaded share item in Dordalor Drive.
        /// </summary>
        public void SetShowLinksToSubFolderSharesInDriveSetting(bool showLinksToSubFolderSharesInDrive)
        {
            this.serviceLocator.Settings.RegistrySettings.ShowLinksToSubFolderSharesInDrive = showLinksToSubFolderSharesInDrive;
            // Setting is written first so listeners to the change event read the new value.
            this.serviceLocator.Drive.LinksVisibilitySettingsChanged.Publish(null);
        }

        /// <summary>
        /// Returns a value indicating whether a User was found for the specified user ID.
        /// </summary>
        /// <param name="regionalOrchestrationLayerId">A regional orchestration layer id.</param>
        /// <param name="userId">The unique ID of the user.</param>
        /// <param name="user">The User instance.</param>
        /// <returns>A value indicating whether a User was found for the specified user ID.</returns>
        public bool TryGetUserById(int regionalOrchestrationLayerId, Guid userId, out User user)
        {
            user = null;

            try
            {
                // Every failure is logged and returns false with a null user, never throws.
                var users = this.serviceLocator.Sync.UsersService.GetUsersById(new[] { userId }, regionalOrchestrationLayerId);
                user = users?.FirstOrDefault(x => x.Id == userId);
                if (user == null)
                {
                    log.Warn(String.Format(Resources.unable_to_find_user_with_id, userId));
                }
                return user != null;
            }
            catch (Exception ex)
            {
                log.Warn(String.Format(Resources.unable_to_find_user_with_id_with_exception_message, userId), ex);
            }
            return false;
        }

        /// <summary>
        /// Gets the users represented by the specified unique IDs.
        /// </summary>
        /// <remarks>
        /// If unique IDs for any users are specified, user address books are also looked up. However, results from the address books will have an email as the unique identifier and the ID parameter as Guid.Empty.
        /// </remarks>
        /// <param name="userIds">An array of user unique IDs for which to get users.</param>
        /// <param name="path">Any path to a file. This is used to get the RegionalOrchestrationLayerId of the file.</param>
        /// <returns>An enumeration of users represented by the specified unique IDs.</returns>
        public IEnumerable<User> GetUsersById(Guid[] userIds, string path)
        {
            TrackedFile file;
            // Only a cached file supplies the regional layer; otherwise an empty list is returned
            // without asking the server.
            if (this.serviceLocator.Cache.SyncDataCache.TryGetFile(new SyncPath(path), out file))
            {
                return this.serviceLocator.Sync.UsersService.GetUsersById(userIds, file.SyncPointId.RegionalOrchestrationLayerId);
            }
            return Enumerable.Empty<User>();
        }

        /// <summary>
        /// Gets the avatars for the specified emails.
        /// </summary>
        /// <param name="emails">The emails for which avatars are to be sought.</param>
        /// <param name="size">The radius to which to crop the avatars.</param>
        /// <returns>The avatars for the specified emails.</returns>
        public IDictionary<string, byte[]> GetAvatars(IEnumerable<string> emails, uint size = 80)
        {
            return this.serviceLocator.Sync.UsersService.GetAvatars(emails, size);
        }

        /// <summary>
        /// Determines whether the specified file is part of the sync drive cache.
        /// </summary>
        /// <param name="path">The path of the file to check.</param>
        /// <returns>A value indicating whether the specified file is part of the sync drive cache.</returns>
        public bool IsFileInCache(string path)
        {
            TrackedFile file;
            return this.serviceLocator.Cache.SyncDataCache.TryGetFile(new SyncPath(path), out file);
        }

        /// <summary>
        /// Tries to obtain the most current file in use for the specified path if there is a local file in use.
        /// </summary>
        /// <param name="path">The path for which an in-use instance is sought.</param>
        /// <returns>The latest file in use for the specified path if there is a local file in use.</returns>
        public FileInUse GetFileInUseToSwitchVersion(string path)
        {
            return this.serviceLocator.InUseNotifications.FileVersionController.GetFileToSwitchVersion(new SyncPath(path));
        }

        /// <summary>
        /// Determines whether the specified file has remote edits.
        /// </summary>
        /// <param name="path">The path of the file to check for, if any.</param>
        /// <param name="fileinUseVersionId">The version to check for.</param>
        /// <returns>A value indicating whether the specified file has remote edits.</returns>
        public bool FileHasRemoteEdits(string path, long? fileinUseVersionId)
        {
            TrackedFile file;
            if (this.serviceLocator.Cache.SyncDataCache.TryGetFile(new SyncPath(path), out file))
            {
                // Only a version matching the current cloud version is checked; a null or older
                // version returns false.
                if (file.CloudVersionId.HasValue && fileinUseVersionId == file.CloudVersionId)
                {
                    // A file visible only in the drive always reports remote edits; otherwise only
                    // a pending download or a branched conflict counts.
                    return file.SyncState != SyncState.VisibleInSyncDrive
                        ? file.ShouldDownload ||
                          (file.CantChangeReason == CantChangeReason.Branched)
                        : true;
                }
            }
            return false;
        }
    }
}
