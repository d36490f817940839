using System;
using System.Collections.Generic;
using System.Security;
using Dordalor.Client.BrowserClient;
using Dordalor.Client.Browsers;
using Dordalor.Client.Cache;
using Dordalor.Client.Drive;
using Dordalor.Client.Exclude;
using Dordalor.Client.InUseNotifications;
using Dordalor.Client.OS;
using Dordalor.Client.Rest;
using Dordalor.Client.Rest.DAS;
using Dordalor.Client.Rest.V2.Contracts.WOPI;
using Dordalor.Client.Sync;
using Dordalor.Client.Events;
using Dordalor.Client.Threading;
using Dordalor.Client.WOPI;
using SpecialFolder = Dordalor.SpecialFolder;
using Dordalor.Client.WOPI.Contracts;
using Dordalor.Client.Bandwidth;

namespace Dordalor.Client.Service
{
    /// <summary>
    /// Facade that the user interface and shell integration call into; each member maps onto one
    /// service-locator component, so the contract is read-only in intent but many members publish
    /// UI events or change sync state as a side effect.
    /// </summary>
    public interface ISyncService : IDisposable
    {
        /// <summary>
        ///     Request application exit.
        /// </summary>
        /// <param name="forceQuit">Whether to force apllication to quit even when there are uploads happening.</param>
        CancelExitResult Quit(bool forceQuit = false);

        /// <summary>
        ///     Pause the Dordalor service.
        /// </summary>
        /// <param name="reason">The reason to pause.</param>
        void Pause(PauseReason reason = PauseReason.ByUser);

        /// <summary>
        ///     Resume the Dordalor service.
        /// </summary>
        /// <param name="reason">The reason to resume.</param>
        void Resume(PauseReason reason = PauseReason.ByUser);

        /// <summary>
        ///     Retrieves a SyncPoint using the SyncPointId property.
        /// </summary>
        /// <param name="syncPointId">An unique SyncPoint ID.</param>
        /// <returns>SyncPoint object matching the specified SyncPointId input.</returns>
        SyncPoint GetSyncPoint(SyncPointId syncPointId);

        /// <summary>
        ///     Maps a SyncPoint to the local computer. If the SyncPoint is already mapped, this method does nothing.
        /// </summary>
        /// <param name="syncPointId">An unique SyncPoint ID.</param>
        /// <param name="path">The full path of the local folder to map the SyncPoint to or "" for default location.</param>
        /// <returns>SyncPoint object matching the specified SyncPointId input.</returns>
        SyncPoint Map(SyncPointId syncPointId, string path);

        /// <summary>
        ///     Unmaps a SyncPoint from the local computer. If the SyncPoint is already unmapped, this method does nothing.
        /// </summary>
        /// <param name="syncPointId">An unique SyncPoint ID.</param>
        /// <returns>SyncPoint object matching the specified SyncPointId input.</returns>
        SyncPoint UnMap(SyncPointId syncPointId);

        /// <summary>
        ///     Checks if a Syncpoint can be unmapped.
        /// </summary>
        /// <param name="syncPointId">An unique SyncPoint ID.</param>
        /// <returns>whether SyncPoint can be unmapped, and when not, a specific reason why can not</returns>
        CanUnmap CanUnmapSyncPoint(SyncPointId syncPointId);

        /// <summary>
        ///     Checks if a Syncpoint requires data loss notification before unmapping.
        /// </summary>
        /// <param name="syncPointId">An unique SyncPoint ID.</param>
        /// <returns>specifies whether data loss notification is required</returns>
        bool ShouldShowDataLossNotification(SyncPointId syncPointId);
        /// <summary>
        ///     Delete the SyncPoint.
        /// </summary>
        /// <param name="syncPointId">An unique SyncPoint ID.</param>
        /// <param name="alsoDeleteLocalFolder">true if the local folder should be deleted; otherwise false, meaning that the folder will just be converted to a regular folder.</param>
        void Delete(SyncPointId syncPointId, bool alsoDeleteLocalFolder);

        /// <summary>
        ///     Rename the SyncPoint.
        /// </summary>
        /// <param name="syncPointId">An unique SyncPoint ID</param>
        /// <param name="newName">The new name for the SyncPoint.</param>
        /// <returns>SyncPoint object matching the specified SyncPointId input.</returns>
        SyncPoint Rename(SyncPointId syncPointId, string newName);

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
        CanMapAtPathStatus CanAdd(string path, out SyncPoint conflictingSyncPoint);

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
        CanMapAtPathStatus CanMap(SyncPointId syncPointId, string path,
            out IEnumerable<SyncPoint> conflictingSyncPoint);

        /// <summary>
        ///     Creates a new SyncPoint at the specified path. A SyncPoint can only be created in the default SyncPoint location or
        ///     in the folders to map location.
        /// </summary>
        /// <param name="path">The path specifying where to create the new SyncPoint.</param>
        /// <returns>SyncPoint object matching the specified path input.</returns>
        SyncPoint Add(string path);

        /// <summary>
        ///     Shows dialog to add (create) SyncPoint at the specified directory path.
        /// </summary>
        /// <param name="path">The directory where the SyncPoint should be created. If the path is to a file, the containing directory will be used.</param>
        void DisplayAdd(string path);

        /// <summary>
        ///     Gets the SyncPoint for a specific local path (the full path to a folder in the file system).
        /// </summary>
        /// <param name="path">The full path to a folder in the local file system. This path must belong to a folder that is inside a SyncPoint for the method to be successful.</param>
        /// <returns>The SyncPoint for the specified path or null if the path was not within a SyncPoint or was not on the local machine.</returns>
        SyncPoint GetSyncPointForPath(string path);

