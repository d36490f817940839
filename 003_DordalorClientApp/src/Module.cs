/*
 * Fills in a user-interface locator with the window and view-model factories, the show-and-browse
 * actions and the event handlers that the rest of the client calls through it, then subscribes
 * those handlers to the service and UI events. The static Load method runs once with the UI
 * dispatcher. It builds shared window managers keyed to that dispatcher's thread id and keeps
 * small pieces of state in local variables captured by the lambdas: re-entry flags and references
 * to windows that must stay single. Most delegates read other locator members only when invoked,
 * so the order of assignment inside Load matters only for code that runs during Load itself. Slow
 * work such as building or launching URLs goes through RunInBackground, while windows are created
 * on the dispatcher, often by marshalling with Dispatcher.Invoke.
 */
namespace Dordalor.Client.App
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Net;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Forms;
    using System.Windows.Interop;
    using System.Windows.Threading;

    using log4net;

    using Dordalor.Client.Cache;
    using Dordalor.Client.Drive;
    using Dordalor.Client.Events;
    using Dordalor.Client.InUseNotifications;
    using Dordalor.Client.Rest;
    using Dordalor.Client.Rest.Error;
    using Dordalor.Client.Upgrade;
    using Dordalor.Client.UI.WPF;
    using Dordalor.Client.UI.WPF.Data;
    using Dordalor.Client.UI.WPF.Resources;
    using Dordalor.Client.UI.WPF.Behaviors;
    using Dordalor.Client.UI.WPF.Windows;
    using Dordalor.Client.UI.WPF.View;
    using Dordalor.Client.UI.WPF.View.FileLocking;
    using Dordalor.Client.UI.WPF.View.FolderShare;
    using Dordalor.Client.UI.WPF.View.Setup;
    using Dordalor.Client.UI.WPF.View.SharedLink;
    using Dordalor.Client.UI.WPF.View.SharedLink.Windows;
    using Dordalor.Client.UI.WPF.ViewModel;
    using Dordalor.Client.UI.WPF.ViewModel.Common;
    using Dordalor.Client.UI.WPF.ViewModel.FileLocking;
    using Dordalor.Client.UI.WPF.ViewModel.FolderShare;
    using Dordalor.Client.UI.WPF.ViewModel.InUse;
    using Dordalor.Client.UI.WPF.ViewModel.SharedLink;
    using Dordalor.Client.Resources;
    using Dordalor.Client.Service;
    using Dordalor.Client.Service.Thrift;
    using Dordalor.Client.UI.WPF.Model;
    using Dordalor.Client.Shell;
    using Dordalor.Client.Sync;
    using Dordalor.Client.WOPI;

    using Application = System.Windows.Application;
    using Messages = Dordalor.Client.Resources.Messages;
    using TitleMessages = Dordalor.Client.UI.WPF.Resources.TitleMessages;

    /// <summary>
    /// Holds only Load and one private helper, so all state lives in the closures that Load creates
    /// and ends up referenced from the locator and the event subscriptions.
    /// </summary>
    public static class Module
    {
        /// <summary>
        /// Shared logger for the shell-icon check, sync point deletion failures and similar
        /// diagnostics raised by the delegates below.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(Module));

        /// <summary>
        /// Load bindings for user interface
        /// </summary>
        public static void Load(ServiceLocator serviceLocator, UILocator uiLocator, Dispatcher dispatcher)
        {
            //
            // DEPENDENCIES
            //
            DefaultWindowsManager windowManager = new DefaultWindowsManager(dispatcher.Thread.ManagedThreadId);

            // Lambda Builders
            uiLocator.CreateSsoViewModel = tryLoginSilently => new SsoViewModel(uiLocator, tryLoginSilently);
            // The factories from here to the end of this group only construct objects. None of
            // them shows anything, so callers decide between Show and ShowDialog and which thread
            // to use.
            uiLocator.CreateSSODialog = (ssoViewModel, title) => new SSOWindow(ssoViewModel, title);
            // syncPoinId is passed unchanged to the view model. Like most factories here, it
            // closes over uiLocator so the view model can reach other locator services later.
            uiLocator.CreateFolderExclusionsViewModel = syncPoinId => new FolderExclusionsViewModel(syncPoinId, uiLocator);
            uiLocator.CreateShareLinkViewModel = path => new SharedLinkViewModel(uiLocator, serviceLocator, path);
            uiLocator.CreateShareFolderViewModelForPath = path => new ShareFolderViewModel(uiLocator, serviceLocator, path);
            uiLocator.CreateShareFolderViewModelForSyncPoint = syncPoint => new ShareFolderViewModel(uiLocator, serviceLocator, syncPoint);
            uiLocator.CreateExcludeFileViewModel = path => new ExcludeFileViewModel(uiLocator, path);
            uiLocator.CreateIncludeFileViewModel = path => new IncludeFileViewModel(uiLocator, path);
            uiLocator.CreateSyncPointRemovalViewModel = syncPointViewModel => new SyncPointRemovalViewModel(uiLocator, syncPointViewModel);
            // Each call builds a fresh ClientUpgrader whose callback calls
            // SyncService.Quit(false), so the upgrader can stop the sync service without knowing
            // about the locator.
            uiLocator.CreateUpdateAvailableViewModel = updateAvailable =>
            {
                return new UpdateAvailableViewModel(uiLocator, new ClientUpgrader(updateAvailable, () => uiLocator.SyncService.Quit(false)), updateAvailable);
            };
            uiLocator.CreateStorageEndpointAuthViewModel = (storageEndpoint, syncPoint) =>
                new StorageEndpointAuthViewModel(uiLocator, storageEndpoint, syncPoint);
            uiLocator.CreateMigrateNestedSyncPointsViewModel = nestedSyncPointsInfo =>
                new MigrateNestedSyncPointsViewModel(uiLocator, nestedSyncPointsInfo);
            // Unlike most view models here, this one gets neither locator, only the list of sync
            // points found on external drives.
            uiLocator.CreateExternalSyncPointsViewModel = (syncpointsListOnExternalDrives) => new ExternalSyncPointsViewModel(syncpointsListOnExternalDrives);
            uiLocator.CreateUpgradeToPolicyExclusionsViewModel = () => new UpgradeToPolicyExclusionsViewModel(uiLocator);
            uiLocator.CreateShareFileConfirmationViewModel = (path, scanResult) => new ShareFileConfirmationViewModel(path, scanResult);
            uiLocator.CreateShareFileForbiddenViewModel = (path, scanResult) => new ShareFileForbiddenViewModel(path, scanResult);
            // The excluded-files flag reaches the view model only when sync status is enabled. For
            // example, excludedFilesNoticed true with IsSyncStatusEnabled false passes false.
            uiLocator.CreateShutdownViewModel = (message, excludedFilesNoticed) => new ShutdownViewModel(uiLocator, message, serviceLocator.SyncStatus.SyncStatusManager.IsSyncStatusEnabled && excludedFilesNoticed);
            uiLocator.CreateLockFileDialogViewModel = (path, fileLockTriggeringAction) => new LockFileDialogViewModel(uiLocator, path, fileLockTriggeringAction);
            uiLocator.CreateNonOwnerFileLockDetailsViewModel = (path, fileLock) => new NonOwnerFileLockDetailsViewModel(uiLocator, serviceLocator, path, fileLock);
            uiLocator.CreateOwnerFileLockDetailsViewModel = (path, fileLock, fileLockTriggeringAction) => new OwnerFileLockDetailsViewModel(uiLocator, serviceLocator, path, fileLock, fileLockTriggeringAction);
            uiLocator.CreateOpenLockedFileInOfficeOnlineViewModel = (path, action) => new OpeningLockedFileInOfficeOnlineViewModel(uiLocator, serviceLocator, path, action);
            // Both in-use content factories fix the triggering action to UserRequested, so callers
            // cannot supply any other action through these two delegates.
            uiLocator.CreateLockOwnerContentViewModel = (inUseState, fileInUse, fileLock) => new LockOwnerContentViewModel(uiLocator, serviceLocator, inUseState, fileInUse, fileLock, Rest.FileLockTriggeringAction.UserRequested);
            uiLocator.CreateNoLockContentViewModel = (inUseState, fileInUseLocal, isFileInUseRemotely) => new NoLockContentViewModel(uiLocator, inUseState, fileInUseLocal, isFileInUseRemotely, Rest.FileLockTriggeringAction.UserRequested);

            // Windows
            uiLocator.CreateSettingsWindow = settingsViewModel => new SettingsWindow(settingsViewModel);
            uiLocator.CreateFileTypeExclusionsWindow = fileTypeExclusionsViewModel => new FileTypeExclusionsWindow(fileTypeExclusionsViewModel);
            uiLocator.CreateFolderExclusionsWindows = folderExclusionsViewModel => new FolderExclusionsWindow(folderExclusionsViewModel);
            // Assigned as a method group, so each call runs
            // SharedLinkWindow.CreateSharedLinkWindow directly with the caller's arguments.
            uiLocator.CreateSharedLinkWindow = SharedLinkWindow.CreateSharedLinkWindow;
            // The share-folder and participants window factories go through static helpers on
            // their managers and get uiLocator, unlike the plain constructors around them.
            uiLocator.CreateShareFolderWindow = vm => ShareFolderWindowsManager.CreateShareFolderWindow(uiLocator, vm);
            uiLocator.CreateManageSyncPointParticipantsWindow = vm => ManageSyncPointParticipantsWindowsManager.CreateManageSyncPointParticipantsWindow(uiLocator, vm);
            uiLocator.CreateExcludeFileWindow = excludeFileViewModel => new ExcludeFileWindow(excludeFileViewModel);
            uiLocator.CreateSyncPointRemovalDialog = syncPointRemovalViewModel => new SyncPointRemovalDialog(syncPointRemovalViewModel);
            uiLocator.CreateStorageEndpointAuthWindow = storageEndpointAuthViewModel =>
                new StorageEndpointAuthWindow(uiLocator, storageEndpointAuthViewModel);
            uiLocator.CreateMigrateNestedSyncPointsWindow = migrateNestedSyncPointsViewModel =>
                new MigrateNestedSyncPointsWindow(uiLocator, migrateNestedSyncPointsViewModel);
            uiLocator.CreateExternalSyncPointsWindow = externalSyncPointsViewModel => new ExternalSyncPointsWindow(externalSyncPointsViewModel, uiLocator);
            // Reuses the external sync points window type with a true flag instead of the locator,
            // and is the variant used for deleted external sync points.
            uiLocator.CreateDeletedExternalSyncPointsWindow = externalSyncPointsViewModel => new ExternalSyncPointsWindow(externalSyncPointsViewModel, true);
            uiLocator.CreateUpgradeToPolicyExclusionsWindow = upgradeToPolicyExclusionsViewModel => new UpgradeToPolicyExclusionsWindow(upgradeToPolicyExclusionsViewModel);
            uiLocator.CreateLockFileWindow = lockFileViewModel => new LockFileWindow(lockFileViewModel);
            uiLocator.CreateNonOwnerFileLockDetailsWindow = vm => new NonOwnerFileLockDetailsWindow(vm);
            uiLocator.CreateOwnerFileLockDetailsWindow = vm => new OwnerFileLockDetailsWindow(vm);
            uiLocator.CreateOpenLockedFileInOfficeOnlineWindow = vm => new OpeningLockedFileInOfficeOnlineWindow(vm);
            uiLocator.CreateUnlinkingWindow = () => new UnlinkingWindow();

            // Flyouts & Pages
            uiLocator.CreateSetupPage = SetupWindowsManager.CreateSetupPage;

            // UI Interactions
            uiLocator.ShowStatusWindowWithFadeAway = (fadeAway) =>
            {
                // Nothing happens when no status window has been registered yet, so early calls
                // before the status window exists are ignored.
                if (uiLocator.StatusWindow == null)
                {
                    return;
                }

                // Three cases follow. Hidden: display, and if fadeAway is set start the fader with
                // 5 s and 5 s spans. Visible without fadeAway: reset opacity so a fading window
                // stays up. Visible with fadeAway: nothing.
                if (uiLocator.StatusWindow.Visibility != Visibility.Visible)
                {
                    uiLocator.StatusWindow.Display();
                    if (fadeAway)
                    {
                        uiLocator.StatusWindow.ActivateMainFaderTimer(TimeSpan.FromSeconds(5), TimeSpan.FromSeconds(5));
                    }
                }
                else
                {
                    if (fadeAway == false)
                    {
                        uiLocator.StatusWindow.ResetOpacity();
                    }
                }
            };

            uiLocator.ShowRecentFiles = () =>
            {
                // Brings the status window up without fading so the recent files list stays on
                // screen while the user reads it.
                uiLocator.ShowStatusWindowWithFadeAway(false);
                uiLocator.StatusWindow.ShowRecentFiles();
            };

            uiLocator.IsStatusWindowShowing = () => uiLocator.StatusWindow.Visibility == Visibility.Visible;

            uiLocator.ShowSettingsWindow = () =>
            {
                // The view model is built and initialized inside the factory, so the windowManager
                // runs this work only when it actually needs a new settings window.
                windowManager.Show<SettingsWindow>(() =>
                {
                    var vm = uiLocator.CreateSettingsViewModel();
                    vm.Initialize();

                    return new SettingsWindow(vm);
                });
            };

            uiLocator.ShowShareFileConfirmation = (path, scanResult) =>
            {
                // The confirmation window is modal. ConfirmationResult is read only after
                // ShowDialog returns, so it holds the user's choice.
                var vm = uiLocator.CreateShareFileConfirmationViewModel(path, scanResult);

                var confirmationWw = ShareFileConfirmationWindow.CreateShareFileConfirmaitonWindow(vm);
                confirmationWw.ShowDialog();

                return vm.ConfirmationResult;
            };

            uiLocator.ShowFileShareForbiddenDialog = (path, scanResult) =>
            {
                var vm = uiLocator.CreateShareFileForbiddenViewModel(path, scanResult);
                var forbiddenWw = FileSharingForbiddenWindow.CreateFileSharingForbiddenWindow(vm);
                forbiddenWw.ShowDialog();
            };

            // Shared between calls through the closure. It is set and cleared only inside
            // Dispatcher.Invoke and the window's Closing handler, so it is always touched on the
            // UI thread.
            var shutdownConfirmationDialogShown = false;

            uiLocator.ShowShutdownConfirmation = (message, excludedFilesNoticed) =>
            {
                // Runs synchronously on the UI thread, so the flag check and set cannot interleave
                // between two callers on different threads.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // avoid duplicate windows: two or more 'Sync is shutting down' windows stacked up on each other
                    if (shutdownConfirmationDialogShown)
                    {
                        return;
                    }
                    shutdownConfirmationDialogShown = true;

                    var viewModel = uiLocator.CreateShutdownViewModel(message, excludedFilesNoticed);
                    var confirmaitonWw = ShutdownView.CreateShutdownConfirmaitonWindow(viewModel, uiLocator);
                    var hwnd = new WindowInteropHelper(confirmaitonWw);
                    // The native handle is forced into existence before Show so the shutdown block
                    // reason can be registered against the window. The returned handle is released
                    // when the window closes.
                    IDisposable blockHandle = ShutdownManager.SetShutdownBlockReason(hwnd.EnsureHandle(), message);

                    // Shown modeless, so the calling thread goes on while Windows shutdown stays
                    // blocked with the message until the user closes this window.
                    confirmaitonWw.Show();
                    // Closing disposes the block handle and clears the flag, so the next shutdown
                    // request can show a new window.
                    confirmaitonWw.Closing += (o, e) =>
                    {
                        blockHandle.Dispose();
                        shutdownConfirmationDialogShown = false;
                    };
                });
            };

            //do not directly use this to quit the app. call uiLocator.Quit
            var quiting = false;
            // The quiting flag stops a second Quit from running while one is in progress. It is
            // reset to false only when the user cancels at either dialog, so after a completed
            // quit later calls return false at once.
            uiLocator.Quit = async showQuitMessage =>
            {
                if (!quiting)
                {
                    quiting = true;
                    // Starts as true so a quit without the confirmation prompt goes straight to
                    // the sync service as if the user had confirmed.
                    bool? showQuitNotificationWindowDialogResult = true;
                    if (showQuitMessage)
                    {
                        showQuitNotificationWindowDialogResult = uiLocator.ShowDialogWindow(new ConfirmationDialogViewModel(Dordalor.Client.UI.WPF.Resources.Messages.QuitClientMessage, TitleMessages.QuitClientTitle));
                    }

                    //triggered from the status window and it was confirmed.
                    if (showQuitNotificationWindowDialogResult == true)
                    {
                        //and check unfinished transfers before to quit
                        var quitResult = uiLocator.SyncService.Quit(false);
                        // Quit(false) asks the service to stop only if nothing prevents it. Only
                        // the open-files reason gets special handling. Any other reason leaves the
                        // result as true and the quit is treated as done.
                        if (quitResult.Reason == Client.Events.CancelExitReason.SyncDriveFilesOpened)
                        {
                            showQuitNotificationWindowDialogResult = uiLocator.ShowNotifyOpenFilesWindow(
                                new NotifyOpenFilesWindowViewModel(TitleMessages.QuitClientTitle,
                                    Dordalor.Client.UI.WPF.Resources.Messages.QuitClientIfFilesOpened,
                                    Dordalor.Client.UI.WPF.Resources.Messages.Button_Quit,
                                    quitResult.OpenFiles));

                            //quit dialog proceed
                            if (showQuitNotificationWindowDialogResult == true)
                            {
                                // The forced Quit(true) runs on the thread pool and is awaited, so
                                // the UI stays responsive while transfers stop. The task then
                                // completes with true.
                                await Task.Run(() => uiLocator.SyncService.Quit(true));
                                return true;
                            }

                            // The user kept the app open because of the open files, so the flag is
                            // cleared and the next Quit starts over from the confirmation.
                            quiting = false;
                            return false;
                        }

                        return true;
                    }
                    quiting = false;
                }

                return false;
            };

            uiLocator.ShowNotifyOpenFilesWindow = notifyIfOpenFileWindowViewModel =>
                new NotifyIfOpenFilesWindow(notifyIfOpenFileWindowViewModel).ShowDialog();

            // Both getting the URL and launching the browser run in the background. Unlike the
            // browse actions below, there is no network check and no WebException handling here.
            uiLocator.BrowseToMyDordalor = () =>
            {
                uiLocator.RunInBackground(() =>
                {
                    string url = uiLocator.SyncService.GetMyDordalorUrl();
                    uiLocator.Launcher.LaunchUrl(url);
                });
            };

            uiLocator.BrowseToTagsSearch = (tag) =>
            {
                // The connection check runs on the calling thread, and it shows the offline
                // message itself before returning false.
                if (uiLocator.CheckIfConnectedToNetworkOrNotify() == false)
                {
                    return;
                }

                uiLocator.RunInBackground(() =>
                {
                    try
                    {
                        // The tag is appended to a fixed relative path, for example tag "work"
                        // gives "/Files/#search?q=*&tags=work", which the session turns into a
                        // full URL.
                        var taggedFolder = "/Files/#search?q=*&tags=" + tag;
                        var url = serviceLocator.Sync.Session.GenerateMyDordalorUrl(taggedFolder);
                        uiLocator.Launcher.LaunchUrl(url);
                    }
                    catch (WebException)
                    {
                        // A WebException while building the URL is reported as the offline message
                        // instead of being thrown out of the background work item.
                        uiLocator.ShowMessageWindow(Messages.UsrMsg_OfflineNetworkConnection, TitleMessages.OfflineNetworkConnection);
                        return;
                    }
                });
            };

            uiLocator.BrowseToOnlineFileBrowser = () =>
            {
                if (uiLocator.CheckIfConnectedToNetworkOrNotify() == false)
                {
                    return;
                }

                uiLocator.RunInBackground(() =>
                {
                    try
                    {
                        string url = uiLocator.SyncService.GetOnlineFileBrowserUrl();
                        uiLocator.Launcher.LaunchUrl(url);
                    }
                    catch (WebException)
                    {
                        uiLocator.ShowMessageWindow(Messages.UsrMsg_OfflineNetworkConnection, TitleMessages.OfflineNetworkConnection);
                        return;
                    }
                });
            };

            uiLocator.CreateAlertMessageViewModel = (alertMessage) =>
            {
                // initialize the view model
                var viewModel = new AlertMessageViewModel(uiLocator, serviceLocator)
                {
                    AutoCloseDelay = TimeSpan.FromSeconds(7),
                    AlertMessage = alertMessage
                };
                // The window is constructed with the view model but not kept here or shown here.
                // Only the view model is returned to the caller.
                new AlertWindow(viewModel);
                return viewModel;
            };

            uiLocator.CreateHighPriorityAlertWindow = (alertMessage) =>
            {
                return new HighPriorityAlertWindow(alertMessage);
            };

            // Each windows manager is constructed once per Load with the dispatcher's thread id
            // and shared by every call of its delegates, so all requests for that window type go
            // through one instance.
            var sharedLinkWindowsManager = new SharedLinkWindowsManager(uiLocator, dispatcher.Thread.ManagedThreadId);
            // The shared link delegate waits on the manager's ShowAsync, so a caller can await
            // until the manager's call completes.
            uiLocator.ShowSharedLinkWindow = async (path) => await sharedLinkWindowsManager.ShowAsync(path);

            var shareFolderWindowsManager = new ShareFolderWindowsManager(uiLocator, dispatcher.Thread.ManagedThreadId);
            uiLocator.ShowShareFolderWindowForPath = async (path) => await shareFolderWindowsManager.ShowAsync(path);
            uiLocator.ShowShareFolderWindowForSyncPoint = async (sp) => await shareFolderWindowsManager.ShowAsync(sp);

            var manageSyncPointParticipantsWindowsManager = new ManageSyncPointParticipantsWindowsManager(uiLocator, dispatcher.Thread.ManagedThreadId);
            uiLocator.ShowManageSyncPointParticipantsWindow = async (syncPoint) => await manageSyncPointParticipantsWindowsManager.Show(syncPoint);

            // Modal. It returns true only when DialogResult is true, so a window closed without a
            // result counts as false.
            uiLocator.ShowResharingSettingsWindow = vm =>
            {
                var ww = new ResharingSettingsWindow(vm);
                return ww.ShowDialog() == true;
            };

            var excludeFileWindowsManager = new ExcludeFileWindowsManager(uiLocator, dispatcher.Thread.ManagedThreadId);
            uiLocator.ShowExcludeFileWindow = (path) => excludeFileWindowsManager.Show(path);

            // One lock manager serves three delegates: lock, lock details and the Office Online
            // warning, so all three use the same instance.
            var lockFileWindowsManager = new LockFileWindowsManager(uiLocator, dispatcher.Thread.ManagedThreadId);
            uiLocator.ShowLockFileWindow = (path) => lockFileWindowsManager.ShowLockFileWindow(path);
            uiLocator.ShowFileLockDetailsWindow = (path, fileLock) => lockFileWindowsManager.ShowFileLockDetailsWindow(path, fileLock);
            uiLocator.ShowFileLockOfficeOnlineWarnDialog = (path, action) => lockFileWindowsManager.ShowFileLockOfficeOnlineWarnDialog(path, action);

            uiLocator.ShowIncludeFileWindow = (message) =>
            {
                windowManager.Show(() => new IncludeFileWindow(uiLocator.CreateIncludeFileViewModel(message)));
            };

            uiLocator.BrowseToFeedbackPage = () =>
            {
                uiLocator.RunInBackground(() =>
                {
                    uiLocator.Launcher.LaunchUrl(uiLocator.SyncService.GetFeedbackUrl());
                });
            };

            // These two locals keep at most one Sync All Folders window alive. The Closed handler
            // clears them, and the next call then builds a fresh window.
            SyncAllFoldersWindow syncAllFoldersWindow = null;
            INewSyncPointViewModel newSyncPointViewModel = null;

            uiLocator.SyncAllFolders = () =>
            {
                // Sorted by name and then, within equal names, unmapped sync points first:
                // ThenByDescending on !IsMapped puts true (unmapped) before false.
                var sps = uiLocator.SyncService.GetSyncPoints().OrderBy(sp => sp.Name).ThenByDescending(sp => !SyncPointStateEx.IsMapped(sp.State)).ToArray();

                // Candidates are sync points that are neither mapped nor implicitly mapped and
                // have no explicitly mapped descendant. Each candidate costs one extra service
                // call.
                var nonMappedSps = sps.Where(sp =>
                                !SyncPointStateEx.IsMappedOrImplicitlyMapped(sp.State)
                                &&
                                !uiLocator.SyncService.GetExplicitlyMappedDescendentsForSyncPoint(sp.Id).Any()).ToArray();

                // The candidate list only feeds a newly built window. When the window is already
                // open it is just brought forward and keeps the list it was created with.
                if (syncAllFoldersWindow == null)
                {
                    newSyncPointViewModel = new NewSyncPointViewModel(uiLocator, nonMappedSps);
                    syncAllFoldersWindow = new SyncAllFoldersWindow(newSyncPointViewModel);

                    syncAllFoldersWindow.Closed += (_sender, _e) =>
                    {
                        newSyncPointViewModel = null;
                        syncAllFoldersWindow = null;
                    };
                }

                // The window is shown only when the service returned at least one sync point of
                // any state, not only when there are candidates.
                if (sps.Any())
                {
                    syncAllFoldersWindow.Show();
                    syncAllFoldersWindow.Activate();
                }

            };

            uiLocator.ShowFreeUpSpaceDialog = path =>
            {
                // A new view model and window are created on every call, so repeated requests can
                // open several Free Up Space windows.
                var vm = new ConvertFolderToSyncDriveViewModel(uiLocator, path);
                ConvertFolderToSyncDriveWindow convertFolderWnd = new ConvertFolderToSyncDriveWindow(vm);
                if (vm != null)
                {
                    convertFolderWnd.Show();
                    convertFolderWnd.Activate();
                }
            };

            // Same single-instance pattern as Sync All Folders. The Closed handler nulls both, so
            // a later call may build the conversion view again.
            ConvertSyncPointsToSyncDriveView convertSyncPointsToSyncDriveView = null;
            ConvertSyncPointsToSyncDriveViewModel convertSyncPointsToSyncDriveViewModel = null;
            uiLocator.MoveLocalSyncPointsToSyncDrive = isDisplayedBySystemAdministrator =>
            {
                // The list is ordered by display name before it reaches the view model.
                List<Sync.SyncPoint> nonMappedSps = serviceLocator.Sync.FolderMigrator.GetLocalSyncPointsAvailableForSyncDriveMigration().OrderBy(x => x.DisplayName).ToList();

                // A new view is built only when none exists and there is at least one local sync
                // point that can be migrated. With nothing to migrate and no open view, the call
                // does nothing.
                if (convertSyncPointsToSyncDriveView == null && nonMappedSps.Any() && nonMappedSps != null)
                {
                    convertSyncPointsToSyncDriveViewModel = new ConvertSyncPointsToSyncDriveViewModel(uiLocator, serviceLocator, nonMappedSps, isDisplayedBySystemAdministrator);
                    convertSyncPointsToSyncDriveView = new ConvertSyncPointsToSyncDriveView(convertSyncPointsToSyncDriveViewModel);

                    convertSyncPointsToSyncDriveView.Closed += (_sender, _e) =>
                    {
                        convertSyncPointsToSyncDriveViewModel = null;
                        convertSyncPointsToSyncDriveView = null;
                    };
                }

                // The view is shown modally, so this call returns only after the user closes it
                // and the Closed handler has reset both variables.
                if (convertSyncPointsToSyncDriveViewModel != null)
                {
                    convertSyncPointsToSyncDriveView.ShowDialog();
                }
            };

            uiLocator.ShowFreeUpSpaceInformationWindow = () =>
            {
                var window = new FreeUpSpaceInformationWindow();
                window.ShowDialog();
            };

            uiLocator.GetHelp = () =>
            {
                uiLocator.RunInBackground(() =>
                {
                    try
                    {
                        // Getting and launching the help URL run in the background, and a
                        // WebException is turned into the offline message.
                        uiLocator.Launcher.LaunchUrl(uiLocator.SyncService.GetHelpUrl());
                    }
                    catch (WebException)
                    {
                        uiLocator.ShowMessageWindow(Messages.UsrMsg_OfflineNetworkConnection, TitleMessages.OfflineNetworkConnection);
                        return;
                    }
                });
            };

            uiLocator.ShowAboutWindow = () =>
            {
                windowManager.Show(() => new AboutWindow(new AboutViewModel(uiLocator)));
            };

            uiLocator.ShowTraceWindow = () =>
            {
                windowManager.Show(() => new TraceWindow(new TraceViewModel(uiLocator)));
            };

            uiLocator.OpenDordalorFolder = () =>
            {
                uiLocator.RunInBackground(() =>
                {
                    // The null-conditional chain makes a missing locator or service compare
                    // unequal and fall to the plain folder launch. In the SyncDriveWeb state the
                    // folder opens through the storage provider's CLSID together with the entry
                    // path.
                    if (uiLocator?.SyncService?.GetDordalorDriveState() == Drive.DriveState.SyncDriveWeb)
                    {
                        uiLocator.Launcher.LaunchFolder(((ShellIntegration)serviceLocator.OS.ShellIntegration).DordalorStorageProvider.CLSID,
                            uiLocator.SyncService.GetDordalorEntryFolderPath());
                    }
                    else
                    {
                        uiLocator.Launcher.LaunchFolder(uiLocator.SyncService.GetDordalorEntryFolderPath());
                    }
                });
            };

            // Returns a constant from UIConstants. The value is not computed at runtime.
            uiLocator.GetSafeUIRefreshInterval = () =>
                        UIConstants.SAFE_UI_REFRESH_INTERVAL;

            uiLocator.OpenFile = (path) =>
                        uiLocator.RunInBackground(() =>
                        {
                            uiLocator.Launcher.LaunchFile(path);
                        });

            uiLocator.OpenDirectory = (path) =>
                        uiLocator.RunInBackground(() =>
                        {
                            uiLocator.Launcher.LaunchFolder(path);
                        });

            // Three outcomes are possible. When no fix is needed (False), it only logs. When the
            // check fails (Error), it raises an alert and attempts no fix. A needed fix (True)
            // asks for permission and runs the fix app.
            uiLocator.ShowShellIconsFix = () =>
            {
                // The check returns a three-way result and, through the out parameter, a message
                // that is logged only in the Error case.
                ShellIconFixRequiredResult isShellIconFixNeeded = ((ShellIntegration)serviceLocator.OS.ShellIntegration).ShellIconOverlay.IsShellIconsFixRequired(out string isShellIconsFixNeededMessage);
                switch (isShellIconFixNeeded)
                {
                    case ShellIconFixRequiredResult.False:
                        log.Info("Shell overlay Icons are consistent.");
                        break;
                    case ShellIconFixRequiredResult.Error:
                        // This case can run off the UI thread, so the alert is raised through the
                        // dispatcher.
                        Application.Current.Dispatcher.Invoke(() => { uiLocator.AlertManager.DisplayAlert(new AlertMessage(AlertType.UpdateSyncIconsFailure)); });
                        log.Warn(isShellIconsFixNeededMessage);
                        break;
                    default:
                        log.Warn("Shell Icons are not shown. Dordalor needs permission to update the sync shell icons.");
                        var vm = new ConfirmationDialogViewModel(TitleMessages.WindowTitle_ShellIcons, string.Empty, Dordalor.Client.UI.WPF.Resources.Messages.ShellIcons_NeedsPermissionToUpdateSyncIcons, Dordalor.Client.UI.WPF.Resources.Messages.ShellIcons_ConfirmationText);
                        bool? shouldUpdateIconOverlaysResult = uiLocator.ShowDialogWindow(vm);
                        // Any answer other than an explicit yes, including closing the dialog,
                        // leaves the icons as they are and ends the call.
                        if (shouldUpdateIconOverlaysResult != true)
                            return;
                        // The fix app runs in the background and its success or failure is
                        // reported back on the UI thread as an alert.
                        uiLocator.RunInBackground(() =>
                        {
                            AlertType alertType;
                            if (uiLocator.Launcher.LaunchShellIconsFixApp())
                            {
                                alertType = AlertType.UpdateSyncIconsSuccess;
                                log.Info("Overlay icons have been fixed.");
                            }
                            else
                            {
                                alertType = AlertType.UpdateSyncIconsFailure;
                                log.Warn("Unable to restore overlay icons.");
                            }

                            Application.Current.Dispatcher.Invoke(() => { uiLocator.AlertManager.DisplayAlert(new AlertMessage(alertType)); });
                        });
                        break;
                }
            };

            uiLocator.LaunchUrl = (url) =>
                        uiLocator.RunInBackground(() =>
                        {
                            uiLocator.Launcher.LaunchUrl(url);
                        });

            uiLocator.LaunchMail = (email) =>
                        uiLocator.RunInBackground(() =>
                        {
                            uiLocator.Launcher.LaunchMail(email);
                        });

            // The services from here on are assigned after the delegates above. That works because
            // each delegate reads uiLocator.Launcher and the like only when it is invoked.
            uiLocator.IconView = new IconView(serviceLocator.SyncStatus);

            uiLocator.AlertManager = new AlertManager();

            uiLocator.CertificateErrorMessageController = new CertificateErrorMessageController();

            uiLocator.Launcher = new Launcher();

            // Unlike the other subscriptions this one is not tied to uiLocator.Fiber, and the
            // handler immediately hands the launch off to RunInBackground.
            serviceLocator.Events.BrowseUrlRequested
                .SubscribeOnProducerThreads(uri =>
                {
                    uiLocator.RunInBackground(() =>
                    {
                        uiLocator.Launcher.LaunchUrl(uri);
                    });
                });

            uiLocator.LogFilesManager = new LogFilesManager();
            uiLocator.SystemIconManager = new SystemIconManager();
            uiLocator.SpaceInDriveProvider = serviceLocator.OS.SpaceInDriveProvider;

            // This and the later locator event handlers run on uiLocator.Fiber, so any thread may
            // raise the event.
            uiLocator.Events.MachineUnlinked.Subscribe(uiLocator.Fiber, (invalidMachineMessage) =>
            {
                // A null message is treated as one that should be shown. The app is terminated in
                // either case.
                if (invalidMachineMessage == null || invalidMachineMessage.DisplayMessage)
                {
                    // Displaying on it's own so it blocks. After it's dismissed, we can close the app.
                    uiLocator.ShowDialogMessageWindow(new MessageWindowOptions(Dordalor.Client.UI.WPF.Resources.Messages.MachineUnlinkedMessage, TitleMessages.WindowTitle_Unlinking));
                }
                serviceLocator.Application.Terminate();
            });

            uiLocator.RecentlyDownloadedFileList = new RecentlyDownloadedFileList(uiLocator);

            uiLocator.Events.CredentialsExpired.Subscribe(uiLocator.Fiber, e =>
            {
                // The credentials message is modal, so the recover-token window opens only after
                // the user dismisses it.
                uiLocator.ShowDialogMessageWindow(new MessageWindowOptions(Dordalor.Client.UI.WPF.Resources.Messages.CredentialsExpired_Message, TitleMessages.CredentialsExpiredTitle, Dordalor.Client.UI.WPF.Resources.Messages.CredentialsExpired_Header,
                    Dordalor.Client.UI.WPF.Resources.Messages.CredentialsExpired_Button));
                windowManager.Show(() => new RecoverTokenWindow(uiLocator.CreateRecoverTokenViewModel()));
            });

            uiLocator.ShowUpdateAvailable = updateAvailable =>
            {
                var updateAvailableVm = uiLocator.CreateUpdateAvailableViewModel(updateAvailable);
                // Uses CloseAndShow instead of Show, and the view model is created before the
                // factory lambda runs.
                windowManager.CloseAndShow(() => new UpdateAvailableWindow(updateAvailableVm));
            };

            // The event reuses the same delegate, so an update announced by the service and one
            // shown directly follow the same path.
            uiLocator.Events.UpdateAvailable.Subscribe(uiLocator.Fiber, uiLocator.ShowUpdateAvailable);

            // Unlike the browse actions above, the network check runs inside the background work
            // item. A WebException here is not caught.
            uiLocator.BrowseSyncPointOnline = browseSyncpointDetails => uiLocator.RunInBackground(() =>
            {
                if (uiLocator.CheckIfConnectedToNetworkOrNotify() == false)
                {
                    return;
                }

                string url = uiLocator.SyncService.GetBrowseSyncPointUrl(browseSyncpointDetails);
                uiLocator.Launcher.LaunchUrl(url);
            }
            );

            uiLocator.Events.BrowseSyncPointOnline.Subscribe(uiLocator.Fiber, uiLocator.BrowseSyncPointOnline);

            // One handler instance serves both the token-required event and
            // PromptFor2ndLayerAuthIfNeeded, so both share whatever state it keeps.
            StorageEndpointTokenNeededHandler storageEndpointTokenNeededHandler = new StorageEndpointTokenNeededHandler(serviceLocator, uiLocator);

            uiLocator.Events.StorageEndpointTokenRequired.Subscribe(uiLocator.Fiber, (storageEndpointTokenRequiredMessage) =>
            {
                storageEndpointTokenNeededHandler.RenewToken(storageEndpointTokenRequiredMessage);
            });

            uiLocator.PromptFor2ndLayerAuthIfNeeded = storageEndpointTokenNeededHandler.PromptFor2ndLayerAuthIfNeeded;

            // Same sharing for certificates: the event handler and
            // PromptForCertificateIfNeededAsync both call into one handler instance.
            StorageEndpointCertificateNeededHandler storageEndpointCertificateNeededHandler = new StorageEndpointCertificateNeededHandler(serviceLocator, uiLocator);

            uiLocator.Events.StorageEndpointCertificateRequired.Subscribe(uiLocator.Fiber, (msg) =>
            {
                storageEndpointCertificateNeededHandler.SelectCertificate(msg.StorageEndpoint, msg.UserNotificationMode);
            });

            uiLocator.PromptForCertificateIfNeededAsync = storageEndpointCertificateNeededHandler.PromtForCertificateIfNeededAsync;

            // The nested sync point migration window is modal, while the external-drive window
            // below is shown modeless.
            uiLocator.Events.MigrateNestedSyncPoints.Subscribe(uiLocator.Fiber,
                (info) =>
                {
                    uiLocator.CreateMigrateNestedSyncPointsWindow(
                        uiLocator.CreateMigrateNestedSyncPointsViewModel(info)).ShowDialog();
                });


            uiLocator.Events.SyncPointsOnExternalDrive.Subscribe(uiLocator.Fiber,
                (info) =>
                {
                    uiLocator.CreateExternalSyncPointsWindow(
                        uiLocator.CreateExternalSyncPointsViewModel(info)).Show();
                });

            //
            // shell UI session events subscribe
            //
            // Mapping and unmapping run off the UI thread, so the alert window is made on it.
            Action<MessageViewModel> showAlertWindow = vm =>
                Application.Current.Dispatcher.Invoke(() => new MessageWindow(vm).ShowDialog());

            // Each can-not alert wraps its details in a MessageViewModel built with the launcher
            // and shows it modally through showAlertWindow. Because Invoke is synchronous, the
            // raising thread waits until the window is closed.
            uiLocator.ShowCanNotCreateSyncPointAlertWindow = (e) =>
                showAlertWindow(new MessageViewModel(uiLocator.Launcher, e));

            uiLocator.ShowCanNotAddSyncPointAlertWindow = (userMessage, reason) =>
                showAlertWindow(new MessageViewModel(uiLocator.Launcher, userMessage, reason));

            uiLocator.ShowCanNotShareSyncPointAlertWindow = (userMessage, reason) =>
                showAlertWindow(new MessageViewModel(uiLocator.Launcher, userMessage, reason));

            uiLocator.ShowCanNotUnmapSyncPointAlertWindow = (userMessage, reason) =>
                showAlertWindow(new MessageViewModel(uiLocator.Launcher, userMessage, reason));

            uiLocator.ShowCanNotMapAtPathAlertWindow = (userMessage, reason) =>
                showAlertWindow(new MessageViewModel(uiLocator.Launcher, userMessage, reason));

            // All plain message windows go through this one manager, both the modeless
            // ShowMessageWindow and the modal ShowDialogMessageWindow.
            MessageWindowsManager messageWindowsManager = new MessageWindowsManager(uiLocator, dispatcher.Thread.ManagedThreadId);

            // A null dialog result, such as a window closed without a choice, counts as not
            // confirmed.
            uiLocator.AskConfirmation = (title, message, confirmButtonText, cancelButtonText) =>
            {
                var vm = new ConfirmationDialogViewModel(title, string.Empty, message, confirmButtonText, cancelButtonText);
                bool? dialogResult = uiLocator.ShowDialogWindow(vm);
                return dialogResult ?? false;
            };

            // ShowMessageWindow(message, title, helpUrl) 
            uiLocator.ShowMessageWindow = (userMessage, title, helpUrl, okButtonText) =>
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // The null in the options is the header, left empty for plain messages.
                    // helpUrl and okButtonText are passed as given.
                    messageWindowsManager.Show(new MessageWindowOptions(userMessage, title, null, okButtonText, helpUrl));
                });
            };

            uiLocator.ShowDialogMessageWindow = opts =>
                Application.Current.Dispatcher.Invoke(() => { messageWindowsManager.ShowDialog(opts); });

            // The dialog's bool? is returned through Dispatcher.Invoke, so callers on any thread
            // get the user's answer synchronously.
            uiLocator.ShowDialogWindow = (vm) =>
            {
                return Application.Current.Dispatcher.Invoke(() =>
                {
                    var ww = new DialogWindow(vm);
                    return ww.ShowDialogActivated();
                });
            };

            uiLocator.ShowDialogWithDirectories = (vm) =>
            {
                return Application.Current.Dispatcher.Invoke(() =>
                {
                    var ww = new ConversionFoldersInformationView(vm);
                    return ww.ShowDialogActivated();
                });
            };

            uiLocator.ShowLowFreeSpaceOnFavoriteWindow = path =>
            {
                windowManager.Show(() => new LowFreeSpaceOnFavoriteWindow(new LowFreeSpaceOnFavoriteViewModel(uiLocator, path)));
            };

            uiLocator.ShowChangeSyncPointLocationWindow = vm =>
            {
                var window = new ChangeSyncPointLocationWindow(vm);

                return window.ShowDialog() == true;
            };

            uiLocator.ShowFolderBrowserDialog = (path, desc) =>
            {
                // A WinForms dialog is used for folder picking. The result pairs an OK flag with
                // whatever SelectedPath holds after the dialog closes.
                FolderBrowserDialog browser = new FolderBrowserDialog()
                {
                    SelectedPath = path,
                    Description = desc
                };

                return new FolderBrowserDialogResult(browser.ShowDialog() == DialogResult.OK, browser.SelectedPath);
            };

            uiLocator.DeleteSyncPointWithConfirmation = async (syncPointModel) =>
            {
                bool willRemoveLocalFolder;
                bool result;
                // RemoveLocalFolder is read inside the using block, before the view model is
                // disposed, and counts only when the dialog was confirmed.
                using (ISyncPointRemovalViewModel vm = uiLocator.CreateSyncPointRemovalViewModel(syncPointModel))
                {
                    result = uiLocator.CreateSyncPointRemovalDialog(vm).ShowDialog() == true;
                    willRemoveLocalFolder = result && vm.RemoveLocalFolder;
                }

                if (result)
                {
                    // The sync point is disabled while the delete runs and enabled again only on
                    // failure. After a successful delete it stays disabled.
                    syncPointModel.Enabled = false;

                    try
                    {
                        // The delete runs on the thread pool and is awaited, so the exception
                        // filters below see exceptions thrown by SyncService.Delete.
                        await Task.Run(() => uiLocator.SyncService.Delete(syncPointModel.OriginalSyncPoint.Id, willRemoveLocalFolder));
                    }
                    catch (CanNotDeleteSyncPointException cde) when
                        (cde.Reason == CanNotDeleteSyncPointException.CanNotDeleteReason.SyncPointSharedViaGroups)
                    {
                        log.Warn($"Exception deleting syncpoint {syncPointModel.OriginalSyncPoint}", cde);
                        uiLocator.ShowMessageWindow(Messages.CanNotDeleteReason_SharedViaGroup,
                            string.Format(Messages.UsrMsg_FailedToDeleteSyncPointFormat, syncPointModel.OriginalSyncPoint.DisplayName));
                        syncPointModel.Enabled = true;
                    }
                    catch (Exception ex)
                    {
                        log.Warn($"Unexpected error while deleting syncpoint {syncPointModel.OriginalSyncPoint}", ex);
                        uiLocator.ShowDialogMessageWindow(new MessageWindowOptions(
                            string.Format(Messages.UsrMsg_FailedToDeleteSyncPointFormat, syncPointModel.OriginalSyncPoint.DisplayName),
                            TitleMessages.RemoveFolderErrorTitle));
                        syncPointModel.Enabled = true;
                    }
                }
            };

            uiLocator.CheckIfConnectedToNetworkOrNotify = () =>
            {
                // Connectivity comes from the service's transfer information, not from a direct
                // network probe.
                var transferInfo = uiLocator.SyncService.GetTransferInformation();

                if (transferInfo.IsConnected == false)
                {
                    uiLocator.ShowMessageWindow(Messages.UsrMsg_OfflineNetworkConnection, TitleMessages.OfflineNetworkConnection);

                    return false;
                }

                return true;
            };

            uiLocator.Events.UpgradeToPolicyExclusions.Subscribe(uiLocator.Fiber, (_) =>
            {
                var vm = uiLocator.CreateUpgradeToPolicyExclusionsViewModel();
                var window = uiLocator.CreateUpgradeToPolicyExclusionsWindow(vm);
                window.ShowDialog();
            });

            // Each action is queued on the thread pool and then run through the service executor.
            // Every background delegate above depends on this one being assigned before any of
            // them is called.
            uiLocator.RunInBackground = (Action action) => ThreadPool.QueueUserWorkItem((_) => serviceLocator.Threading.Executor.Execute(action));

            uiLocator.Events.Quitting.Subscribe(uiLocator.Fiber, (e) =>
            {
                // OnQuitting runs before Application.Shutdown so locator cleanup happens while the
                // WPF application still exists.
                uiLocator.OnQuitting();
                Application.Current.Shutdown();
            });

            uiLocator.Events.DisplayUI.Subscribe(uiLocator.Fiber, (e) =>
            {
                // Only visible windows are collected. If none is visible, the status window is
                // shown without fading instead.
                var windows = new List<Window>();

                foreach (Window wnd in Application.Current.Windows)
                {
                    if (wnd.IsVisible)
                    {
                        windows.Add(wnd);
                    }
                }

                if (windows.Count == 0)
                {
                    uiLocator.ShowStatusWindowWithFadeAway(false);
                    return;
                }

                foreach (var window in windows)
                {
                    // Minimized windows are restored before Activate so that each one is actually
                    // brought to the front.
                    if (window.WindowState == WindowState.Minimized)
                    {
                        window.WindowState = WindowState.Normal;
                    }

                    window.Activate();
                }
            });

            serviceLocator.Events.ExitApplicationMessage.Subscribe(uiLocator.Fiber, msg =>
            {
                string exitMessage = msg.ExitMessage;
                // An empty or null exit message is replaced by the generic fatal exit text.
                if (string.IsNullOrEmpty(msg.ExitMessage))
                {
                    exitMessage = Dordalor.Client.UI.WPF.Resources.Messages.FatalExitMessage;
                }

                // On the UI thread the shutdown runs directly. Otherwise it is invoked
                // synchronously at Normal priority, so the handler returns only after the message
                // and shutdown.
                if (Application.Current.Dispatcher.CheckAccess())
                {
                    ShutdownWithNotification(uiLocator, exitMessage);
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal,
                        new Action(() => { ShutdownWithNotification(uiLocator, exitMessage); }));
                }
            });
            serviceLocator.Events.ClientStarted.Subscribe(uiLocator.Fiber, e =>
            {
                // Event hooks are set only when the tracker is the concrete InUseTracker, and the
                // call is queued on the fiber instead of run inside this handler.
                if (serviceLocator.InUseNotifications.InUseTracker is InUseTracker fileTracker)
                {
                    uiLocator.Fiber.Enqueue(fileTracker.SetEventHooks);
                }
            });

            // Created last, with the dispatcher's thread id like the other window managers.
            uiLocator.NewSyncpointWindowManager = new NewSyncpointWindowManager(dispatcher.Thread.ManagedThreadId, uiLocator);
        }

        private static void ShutdownWithNotification(UILocator uiLocator, string exitMessage)
        {
            // The exit message is modal and passes the main window as an extra option, so Shutdown
            // runs only after the user dismisses it.
            uiLocator.ShowDialogMessageWindow(new MessageWindowOptions(exitMessage, TitleMessages.QuitClientTitle, null, null, null, Application.Current.MainWindow));
            Application.Current.Shutdown();
        }
    }
}