        /// <summary>
        ///     Gets the SyncPoint identified by the specified shortcut path (the full path to the SyncPoint shortcut in the file
        ///     system).
        /// </summary>
        /// <param name="path">The full path where the SyncPoint shortcut is located</param>
        /// <returns>The SyncPoint for the specified path or null if the path was not a path to a SyncPoint shortcut.</returns>
        SyncPoint GetSyncPointByShortcutPath(string path);

        /// <summary>
        ///     Gets the SyncPoint for a specific mapped path (the full path to a mapped folder in the file system).
        /// </summary>
        /// <param name="path">The full path to a mapped folder in the local file system. If the path is not a path to a mapped folder on the current machine, this method returns null.</param>
        /// <returns>The SyncPoint for the specified path or null if the path was not a path to a mapped folder on the machine.</returns>
        SyncPoint GetSyncPointFromMappedPath(string path);

        /// <summary>
        ///     Gets the collection of <see cref="SyncPoint" />s.
        /// </summary>
        /// <returns>A collection of SyncPoint objects.</returns>
        IEnumerable<SyncPoint> GetSyncPoints();

        /// <summary>
        ///     Initiates a refresh of the list of the <see cref="SyncPoint" />s.
        /// </summary>
        void RefreshSyncPoints();

        /// <summary>
        ///     Schedules a refresh of the list of <see cref="SyncPoint" />s when one isn't already in-progress.
        /// </summary>
        /// <param name="regionalOrchestrationLayerId">Indicates that this refresh was triggered by in-service subscription notification</param>
        void ScheduleRefreshSyncPoints(int regionalOrchestrationLayerId);

        /// <summary>
        ///     Gets the collection of <see cref="StorageEndpoint" />s.
        /// </summary>
        /// <returns>A collection of StorageEndpoint objects.</returns>
        IEnumerable<StorageEndpoint> GetStorageEndpoints();

        /// <summary>
        ///     Gets the collection of <see cref="RegionalOrchestrationLayer" />s.
        /// </summary>
        /// <returns>A collection of RegionalOrchestrationLayer objects.</returns>
        IEnumerable<RegionalOrchestrationLayer> GetRegionalOrchestrationLayers();

        /// <summary>
        ///     Goes to MyDordalor UI in browser.
        /// </summary>
        string GetMyDordalorUrl();

        /// <summary>
        ///     Navigates your favorite web browser to the online file browser url for the current account
        /// </summary>
        string GetOnlineFileBrowserUrl();

        /// <summary>
        /// Navigates to the customer support site, or the Dordalor Help site if the customer-specific help URL is not assigned.
        /// </summary>
        /// <returns></returns>
        string GetHelpUrl();

        /// <summary>
        /// Navigates to the feedback site or generic ">Dordalor feedback site if <see cref="Policy.FeedbackUrl"> is not assigned.
        /// </summary>
        /// <returns></returns>
        string GetFeedbackUrl();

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
        CanShareSyncPathStatus CanShare(string path, bool isDirectory, out SyncPoint conflictingSyncPoint);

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
        CanShareSyncPathStatus CanShare(SyncPointId id, out SyncPoint conflictingSyncPoint);

        /// <summary>
        ///     Opens a dialog with different options for sharing the local folder specified by the folder path given.
        /// </summary>
        /// <param name="shortcutOrFolderPath">
        ///     The shortcut or folder path to the folder to share. If the passed in path to the folder is a shortcut, it will be
        ///     translated to the path it points to.
        /// </param>
        void DisplayShareFolder(string shortcutOrFolderPath);

        /// <summary>
        ///     Opens a dialog with different options for displaying existing participants on the share of the local folder
        ///     specified by the folder path given.
        /// </summary>
        /// <param name="shortcutOrFolderPath">
        ///     The shortcut or path to the folder to manage participants on. If the passed in path
        ///     to the folder is a shortcut, it will be translated to the path it points to.
        /// </param>
        void DisplayManageParticipants(string shortcutOrFolderPath);

        /// <summary>
        ///     Checks if participants can be managed for the specified sync path.
        /// </summary>
        /// <param name="shortcutOrFolderPath">
        ///     The shortcut or path for which to check whether participants can be managed. If the
        ///     passed in path to the folder is a shortcut, it will be translated to the path it points to.
        /// </param>
        /// <returns>A value indicating whether participants can be managed, and if not, what the reason is.</returns>
        CanShareSyncPathStatus CheckCanManageParticipants(string shortcutOrFolderPath);

        /// <summary>
        ///     Checks if participants can be managed for the specified SyncPointId.
        /// </summary>
        /// <param name="syncPointId">An unique SyncPoint ID</param>
        /// <returns>A value indicating whether participants can be managed, and if not, what the reason is.</returns>
        CanShareSyncPathStatus CheckCanManageSyncPointParticipants(SyncPointId syncPointId);

        /// <summary>
        ///     Creates a SyncPoint for the sharing of the specified folder path and shares it with a list of
        ///     participants.
        /// </summary>
        /// <param name="folderPath">The local path to the folder to share.</param>
        /// <param name="participants">A list of participants to share the folder with.</param>
        /// <returns>The created SyncPoint.</returns>
        SyncPoint ShareFolder(string folderPath, IEnumerable<Participant> participants);

        /// <summary>
        ///     Shares an existing SyncPoint with a list of participants, changing its type to shared SyncPoint.
        /// </summary>
        /// <param name="syncPointId">Id of the SyncPoint to share.</param>
        /// <param name="participants">A list of participants to share the folder with.</param>
        /// <returns>The created SyncPoint.</returns>
        SyncPoint ShareSyncPoint(SyncPointId syncPointId, IEnumerable<Participant> participants);

        /// <summary>
        ///     Returns a list of protection statuses that the folder has with regards to potential sharing.
        /// </summary>
        /// <param name="shortcutOrFolderPath">The path to the folder to check.</param>
        /// <returns>List of protection statuses</returns>
        IEnumerable<PolicyProtectionStatus> GetFolderProtectionStatusForSharing(string shortcutOrFolderPath);

        /// <summary>
        ///     Returns a list of protection statuses that the syncpoint has with regards to potential sharing.
        /// </summary>
        /// <param name="syncPointId">The id of the SyncPoint to check.</param>
        /// <returns>List of protection statuses</returns>
        IEnumerable<PolicyProtectionStatus> GetSyncPointProtectionStatusForSharing(SyncPointId syncPointId);
        
        /// <summary>
        ///     Returns a list of protection statuses that the file has with regards to sharing.
        /// </summary>
        /// <param name="path">The path to the file</param>
        /// <returns></returns>
        IEnumerable<PolicyProtectionStatus> GetProtectionStatus(string path);

        /// <summary>
        ///     Opens a dialog with different options for sharing the local file or creating a link.
        /// </summary>
        /// <param name="path">The path to the file that contains the share link to share.</param>
        void DisplayShareFileUrl(string path);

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
        string GetSelectInOnlineBrowserUrl(string fileOrFolderPath);

        /// <summary>
        ///     Defines the url that will be returned for the SelectGetOnlineLocationUrlSelect method.
        /// </summary>
        /// <param name="path">
        ///     The path to the file that should be opened online. The file must live inside a SyncPoint to be
        ///     recognized.
        /// </param>
        /// <param name="action">Specifies whether the file should be opened for viewing or for editing.</param>
        /// <returns>The URL to open the file in Office Online.</returns>
        string GetOpenFileInOfficeOnlineUrl(string path, WopiOpenFileAction action, WopiFileLockCase fileLockCase);

        /// <summary>
        /// Defines whether the file can be opened in Office Online.
        /// </summary>
        /// <param name="path">A path to the file.</param>
        /// <returns>A response that specifies whether the file can be opened in Office Online.</returns>
        CanOpenFileInOfficeOnlineResult CanOpenFileInOfficeOnline(string path);

        /// <summary>
        /// Defines whether the file can be opened in Office Online, and if possible opens it.
        /// </summary>
        /// <param name="path">A path to the file.</param>
        void RequestOpenFileInOfficeOnline(string path, WopiOpenFileAction action);

        /// <summary>
        /// Opens the file in Office Online.
        /// </summary>
        /// <param name="path">A path to the file.</param>
        /// <param name="action">Specifies whether the file should be opened for viewing or for editing.</param>
        void OpenFileInOfficeOnline(string path, WopiOpenFileAction action, WopiFileLockCase wopiFileLockCase);

        /// <summary>
        /// Closes the file that is open locally in an Office application; when no local in-use
        /// record exists for the path nothing is closed.
        /// </summary>
        void CloseFileInOffice(string path, bool closeAppIfNoOpenFiles);

        /// <summary>
        /// Replaces the locally open file with its latest cloud version, optionally saving local
        /// changes first; a path with no local in-use record is ignored.
        /// </summary>
        void SwitchToLatestVersion(string path, bool shouldSaveLocalChanges);

        /// <summary>
        /// Gets information about the file in use on the current machine.
        /// </summary>
        /// <param name="path">The path to the file.</param>
        /// <returns>FileInUse object when there is a file in use; otherwise - null. </returns>
        FileInUse FindLocalFileInUse(string path);

        /// <summary>
        /// Gets a <see cref="FileInUse"/> object that provides a summary of the device and user in possession of the file on the account.
        /// </summary>
        /// <param name="path">The path to the file.</param>
        /// <returns>An IEnumerable of FileInUse objects that contain information about devices with the file open on the account.</returns>
        IEnumerable<FileInUse> GetFileInUseInformation(string path);

        /// <summary>
        ///     Excludes a given type from a given folder path. Can be used to exclude a file specified type, or a directory,
        ///     specified type.
        /// </summary>
        /// <param name="exclusionType">The type of objects to exclude.</param>
        /// <param name="path">The path on which to exclude the given type.</param>
        void Exclude(ExclusionType exclusionType, string path);

        /// <summary>
        ///     Attempts to exclude a given type from a given folder path. Can be used to exclude a file specified type, or a
        ///     directory,
        ///     specified type.
        /// </summary>
        /// <param name="exclusionType">The type of objects to exclude.</param>
        /// <param name="path">The path on which to exclude the given type.</param>
        void ExcludeWithErrorNotification(ExclusionType exclusionType, string path);

        /// <summary>
        ///     Check if a given type from a given folder path can be excluded. Can be used to exclude a file specified type, or a
        ///     directory,
        ///     specified type.
        /// </summary>
        /// <param name="exclusionType">The type of objects to exclude.</param>
        /// <param name="path">The path on which to exclude the given type.</param>
        CanExcludePath CanExclude(string path, ExclusionType exclusionType);

        /// <summary>
        ///     Displays the UI to exclude a specific file.
        /// </summary>
        /// <param name="path">The path of the file to exclude.</param>
        void DisplayExcludeFile(string path);

        /// <summary>
        ///     Display user notification that the requested path can not be excluded since it is a default SyncPoint location.
        /// </summary>
        void DisplayCanNotExcludeDefaultSyncpointLocation();

        /// <summary>
        ///     Display user notification that the requested path can not be excluded since it is a in folder to map.
        /// </summary>
        void DisplayCanNotExcludeInFoldersToMapLocation(string path);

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
        void RemoveExclusions(IEnumerable<int> exclusionIdsToRemove, IEnumerable<int> expectedRemainingExclusionIds);

        /// <summary>
        ///     Gets a collection of Exclusion objects.
        /// </summary>
        IEnumerable<Exclusion> GetExclusions();

        /// <summary>
        ///     Check if a given folder path is excluded.
        /// </summary>
        /// <param name="path">The path on which to check whether it is excluded.</param>
        /// <param name="isDirectory">A value indicating whether path denotes a directory.</param>
        /// <returns>true if the exclude directory exist in the exclusion list</returns>
        bool IsExcluded(string path, bool isDirectory);

        /// <summary>
        ///     Returns the DordaLor OS state of the given SyncPoint or file.
        /// </summary>
        FileSystemItemState GetStatus(string path, bool isDirectory = default(bool));

        /// <summary>
        ///     Returns the the data that should be displayed on the "about" window.
        /// </summary>
        TransferInformation GetTransferInformation();

        /// <summary>
        /// Stores the machine identity and token used to talk to the service; the first call on an
        /// unregistered machine also starts the login process and blocks until the sync points are
        /// ready.
        /// </summary>
        void UpdateCredentials(Guid machineId, SecureString machineToken, DateTime machineTokenValidUntilUtc);

        /// <summary>
        ///     Returns the the paths that are currently in the upload queue.
        /// </summary>
        IEnumerable<PathAndSize> GetUploadQueue();

        /// <summary>
        ///     Returns the the paths that are currently in the download queue.
        /// </summary>
        IEnumerable<PathAndSize> GetDownloadQueue();

        /// <summary>
        ///     Retrieves the quota for the primary SyncPoint.
        /// </summary>
        Quota GetQuota();

        /// <summary>
        /// Removes shell shortcuts and then unregisters this machine from the account when a
        /// machine ID has been stored.
        /// </summary>
        void UnlinkAccount(bool skipUnlinkMachineWhenNetworkOff = false);

        /// <summary>
        ///     Erases cache, mappings and settings; then exits with COMPLETE_RESET exit code.
        /// </summary>
        /// <param name="logMessage">A message with detailed information about the reason for performing this action</param>
        void ResetDataStore(string logMessage);

        /// <summary>
        ///     Gets the policy for the default storage vault.
        /// </summary>
        Policy GetCompanyPolicy();

        /// <summary>
        ///     Get absolute Url to browse SyncPoint
        /// </summary>
        /// <param name="browseSyncpointDetails">element of <see cref="BrowseSyncpointDetails"/></param>
        string GetBrowseSyncPointUrl(BrowseSyncpointDetails browseSyncpointDetails);

        /// <summary>
        ///     Sets the security token for a specified storage endpoint.
        /// </summary>
        /// <param name="storageEndpointId">An unique storage endpoint ID.</param>
        /// <param name="token">A security token.</param>
        void SetStorageEndpointToken(Guid storageEndpointId, string token);

        /// <summary>
        ///     Gets the security token for a specified storage endpoint.
        /// </summary>
        /// <param name="storageEndpointId">An unique storage endpoint ID.</param>
        /// <returns>A security token</returns>
        string GetStorageEndpointToken(Guid storageEndpointId);

        /// <summary>
        ///     Sends an email with a confirmation code to a recipient.
        /// </summary>
        /// <param name="storageEndpointId">An unique storage endpoint ID.</param>
        /// <param name="syncPointId">A sync point ID</param>
        void SendExternalUserConfirmationCodeEmail(Guid storageEndpointId, SyncPointId syncPointId);

        /// <summary>
        ///     Sets the storage endpoint security token using the given password.
        /// </summary>
        /// <remarks>
        ///     This method is typically used to retrieve a security token after a previous exception was raised that
        ///     indicates that a token is required for authentication.
        /// </remarks>
        /// <param name="storageEndpointId">An unique storage endpoint ID.</param>
        /// <param name="password">The password to use when retrieving the token</param>
        void ObtainAndSetStorageEndpointTokenViaPassword(Guid storageEndpointId, string password);

        /// <summary>
        ///     Retrives token access cookie from storage endpoint.
        /// </summary>
        /// <param name="storageEndpointId">An unique storage endpoint ID</param>
        /// <returns>Token</returns>
        string ObtainStorageEndpointCookie(Guid storageEndpointId);

        /// <summary>
        ///     Determines whether confirmation code is valid.
        /// </summary>
        /// <param name="storageEndpointId">An unique storage endpoint ID.</param>
        /// <param name="confirmationCode">Confirmation code</param>
        /// <returns>True for valid code, otherwise false</returns>
        bool ValidateConfirmationCode(Guid storageEndpointId, string confirmationCode);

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
        void ObtainAndSetStorageEndpointTokenViaConfirmationCode(Guid storageEndpointId, string confirmationCode,
            string password);

        /// <summary>
        ///     Gets the collection of users for the account.
        /// </summary>
        /// <returns>A collection of User objects.</returns>
        IEnumerable<string> GetCompanyUsersEmail();

        /// <summary>
        ///     Gets the collection of users for the account.
        /// </summary>
        /// <returns>A collection of User objects.</returns>
        IEnumerable<User> GetCompanyUsers();

        /// <summary>
        ///     Gets the collection of groups for the account.
        /// </summary>
        /// <returns>A collection of Group objects.</returns>
        IEnumerable<Group> GetCompanyGroups();

        /// <summary>
        ///     Gets a list of the user names and email addresses for a specified number of users matching the keyword.
        /// </summary>
        /// <param name="keyword">The keyword to search the user names.</param>
        /// <param name="count">The amount of maximum results to return.</param>
        /// <returns>A collection of keywords that matched.</returns>
        IEnumerable<UserSuggestResult> GetCompanyUserSuggestions(string keyword, int count);

        /// <summary>
        ///     Gets a list of the group names for a specified number of groups matching the keyword.
        /// </summary>
        /// <param name="keyword">The keyword to search the group names.</param>
        /// <param name="count">The amount of maximum results to return.</param>
        /// <returns>A collection of keywords that matched.</returns>
        IEnumerable<Group> GetCompanyGroupSuggestions(string keyword, int count);

        /// <summary>
        ///     Retrieves the default storage endpoint quota for the primary SyncPoint.
        /// </summary>
        Quota GetDefaultStorageEndpointQuota();

        /// <summary>
        ///     Retrieves the quotas of all owned storage endpoints for the account.
        /// </summary>
        IEnumerable<Quota> GetOwnedStorageEndpointsQuota();

        /// <summary>
        ///     Gets the collection of quotas of all shared storage endpoints for the account.
        /// </summary>
        IEnumerable<Quota> GetSharedStorageEndpointsQuota();

        /// <summary>
        ///     Displays UI with notification that something could not be done for the syncpoint because of a admin policy that
        ///     prevents it.
        /// </summary>
        void DisplayExcludedByAdminPolicy();

        /// <summary>
        ///     Displays UI with notification that something could not be done for the path since the parent folder is excluded.
        /// </summary>
        void DisplayCanNotIncludeInsideExcludedFolder(string path, bool mandatory);

        /// <summary>
        ///     Checks whether write permission is allowed at the specified path (for current user).
        /// </summary>
        /// <param name="path">A path to check</param>
        /// <returns>true if current user has write permission</returns>
        bool HasWritePermissionAtPath(string path);

        /// <summary>
        ///     Displays the main window
        /// </summary>
        void DisplayStartupUI();

        /// <summary>
        ///     Display UI for managing version history of selected file.
        /// </summary>
        /// <param name="path">Path to file</param>
        void DisplayManage(string path);

        /// <summary>
        ///     Displays UI to include a specific file.
        /// </summary>
        /// <param name="path">The path of the file to include.</param>
        void DisplayIncludeFile(string path);

        /// <summary>
        ///     Displays the UI Exclude a specific folder.
        /// </summary>
        /// <param name="path">the path of the folder to exclude</param>
        void DisplayExcludeFolder(string path);

        /// <summary>
        ///     Displays the UI Include a specific folder.
        /// </summary>
        /// <param name="path">the path of the folder to include</param>
        void DisplayIncludeFolder(string path);

        /// <summary>
        ///     Displays the help url in th browser
        /// </summary>
        void DisplayHelpUrl();

        /// <summary>
        ///     Displays the online version of a Syncpoint from its ID
        /// </summary>
        /// <param name="syncPointId">Id of the Syncpoint</param>
        void BrowseSyncPointOnlineById(SyncPointId syncPointId);

        /// <summary>
        ///     Display SyncPath online
        /// </summary>
        /// <param name="shortcutOrFolderPath">Path of the Syncpoint</param>
        /// <returns>A value indicating whether the operation successful.</returns>
        bool BrowseSyncPointOnlineByPath(string shortcutOrFolderPath);

        /// <summary>
        ///     Gets all SyncPoints that are descendants of the specified SyncPoint.
        /// </summary>
        /// <param name="parentSyncPointId">The ID of the parent SyncPoint.</param>
        /// <returns>The descendants of the specified SyncPoint.</returns>
        IEnumerable<SyncPoint> GetDescendentsForSyncPoint(SyncPointId parentSyncPointId);

        /// <summary>
        ///     Gets the collection of SyncPoints for the given parentSyncPointId.
        /// </summary>
        IEnumerable<SyncPoint> GetExplicitlyMappedDescendentsForSyncPoint(SyncPointId parentSyncPointId);

        /// <summary>
        ///     Returns the syncpoin and file syncronization states.
        /// </summary>
        /// <param name="path">The path to the file.</param>
        /// <returns>A <see cref="InUseState" /> value representing the current state of a Dordalor.</returns>
        InUseState GetInUseState(string path);

        /// <summary>
        ///     Loads (synchronously) the regional orchestration layers during installation.
        /// </summary>
        void LoadRegionalOrchestrationLayersDuringInstallation(string email);

        /// <summary>
        ///     Returns the home region for the account.
        /// </summary>
        /// <returns>The home RegionalOrchestrationLayer.</returns>
        RegionalOrchestrationLayer GetHomeRegionalOrchestrationLayer();

        /// <summary>
        /// You should wait till till this method returns true before calling any other method that expects a syncpoint to exist.
        /// </summary>
        /// <returns>A value indicating whether the syncpoints are initialized and synced with the server.</returns>
        bool GetSyncPointsInitializedStatus();

        /// <summary>
        ///     Returns the current logical drive path.
        /// </summary>
        /// <returns>
        ///     The logical drive path if the drive is configured on this computer; otherwise empty string.  Drive needn't be
        ///     active.
        /// </returns>
        string GetDordalorDrivePath();

        /// <summary>
        ///     Returns the current logical drive state.
        /// </summary>
        /// <returns>The <see cref="DriveState" /> if the drive is configured on this computer; otherwise <seealso cref="DriveState.NotMounted" />.</returns>
        DriveState GetDordalorDriveState();

        /// <summary>
        ///     Returns the current physical sync entry folder path to be used by default when mounting a sync drive.
        /// </summary>
        /// <returns>
        ///     The physical path if the drive is enabled on this computer; otherwise the default sync folder path.  Drive needn't
        ///     be active.
        /// </returns>
        string GetDordalorEntryFolderPath();

        /// <summary>
        ///     Sets the maximum local capacity that Dordalor Drive should use.
        /// </summary>
        /// <param name="cacheSizeInBytes">The maximum capacity to be allocated to the cache in bytes</param>
        void SetDriveCacheSize(long cacheSizeInBytes);

        /// <summary>
        ///     Returns a suitable path for the given SyncPoint id and user provided name.
        /// </summary>
        /// <param name="syncPointId">Id of the SyncPoint to check</param>
        /// <param name="parentPath">Parent path of the path that will be suggested.</param>
        /// <param name="userSelectedName">Name that the user supplied.</param>
        /// <returns>The name of the folder where the SyncPoint should be created if the user doesn't specified otherwise.</returns>
        string GetSyncPointPath(SyncPointId syncPointId, string parentPath, string userSelectedName = "");

        /// <summary>
        ///     Set enabled indicator "Available offline" on <see cref="TrackedItem" /> by given path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="enabled">if set to <c>true</c> [enabled].</param>
        /// <param name="isDirectory">if set to <c>true</c> [is directory].</param>
        void SetFavorite(string path, bool enabled, bool isDirectory);

        /// <summary>
        ///     Set enabled indicator "Available offline" on <see cref="TrackedItem" /> by given path and shows confirmation dialog
        ///     when there is low disk free space.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="enabled">if set to <c>true</c> [enabled].</param>
        /// <param name="isDirectory">if set to <c>true</c> [is directory].</param>
        void SetAvailableOfflineWithConfirmation(string path, bool enabled, bool isDirectory);

        /// <summary>
        ///     Displays UI with notification that Item could not be favorited with a specific reason.
        /// </summary>
        /// <param name="path">Path to file or folder.</param>
        /// <param name="reason">Reason why the system could not favorite.</param>
        void DisplayCanNotFavorite(string path, CanNotFavoriteReason reason);

        /// <summary>
        ///     Displays UI with notification that Item could not be favorited because there isn't enough free space on the
        ///     harddrive.
        /// </summary>
        /// <param name="path">Path to file or folder.</param>
        void DisplayFavoriteLowFreeSpace(string path);

        /// <summary>
        ///     Displays UI with notification that path is not a part of a SyncPoint.
        /// </summary>
        /// <param name="path">Path to file or folder.</param>
        void DisplayNotPartOfASyncPoint(string path);

        /// <summary>
        ///     Get informations about used storage space for SyncDrive, mapped folders and selective copy.
        /// </summary>
        /// <returns>Object with informations about space used by Syncpoints</returns>
        LocalStorageSpaceInfo GetLocalStorageSpaceInfo();

        /// <summary>
        ///     Removes all 'available offline' for all <see cref="TrackedItem" />s
        /// </summary>
        void ClearFavorites();

        /// <summary>
        ///     Clears downloaded but unlocked files from the cache.
        /// </summary>
        void ClearDriveCache();

        /// <summary>
        ///     Get informations about size of <see cref="TrackedItem" /> by given path.
        /// </summary>
        /// <param name="path">Path to file of folder</param>
        /// <returns>The Length of the item in bytes.</returns>
        long GetTrackedItemSize(string path);

        /// <summary>
        ///     Return SyncPoint with Opened Files.
        /// </summary>
        /// <param name="syncPoints">List of SyncPoints</param>
        /// <returns>Return List of Syncpoints which has atleast one file opened.</returns>
        IEnumerable<SyncPoint> GetSyncPointsWithOpenedFiles(IEnumerable<SyncPoint> syncPoints);

        /// <summary>
        ///     Determines whether given path has any open file.
        /// </summary>
        /// <param name="path">Path to check.</param>
        /// <returns>True if the folder has any opened file including sub folders.</returns>
        bool HasDirectoryOpenFiles(string path);

        /// <summary>
        ///     Attempts to retry connecting to Dordalor.
        /// </summary>
        void RetryConnecting();

        /// <summary>
        ///     Checks if a Syncpoint share can be accepted by the specified recipient.
        /// </summary>
        /// <param name="path">Path to SyncPoint to share.</param>
        /// <param name="recipient">Recipient to share with.</param>
        /// <returns>
        ///     Whether SyncPoint can be shared or the reason why can not
        /// </returns>
        CanAcceptFolderShareStatus CanAcceptFolderShare(string path, string recipient);

        /// <summary>
        ///     Checks if a Syncpoint share can be accepted by the specified recipient.
        /// </summary>
        /// <param name="syncpointId">An unique SyncPoint ID to share.</param>
        /// <param name="recipient">Recipient to share with.</param>
        /// <returns>
        ///     Whether SyncPoint can be shared or the reason why can not
        /// </returns>
        CanAcceptFolderShareStatus CanAcceptSyncPointShare(SyncPointId syncPointId, string recipient);

        /// <summary>
        ///     Checks if a SyncPoint file share can be accepted by the specified file path and recipient
        /// </summary>
        /// <param name="path">SyncPoint file path</param>
        /// <param name="recipient">Recipient to share with</param>
        /// <returns>True if the SyncPoint file share can be accepted by the recipient</returns>
        bool CanAcceptLinkShare(string path, string recipient);

        /// <summary>
        ///     Refreshes the storage endpoints.
        /// </summary>
        /// <param name="getNow">
        ///     If set to true, retrieves the list of storage endpoints now (by blocking) as opposed to queuing the
        ///     request for later.
        /// </param>
        void RefreshStorageEndpointSet(bool getNow = false);

        /// <summary>
        ///     Sets the storage endpoint certificate thumbprint.
        /// </summary>
        /// <param name="storageEndpointId">An unique storage endpoint ID.</param>
        /// <param name="certificateThumbprint">The certificate thumbprint.</param>
        void SetStorageEndpointCertificate(Guid storageEndpointId, string certificateThumbprint);

        /// <summary>
        /// Displays the UI needed to map the SyncPoint
        /// </summary>
        /// <param name="syncPointId"></param>
        void DisplayMapSyncPointUI(SyncPointId syncPointId);

        /// <summary>
        /// Displays the dialog offering to migrate the local folder to the sync drive
        /// </summary>
        /// <param name="path">the path of the shared Folder</param>
        void DisplayMigrateLocalFolderToSyncDriveDialog(string path);

        /// <summary>
        /// Determines whether a Syncpoint can be mapped
        /// </summary>
        /// <param name="syncPointId">An unique SyncPoint ID.</param>
        /// <returns>When mapping a SyncPoint is allowed or not allowed.</returns>
        bool IsSyncPointMappingAllowed(SyncPointId syncPointId);

        /// <summary>
        /// Displays the UI to delete the SyncPoint
        /// </summary>
        /// <param name="shortcutOrFolderPath">path to the syncpoint shortcut or the local folder that points to the syncpoint</param>
        void DisplayDeleteSyncPointUI(string shortcutOrFolderPath);


        /// <summary>
        ///     Checks if a specified SyncPoint can be deleted
        /// </summary>
        /// <param name="syncPointId">An unique SyncPoint ID</param>
        /// <returns>Whether a SyncPoint can be deleted if can</returns>
        bool CanDeleteSyncPoint(SyncPointId syncPointId);

        /// <summary>
        ///     Checks if the specified SyncPoint can be deleted
        /// </summary>
        /// <param name="shortcutOrFolderPath">path to the syncpoint shortcut or the local folder that points to the syncpoint</param>
        /// <returns>Whether a SyncPoint can be deleted if can</returns>
        bool CanDeleteSyncPointByPath(string shortcutOrFolderPath);

        /// <summary>
        ///     Checks if a specified SyncPoint can be converted from a proper SyncPoint to a local folder
        /// </summary>
        /// <param name="syncPointId">An unique SyncPoint ID</param>
        /// <returns>Whether a SyncPoint can be converted from a proper SyncPoint to a local folder if can</returns>
        CanDeleteLocalFolderResult CanDeleteLocalFolder(SyncPointId syncPointId);

        /// <summary>
        ///     Checks if a sync point has active uploads depending on it.
        /// </summary>
        /// <param name="syncPointId">An unique SyncPoint ID</param>
        /// <returns>specifies whether at least one upload is happening from the sync point</returns>
        bool IsSyncPointUploading(SyncPointId syncPointId);

        /// <summary>
        /// Displays a dalog asking for confirmation to unmap syncpoint
        /// </summary>
        /// <param name="syncPointId">An unique SyncPoint ID</param>
        void UnMapSyncPointWithConfirmation(SyncPointId syncPointId);

        /// <summary>
        /// Makes Dordalor stop observing a folder in the shell.
        /// </summary>
        /// <param name="path"></param>
        void EndObservingFolderInShell(string path);

        /// <summary>
        /// Gets the participants with whom a SyncPoint is being shared.
        /// </summary>
        /// <param name="syncPointId">The SyncPointId instance.</param>
        /// <param name="participants">An enumeration of participants with whom the SyncPoint is being shared.</param>
        /// <returns>A value indicating whether the SyncPoint participants can be returned and if not, what the reason is.</returns>
        CanViewParticipantsResult TryGetSyncPointParticipants(SyncPointId syncPointId,
            out IEnumerable<Participant> participants);

        /// <summary>
        /// Gets the current bandwidth profile.
        /// </summary>
        BandwidthProfile GetBandwidthProfile();

        /// <summary>
        /// Updates the settings pertaining to the reshare permissions and notification for the specified SyncPoint.
        /// </summary>
        /// <param name="syncPointId">The SyncPointId instance.</param>
        /// <param name="syncPointResharingPermission">A <see cref="SyncPointResharingPermission"/> value indicating what resharing permissions to apply on the specified SyncPoint.</param>
        /// <param name="notifyOnResharing">
        /// A value indicating whether to notify all participants of the specified SyncPoint in the event of resharing.
        /// </param>
        SyncPoint UpdateSyncPointResharingSettings(SyncPointId syncPointId,
            SyncPointResharingPermission syncPointResharingPermission, bool notifyOnResharing);

        /// <summary>
        /// Gets the immediate SyncPoint for the given path.
        /// </summary>
        /// <remarks>
        /// Immediate SyncPoint over here refers to the SyncPoint for which the given path is next encountered going up the folder hierarchy or down to the end of the path.
        /// </remarks>
        /// <param name="path">The path to a folder or a file at which to look for a SyncPoint.</param>
        /// <returns><see cref="SyncPoint"/> object corresponding to the path that was provided if found, null otherwise.</returns>
        SyncPoint GetImmediateSyncPointForPath(string path);

        /// <summary>
        /// Returns a value indicating whether a SyncPoint with the specified path was found.
        /// </summary>
        /// <remarks>
        /// If the function returns true, the SyncPoint will be a value other than null. Otherwise it will be null.
        /// </remarks>
        /// <param name="path">The path to check for a SyncPoint instance.</param>
        /// <param name="syncPoint">The SyncPoint instance.</param>
        /// <returns>A value indicating whether a SyncPoint with the specified path was found.</returns>
        bool TryGetSyncPointByShortcutOrFolderPath(string path, out SyncPoint syncPoint);

        /// <summary>
        /// Migrates a folder into a Drive SyncPoint.
        /// </summary>
        /// <param name="path">The path to migrate into a drive SyncPoint.</param>
        void MigrateFolderToSyncDrive(string path);

        /// <summary>
        /// Determines if the specified folder has files that are excluded.
        /// </summary>
        /// <param name="path">The path of the folder to check.</param>
        /// <returns>A value indicating whether the specified folder has files that are excluded.</returns>
        bool HasDirectoryExcludedFiles(string path);

        /// <summary>
        /// Determines if the specified file can be locked.
        /// </summary>
        /// <param name="path">The path of the file to check.</param>
        /// <returns>
        ///     A value that indicates if the file can be locked and the reason why it cannot.
        /// </returns>
        CanChangeFileLock CanLockFile(string path);

        /// <summary>
        /// Determines if the specified file can be unlocked.
        /// </summary>
        /// <param name="path">The path of the file to check.</param>
        /// <returns>
        ///     A value that indicates if the file can be unlocked and the reason why it cannot.
        /// </returns>
        CanChangeFileLock CanUnlockFile(string path);

        /// <summary>
        /// Determines if the file lock on the specified file can be updated.
        /// </summary>
        /// <param name="path">The path of the file to check.</param>
        /// <returns>
        ///     A value that indicates if the file lock can be updated and the reason why it cannot.
        /// </returns>
        CanChangeFileLock CanUpdateFileLock(string path);

        /// <summary>
        /// Displays the lock file dialog for the specified file path.
        /// </summary>
        /// <param name="path">The path of the file for which the dialog is to be displayed.</param>
        void DisplayLockFileDialog(string path);

        /// <summary>
        /// Displays the unlock file dialog for the specified file path.
        /// </summary>
        /// <param name="path">The path of the file for which the dialog is to be displayed.</param>
        void RequestUnlockFile(string path, FileLockTriggeringAction triggeringAction);

        /// <summary>
        /// Displays the file lock settings dialog for the specified file path.
        /// </summary>
        /// <remarks>
        /// This method will be called when the user requests the file lock status dialog when the 
        /// file is already locked.
        /// </remarks>
        /// <param name="path">The path of the file for which the dialog is to be displayed.</param>
        /// <param name="fileLock">The details of the existing file lock on the file.</param>
        void DisplayLockSettingsDialog(string path, FileLock fileLock);

        /// <summary>
        /// Locks the specified file for the specified duration.
        /// </summary>
        /// <param name="path">The path of the file to lock.</param>
        /// <param name="lockDuration">The duration of time to hold the lock for.</param>
        FileLock LockFile(string path, TimeSpan lockDuration, FileLockTriggeringAction triggeringAction);

        /// <summary>
        /// Updates the file lock on the specified file by extending its expiration by the specified duration.
        /// </summary>
        /// <param name="path">The path of the file for which the lock is to be updated.</param>
        /// <param name="lockDuration">The duration by which to extend the life of the lock.</param>
        FileLock UpdateFileLock(string path, TimeSpan lockDuration, FileLockTriggeringAction triggeringAction);

        /// <summary>
        /// Releases a file lock on the specified file.
        /// </summary>
        /// <param name="path">The path of the file for which the lock is to be removed.</param>
        void UnlockFile(string path, FileLockTriggeringAction triggeringAction);

        /// <summary>
        /// Retrieves the file lock, if any, for the specified path.
        /// </summary>
        /// <remarks>
        /// This method will call the server each time.
        /// </remarks>
        /// <param name="path">The path of the file for which the file lock is sought.</param>
        /// <returns>The file lock on the specified file if it exists; otherwise null.</returns>
        FileLock GetFileLock(string path);

        /// <summary>
        /// Tries to retrieve any cached copy of the file lock for the specified file.
        /// </summary>
        /// <remarks>
        /// This method will not return any remote status changes. The timestamp for the file lock takes precedence over used to check for concurrency
        /// </remarks>
        /// <param name="path">The path of the file for which the file lock is sought.</param>
        /// <param name="fileLock">The file lock instance if found; otherwise null.</param>
        /// <returns>A value indicating whether the file lock was found.</returns>
        bool TryGetCachedFileLock(string path, out FileLock fileLock);

        /// <summary>
        /// Gets the origin of the specified file lock.
        /// </summary>
        /// <param name="fileLock">The file lock instance.</param>
        /// <returns>A value indicating the origin of the specified file lock.</returns>
        FileLockOrigin GetFileLockOrigin(FileLock fileLock);

        /// <summary>
        ///     Sets the status of whether the user wants links to sub-folder shares via the downloaded share item in Dordalor Drive.
        /// </summary>
        void SetShowLinksToSubFolderSharesInDriveSetting(bool showLinksToSubFolderSharesInDrive);

        /// <summary>
        /// Returns a value indicating whether a User was found for the specified user ID.
        /// </summary>
        /// <param name="regionalOrchestrationLayerId">A regional orchestration layer id.</param>
        /// <param name="userId">The unique ID of the user.</param>
        /// <param name="user">The User instance.</param>
        /// <returns>A value indicating whether a User was found for the specified user ID.</returns>
        bool TryGetUserById(int regionalOrchestrationLayerId, Guid userId, out User user);

        /// <summary>
        /// Gets the users represented by the specified unique IDs.
        /// </summary>
        /// <remarks>
        /// If unique IDs for any users are specified, user address books are also looked up. However, results from the address books will have an email as the unique identifier and the ID parameter as Guid.Empty.
        /// </remarks>
        /// <param name="userIds">An array of user unique IDs for which to get users.</param>
        /// <param name="path">Any path to a file. This is used to get the RegionalOrchestrationLayerId of the file.</param>
        /// <returns>An enumeration of users represented by the specified unique IDs.</returns>
        IEnumerable<User> GetUsersById(Guid[] userIds, string path);

        /// <summary>
        /// Gets the avatars for the specified emails.
        /// </summary>
        /// <param name="emails">The emails for which avatars are to be sought.</param>
        /// <param name="size">The radius to which to crop the avatars.</param>
        /// <returns>The avatars for the specified emails.</returns>
        IDictionary<string, byte[]> GetAvatars(IEnumerable<string> emails, uint size = 80);

        /// <summary>
        /// Determines whether the specified file is part of the sync drive cache.
        /// </summary>
        /// <param name="path">The path of the file to check.</param>
        /// <returns>A value indicating whether the specified file is part of the sync drive cache.</returns>
        bool IsFileInCache(string path);

        /// <summary>
        /// Tries to obtain the most current file in use for the specified path if there is a local file in use.
        /// </summary>
        /// <param name="path">The path for which an in-use instance is sought.</param>
        /// <returns>The latest file in use for the specified path if there is a local file in use.</returns>
        FileInUse GetFileInUseToSwitchVersion(string path);

        /// <summary>
        /// Determines whether the specified file has remote edits.
        /// </summary>
        /// <param name="path">The path of the file to check for, if any.</param>
        /// <param name="fileinUseVersionId">The version to check for.</param>
        /// <returns>A value indicating whether the specified file has remote edits.</returns>
        bool FileHasRemoteEdits(string path, long? fileinUseVersionId);
    }
}
