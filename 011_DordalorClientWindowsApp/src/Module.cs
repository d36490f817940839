/*
 * Fills the UI locator with everything the WPF client needs: factory delegates that build view
 * models and windows, actions that show windows, open URLs or quit, shared helper objects, and
 * handlers for events on the UI fiber. Most delegates are closures over the two locators, so they
 * read other locator members only when called. That lets one delegate use another, such as
 * RunInBackground or CheckIfConnectedToNetwork, that is assigned further down. A few locals are
 * shared between closures for as long as the delegates live: the window managers, the
 * shutdown-dialog and quitting flags, and the open sync-all-folders window. Event subscriptions
 * that pass a delegate directly take its value at the moment of subscribing, so those delegates
 * are assigned just before.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using Retlang.Core;
using Dordalor.Client.Cache;
using Dordalor.Client.Events;
using Dordalor.Client.Rest;
using Dordalor.Client.Rest.Error;
using Dordalor.Client.Service;
using Dordalor.Client.Service.Thrift;
using Dordalor.Client.Sync;
using Dordalor.Client.UI.WPF;
using Dordalor.Client.UI.WPF.Model;
using Dordalor.Client.UI.WPF.View;
using Dordalor.Client.UI.WPF.View.FolderShare;
using Dordalor.Client.UI.WPF.View.Setup;
using Dordalor.Client.UI.WPF.View.SharedLink;
using Dordalor.Client.UI.WPF.View.SharedLink.Windows;
using Dordalor.Client.UI.WPF.ViewModel;
using Dordalor.Client.UI.WPF.ViewModel.Common;
using Dordalor.Client.UI.WPF.ViewModel.FolderShare;
using Dordalor.Client.UI.WPF.ViewModel.SharedLink;
using Dordalor.Client.UI.WPF.Windows;
using Dordalor.Client.Windows;
using Dordalor.Client.Windows.InUseNotifications;
using log4net;
using System.Windows.Threading;
using Dispatcher=System.Windows.Threading.Dispatcher;

namespace Dordalor.Client.Windows.App
{
  /// <summary>
  /// A static holder with a single logger as its only field; the rest of its state lives in the
  /// closures that Load creates.
  /// </summary>
  public static class Module
  {
    /// <summary>
    /// Used to log the overlay-icon repair result and failed sync point deletions.
    /// </summary>
    private static readonly ILog log = LogManager.GetLogger(typeof(Module));

    /// <summary>
    /// Each call builds new window managers and flags and overwrites the locator's delegates. The
    /// managers are given the managed thread id of the dispatcher passed in, so that dispatcher
    /// should be the UI one.
    /// </summary>
    public static void Load(ServiceLocator serviceLocator,
                            UILocator uiLocator,
                            Dispatcher dispatcher)
    {
      // Shared by every windowManager.Show<T> / CloseAndShow<T> call below (settings, include
      // file, about, trace, recover token, update available, low free space).
      DefaultWindowsManager windowManager = new DefaultWindowsManager(dispatcher.Thread.ManagedThreadId);

      // Most factories pass uiLocator into the view model so it can call the other delegates set
      // up here.
      uiLocator.CreateSsoViewModel = (tryLoginSilently) => new SsoViewModel(uiLocator, tryLoginSilently);

      uiLocator.CreateSSODialog = (ssoViewModel, title) => new SSOWindow(ssoViewModel, title);

      uiLocator.CreateFolderExclusionsViewModel = (syncPoinId) => new FolderExclusionsViewModel(syncPoinId, uiLocator);

      uiLocator.CreateShareLinkViewModel =
        path => new SharedLinkViewModel(uiLocator, serviceLocator, path);

      // Two ShareFolderViewModel constructors are in use: this one starts from a file-system path,
      // the next one from a sync point.
      uiLocator.CreateShareFolderViewModelForPath =
        path => new ShareFolderViewModel(uiLocator, serviceLocator, path);

      uiLocator.CreateShareFolderViewModelForSyncPoint =
        syncPoint => new ShareFolderViewModel(uiLocator, serviceLocator, syncPoint);

      uiLocator.CreateExcludeFileViewModel = path => new ExcludeFileViewModel(uiLocator, path);

      uiLocator.CreateIncludeFileViewModel = path => new IncludeFileViewModel(uiLocator, path);

      uiLocator.CreateSyncPointRemovalViewModel =
        (syncPointViewModel) => new SyncPointRemovalViewModel(uiLocator, syncPointViewModel);

      uiLocator.CreateUpdateAvailableViewModel =
        (updateAvailable) => new UpdateAvailableViewModel(uiLocator, updateAvailable);

      uiLocator.CreateStorageEndpointAuthViewModel =
        (storageEndpoint, syncPoint) => new StorageEndpointAuthViewModel(uiLocator,
                                                                         storageEndpoint,
                                                                         syncPoint);
      
      uiLocator.CreateMigrateNestedSyncPointsViewModel =
        (nestedSyncPointsInfo) => new MigrateNestedSyncPointsViewModel(nestedSyncPointsInfo);

      uiLocator.CreateExternalSyncPointsViewModel =
        (syncpointsListOnExternalDrives) => new ExternalSyncPointsViewModel(syncpointsListOnExternalDrives);

      uiLocator.CreateUpgradeToPolicyExclusionsViewModel =
      () => new UpgradeToPolicyExclusionsViewModel(uiLocator);

      uiLocator.CreateShareFileConfirmationViewModel =
        (path, scanResult) => new ShareFileConfirmationViewModel(path, scanResult);

      uiLocator.CreateShareFileForbiddenViewModel =
        (path, scanResult) => new ShareFileForbiddenViewModel(path, scanResult);

      // The flag reaches the view model only when sync status is enabled. For example,
      // excludedFilesNoticed = true with IsSyncStatusEnabled = false passes false.
      uiLocator.CreateShutdownViewModel =
        (message, excludedFilesNoticed) =>
          new ShutdownViewModel(uiLocator,
                                 message,
                                 serviceLocator.SyncStatus.SyncStatusManager.IsSyncStatusEnabled && excludedFilesNoticed);

      uiLocator.CreateSettingsWindow = (settingsViewModel) => new SettingsWindow(settingsViewModel);

      uiLocator.CreateFileTypeExclusionsWindow =
        (fileTypeExclusionsViewModel) => new FileTypeExclusionsWindow(fileTypeExclusionsViewModel);

      uiLocator.CreateFolderExclusionsWindows =
        (folderExclusionsViewModel) => new FolderExclusionsWindow(folderExclusionsViewModel);

      // Method groups: these windows are built by static factory methods on their window or
      // manager classes instead of by lambdas.
      uiLocator.CreateSharedLinkWindow = SharedLinkWindow.CreateSharedLinkWindow;

      uiLocator.CreateShareFolderWindow = ShareFolderWindowsManager.CreateShareFolderWindow;
      uiLocator.CreateManageSyncPointParticipantsWindow = ManageSyncPointParticipantsWindowsManager.CreateManageSyncPointParticipantsWindow;

      uiLocator.CreateExcludeFileWindow =
        (excludeFileViewModel) => new ExcludeFileWindow(excludeFileViewModel);

      uiLocator.CreateSyncPointRemovalDialog =
        (syncPointRemovalViewModel) => new SyncPointRemovalDialog(syncPointRemovalViewModel);

      uiLocator.CreateStorageEndpointAuthWindow =
        (storageEndpointAuthViewModel) => new StorageEndpointAuthWindow(uiLocator,
                                                                        storageEndpointAuthViewModel);

      uiLocator.CreateMigrateNestedSyncPointsWindow =
        (migrateNestedSyncPointsViewModel) => new MigrateNestedSyncPointsWindow(migrateNestedSyncPointsViewModel);

      uiLocator.CreateExternalSyncPointsWindow =
        (externalSyncPointsViewModel) => new ExternalSyncPointsWindow(externalSyncPointsViewModel, uiLocator);

      // Same window type as above, but built with true in place of the locator, for the deleted
      // variant.
      uiLocator.CreateDeletedExternalSyncPointsWindow =
        (externalSyncPointsViewModel) => new ExternalSyncPointsWindow(externalSyncPointsViewModel, true);

      uiLocator.CreateUpgradeToPolicyExclusionsWindow =
        (upgradeToPolicyExclusionsViewModel) =>
        new UpgradeToPolicyExclusionsWindow(upgradeToPolicyExclusionsViewModel);

      uiLocator.CreateUnlinkingWindow = () => new UnlinkingWindow();

      uiLocator.CreateSetupPage = SetupWindowsManager.CreateSetupPage;

      // Does nothing while no status window exists. A hidden window is displayed, and with
      // fadeaway it starts the fader with two 5-second spans. An already visible window is left
      // alone when fadeaway is true, and has its opacity reset when fadeaway is false, which
      // cancels a fade in progress.
      uiLocator.ShowStatusWindowWithFadeAway =
        (fadeaway) =>
          {
            if(uiLocator.StatusWindow == null) return;
            if(uiLocator.StatusWindow.Visibility != Visibility.Visible)
            {
              uiLocator.StatusWindow.Display();
              if(fadeaway)
                uiLocator.StatusWindow.ActivateMainFaderTimer(TimeSpan.FromSeconds(5), TimeSpan.FromSeconds(5));
            }
            else
            {
              if(!fadeaway)
                uiLocator.StatusWindow.ResetOpacity();
            }
          };
      // Shows the status window without fading before switching it to recent files. The second
      // call reads StatusWindow with no null check.
      uiLocator.ShowRecentFiles = () =>
        {
          uiLocator.ShowStatusWindowWithFadeAway(false);
          uiLocator.StatusWindow.ShowRecentFiles();
        };
      uiLocator.IsStatusWindowShowing = () => uiLocator.StatusWindow.Visibility == Visibility.Visible;

      // The factory creates and initializes the settings view model inside the window manager's
      // call, so that work happens only when the manager actually builds a new window.
      uiLocator.ShowSettingsWindow =
        () => windowManager.Show<SettingsWindow>(() =>
                                                 {
                                                   ISettingsViewModel settingsViewModel = uiLocator.CreateSettingsViewModel();
                                                   settingsViewModel.Initialize();
                                                   return new SettingsWindow(settingsViewModel);
                                                 });

      // ShowDialog blocks until the confirmation window closes, and only then is
      // ConfirmationResult read back from the view model.
      uiLocator.ShowShareFileConfirmation = (path, scanResult) =>
                                              {
                                                var confirmationViewModel = uiLocator.CreateShareFileConfirmationViewModel(path, scanResult);

                                                ShareFileConfirmationWindow.CreateShareFileConfirmaitonWindow(confirmationViewModel).ShowDialog();

                                                return confirmationViewModel.ConfirmationResult;
                                              };

      uiLocator.ShowFileShareForbiddenDialog =
        (path, scanResult) => FileSharingForbiddenWindow.CreateFileSharingForbiddenWindow(
                      uiLocator.CreateShareFileForbiddenViewModel(path, scanResult)).ShowDialog();

      // Shared by the closure below and reset by the window's Closing handler, so at most one
      // shutdown confirmation window is open at a time.
      bool shutdownConfirmationDialogShown = false;

      // Dispatcher.Invoke runs the body on the UI thread and makes the caller wait for it. The
      // window is shown modelessly, though, so the wait ends once it is on screen.
      uiLocator.ShowShutdownConfirmation =
        (message, excludedFilesNoticed) =>
          {
            //Doing it on the UI thread since we're blocking here waiting for the UI anyway
            Application.Current.Dispatcher.Invoke(()=>
            {
              // A second shutdown request while the window is open is ignored, and the first
              // window's message stays in place.
              if (shutdownConfirmationDialogShown)
              {
                return;
              }

              shutdownConfirmationDialogShown = true;

              ShutdownView shutdownView = ShutdownView.CreateShutdownConfirmaitonWindow(
                uiLocator.CreateShutdownViewModel(message, excludedFilesNoticed),
                uiLocator);

              // EnsureHandle creates the native window handle before Show, because the shutdown
              // block reason has to be registered against that handle.
              WindowInteropHelper interopHelper = new WindowInteropHelper(shutdownView);
              var blockHandle = ShutdownManager.SetShutdownBlockReason(interopHelper.EnsureHandle(), message);

              shutdownView.Show();
              // Closing the view disposes the block handle, which releases the shutdown block, and
              // clears the flag so a later request can open a new window.
              shutdownView.Closing += (o, e) =>
                {
                  blockHandle.Dispose();
                  shutdownConfirmationDialogShown = false;
                };
            });
          };

      // Keeps Quit from running twice at once. It stays true after a successful quit and goes back
      // to false on every path where the user declines.
      bool quiting = false;

      // Returns true when quitting goes ahead. Without a prompt the answer counts as Yes.
      // Quit(false) is tried first. Only if it reports unflushed content in files open for writing
      // is the user asked again: Yes forces Quit(true) and returns true; No resets the flag and
      // returns false.
      uiLocator.Quit =
        (showQuitMessage) =>
          {
            if(!quiting)
            {
              quiting = true;
              MessageBoxResult msgBoxResult = MessageBoxResult.Yes;

              if(showQuitMessage)
              {
                msgBoxResult = MessageBox.Show(Application.Current.MainWindow,
                                               UI.WPF.Resources.Messages.QuitClientMessage,
                                               UI.WPF.Resources.Messages.QuitClientTitle,
                                               MessageBoxButton.YesNo);
              }
              if(msgBoxResult == MessageBoxResult.Yes)
              {
                const bool notForced = false;
                if(uiLocator.SyncService.Quit(notForced) ==
                   CancelExitReason.UnflushedContentInFilesOpenedForWriting)
                {
                  msgBoxResult = MessageBox.Show(Application.Current.MainWindow,
                                                 UI.WPF.Resources.Messages.QuitClientIfFilesOpened,
                                                 UI.WPF.Resources.Messages.QuitClientTitle,
                                                 MessageBoxButton.YesNo);
                  if(msgBoxResult == MessageBoxResult.Yes)
                  {
                    const bool forced = true;
                    uiLocator.SyncService.Quit(forced);
                    return true;
                  }
                  else
                  {
                    quiting = false;
                    return false;
                  }
                }
                return true;
              }
              else
              {
                quiting = false;
              }
            }
            return false;
          };

      // The URL lookup and the browser launch both run inside RunInBackground, so the calling
      // thread does not wait for the sync service.
      uiLocator.BrowseToMyDordalor =
        () => uiLocator.RunInBackground(()=> Process.Start(uiLocator.SyncService.GetMyDordalorUrl()));

      // The connectivity check runs on the calling thread before any background work. A
      // WebException while fetching the URL or starting the process shows the offline message
      // instead.
      uiLocator.BrowseToOnlineFileBrowser =
        () =>
          {
            if (!uiLocator.CheckIfConnectedToNetwork())
            {
              return;
            }
            uiLocator.RunInBackground(() =>
                                        {
                                          try
                                          {
                                            Process.Start(uiLocator.SyncService.GetOnlineFileBrowserUrl());
                                          }
                                          catch (System.Net.WebException)
                                          {
                                            uiLocator.ShowMessageWindow(Resources.Messages.UsrMsg_OfflineNetworkConnection, UI.WPF.Resources.Messages.Dordalor, null);
                                          }
                                        });
          };


      // Constructing AlertWindow with the view model is enough here; the window reference is not
      // kept, and the caller gets the view model, set to close itself after 7 seconds.
      uiLocator.CreateAlertMessageViewModel =
        (alertMessage) =>
        {
          var vm = new AlertMessageViewModel(uiLocator)
                     {
                       AutoCloseDelay = TimeSpan.FromSeconds(7),
                       AlertMessage = alertMessage
                     };

          new AlertWindow(vm);

          return vm;
        };

      uiLocator.CreateHighPriorityAlertWindow =
        (alertMessage) => new HighPriorityAlertWindow(alertMessage);

      // Each share and exclude feature has its own window manager, all bound to the dispatcher's
      // thread id.
      SharedLinkWindowsManager sharedLinkWindowsManager = new SharedLinkWindowsManager(uiLocator, dispatcher.Thread.ManagedThreadId);
      uiLocator.ShowSharedLinkWindow =
        async (path) => await sharedLinkWindowsManager.ShowAsync(path);

      ShareFolderWindowsManager shareFolderWindowsManager = new ShareFolderWindowsManager(uiLocator, dispatcher.Thread.ManagedThreadId);
      uiLocator.ShowShareFolderWindowForPath =
        async (path) => await shareFolderWindowsManager.ShowAsync(path);

      uiLocator.ShowShareFolderWindowForSyncPoint =
        async (sp) => await shareFolderWindowsManager.ShowAsync(sp);

      ManageSyncPointParticipantsWindowsManager manageSyncPointParticipantsWindowsManager =
        new ManageSyncPointParticipantsWindowsManager(uiLocator, dispatcher.Thread.ManagedThreadId);

      uiLocator.ShowManageSyncPointParticipantsWindow =
        syncPoint => manageSyncPointParticipantsWindowsManager.Show(syncPoint);

      // ShowDialog returns bool?, so a null or false result both count as not confirmed.
      uiLocator.ShowResharingSettingsWindow =
        vm =>
          {
            ResharingSettingsWindow window = new ResharingSettingsWindow(vm);
            return window.ShowDialog() == true;
          };

      ExcludeFileWindowsManager excludeFileWindowsManager = new ExcludeFileWindowsManager(uiLocator, dispatcher.Thread.ManagedThreadId);

      uiLocator.ShowExcludeFileWindow = (path) => excludeFileWindowsManager.Show(path);

      uiLocator.ShowIncludeFileWindow =
        message => windowManager.Show<IncludeFileWindow>(
          () => new IncludeFileWindow(uiLocator.CreateIncludeFileViewModel(message)));

      uiLocator.BrowseToFeedbackPage = () =>
        {
          uiLocator.RunInBackground(() =>
            {
              uiLocator.Launcher.LaunchUrl(uiLocator.SyncService.GetFeedbackUrl());
            });
        };

      // Shared across SyncAllFolders calls, so repeated calls add folders to the open window
      // instead of opening another. Both are cleared when that window closes.
      SyncAllFoldersWindow syncAllFoldersWindow = null;
      INewSyncPointViewModel newSyncPointViewModel = null;

      uiLocator.SyncAllFolders =
        () =>
          {
            // Sorted by name, then ThenByDescending on !IsMapped() puts unmapped sync points
            // before mapped ones that share a name (true sorts before false when descending). The
            // query is lazy, so each enumeration, including Any() below, calls GetSyncPoints
            // again.
            var remainingRootSyncPoints = uiLocator.SyncService.GetSyncPoints().OrderBy((sp) => sp.Name).ThenByDescending((sp) => !sp.State.IsMapped());

            // Only roots that are neither mapped nor implicitly mapped are considered, and of
            // those only roots with no explicitly mapped descendants are offered.
            foreach (var rootSyncPoint in
              remainingRootSyncPoints.Where((sp) => !(sp.State.IsMappedOrImplicitlyMapped())))
            {
              //if the syncpoint doesn't have any explicitly mapped child syncpoints
              if (!uiLocator.SyncService.GetExplicitlyMappedDescendentsForSyncPoint((rootSyncPoint).Id).Any())
              {
                // The first qualifying root creates the window and view model with the third
                // argument true; later ones are added to that view model. With unmapped roots A, B
                // and C, A opens the window and B and C are added through AddSyncPoint.
                if (syncAllFoldersWindow == null)
                {
                  newSyncPointViewModel = new NewSyncPointViewModel(uiLocator, rootSyncPoint, true);
                  syncAllFoldersWindow = new SyncAllFoldersWindow(newSyncPointViewModel);

                  syncAllFoldersWindow.Closed +=
                    (_sender, _e) =>
                      {
                        newSyncPointViewModel = null;
                        syncAllFoldersWindow = null;
                      };
                }
                else
                {
                  // We alredy have a SyncAllFoldersWindow opened, so ask it to sync one more folder
                  newSyncPointViewModel.AddSyncPoint(rootSyncPoint);
                }
              }
            }

            // The window is shown and brought to the front only if one exists and the service
            // still returns at least one sync point.
            if (remainingRootSyncPoints.Any() && syncAllFoldersWindow != null)
            {
              syncAllFoldersWindow.Show();
              syncAllFoldersWindow.Activate();
            }
          };
 
      // Same pattern as the online file browser: the help URL is fetched and opened on a worker,
      // and a WebException turns into the offline message.
      uiLocator.GetHelp =
        () => uiLocator.RunInBackground(() =>
                                          {
                                            try
                                            {
                                              uiLocator.Launcher.LaunchUrl(uiLocator.SyncService.GetHelpUrl());
                                            }
                                            catch (System.Net.WebException)
                                            {
                                              uiLocator.ShowMessageWindow(Resources.Messages.UsrMsg_OfflineNetworkConnection, UI.WPF.Resources.Messages.Dordalor, null);
                                            }
                                          });
     
      uiLocator.ShowAboutWindow =
        () => windowManager.Show<AboutWindow>(() => new AboutWindow(new AboutViewModel(uiLocator)));
      uiLocator.ShowTraceWindow =
        () => windowManager.Show<TraceWindow>(() => new TraceWindow(new TraceViewModel(uiLocator)));

      // The shell integration is cast to its concrete type to reach the storage provider's CLSID,
      // which is passed along with the entry folder path to LaunchFolder.
      uiLocator.ShowDordalorFolder =
        () => uiLocator.RunInBackground(() => uiLocator.Launcher.LaunchFolder(((ShellIntegration)serviceLocator.OS.ShellIntegration).DordalorStorageProvider.CLSID,
                                                                               uiLocator.SyncService.GetDordalorEntryFolderPath()));

      uiLocator.OpenFile = (path) => uiLocator.RunInBackground(() => uiLocator.Launcher.LaunchFile(path));
      uiLocator.OpenDirectory = (path) => uiLocator.RunInBackground(() => uiLocator.Launcher.LaunchFolder(path));

      // The repair app is launched off the UI thread. Its boolean result picks the alert type and
      // log level, and the alert itself is raised through the dispatcher.
      uiLocator.ShowShellIconsFix =
        () => uiLocator.RunInBackground(() =>
                                          {
                                            AlertType alertType;

                                            if (uiLocator.Launcher.LaunchShellIconsFixApp())
                                            {
                                              alertType = AlertType.OverlayIconsFixed;
                                              log.Info("Overlay icons have been fixed.");
                                            }
                                            else
                                            {
                                              alertType = AlertType.OverlayIconsNotFixed;
                                              log.Warn("Unable to restore overlay icons.");
                                            }

                                            // Alert the user
                                            Application.Current.Dispatcher.Invoke(
                                              () => uiLocator.AlertManager.DisplayAlert(new AlertMessage(alertType)));
                                          });

      // Helper objects created once per Load and shared through the locator.
      uiLocator.IconView = new IconView(serviceLocator.SyncStatus);
      uiLocator.AlertManager = new AlertManager();

      uiLocator.CertificateErrorMessageController = new CertificateErrorMessageController();

      uiLocator.Launcher = new Launcher();

      uiLocator.LogFilesManager = new LogFilesManager();

      uiLocator.SystemIconManager = new SystemIconManager();

      uiLocator.SpaceInDriveProvider = serviceLocator.OS.SpaceInDriveProvider;

      // A null message counts as one that should be shown. Whether or not the dialog appears, the
      // application is terminated afterwards.
      uiLocator.Events.MachineUnlinked.Subscribe(uiLocator.Fiber, (invalidMachineMessage) =>
                                               {
                                                 if(invalidMachineMessage == null ? true : invalidMachineMessage.DisplayMessage)
                                                   uiLocator.ShowDialogMessageWindow(UI.WPF.Resources.Messages.MachineUnlinkedMessage, UI.WPF.Resources.Messages.WindowTitle_Unlinking, null);
                                                 serviceLocator.Application.Terminate();
                                               });

      uiLocator.RecentlyDownloadedFileList = new RecentlyDownloadedFileList(uiLocator);

      // The event payload is ignored. Each expiry asks the window manager for a RecoverTokenWindow
      // built with a new view model.
      uiLocator.Events.CredentialsExpired.Subscribe(uiLocator.Fiber,
                                                    (success) =>
                                                    windowManager.Show<RecoverTokenWindow>(
                                                      () =>
                                                      new RecoverTokenWindow(
                                                        uiLocator.CreateRecoverTokenViewModel())));

      // The view model is built before CloseAndShow is called, so it is created even when the
      // window manager ends up reusing or replacing an open window.
      uiLocator.ShowUpdateAvailable =
        updateAvailable =>
        {
          IUpdateAvailableViewModel updateAvailableViewModel = uiLocator.CreateUpdateAvailableViewModel(updateAvailable);
          windowManager.CloseAndShow<UpdateAvailableWindow>(() => new UpdateAvailableWindow(updateAvailableViewModel));
        };

      // Subscribes with the delegate assigned just above; replacing ShowUpdateAvailable later
      // would not change this subscription.
      uiLocator.Events.UpdateAvailable.Subscribe(uiLocator.Fiber, uiLocator.ShowUpdateAvailable);

      // Here the connectivity check runs on the worker thread, not the caller's. ShowMessageWindow
      // marshals itself to the dispatcher, so the offline message still appears on the UI thread.
      uiLocator.BrowseSyncPointOnline =
        (syncPoint) =>
          {
            uiLocator.RunInBackground(() =>
                                        {
                                          if (!uiLocator.CheckIfConnectedToNetwork())
                                          {
                                            return;
                                          }

                                          string url = uiLocator.SyncService.GetBrowseSyncPointUrl(syncPoint.Id);
                                          uiLocator.Launcher.LaunchUrl(url);
                                        });
          };

      uiLocator.Events.BrowseSyncPointOnline.Subscribe(uiLocator.Fiber, uiLocator.BrowseSyncPointOnline);


      // One handler instance serves both the token-required event and the
      // PromptFor2ndLayerAuthIfNeeded delegate, so both paths use the same object's state.
      StorageEndpointTokenNeededHandler storageEndpointTokenNeededHandler =
        new StorageEndpointTokenNeededHandler(serviceLocator, uiLocator);

      uiLocator.Events.StorageEndpointTokenRequired.Subscribe(
        uiLocator.Fiber,
        (storageEndpointTokenRequiredMessage) =>
        storageEndpointTokenNeededHandler.RenewToken(
          storageEndpointTokenRequiredMessage));

      uiLocator.PromptFor2ndLayerAuthIfNeeded = storageEndpointTokenNeededHandler.PromptFor2ndLayerAuthIfNeeded;
      
      // Likewise, one certificate handler serves both the event subscription and
      // PromtForCertificateIfNeededAsync.
      StorageEndpointCertificateNeededHandler storageEndpointCertificateNeededHandler =
        new StorageEndpointCertificateNeededHandler(serviceLocator, uiLocator);

      uiLocator.Events.StorageEndpointCertificateRequired.Subscribe(
        uiLocator.Fiber,
        msg => storageEndpointCertificateNeededHandler.SelectCertificate(msg.StorageEndpoint, msg.UserNotificationMode));

      uiLocator.PromtForCertificateIfNeededAsync = storageEndpointCertificateNeededHandler.PromtForCertificateIfNeededAsync;

      // The migration dialog is modal and runs inside the fiber callback, so that callback does
      // not return until the dialog closes.
      uiLocator.Events.MigrateNestedSyncPoints.Subscribe(uiLocator.Fiber,
                                                         info =>
                                                         uiLocator.CreateMigrateNestedSyncPointsWindow(
                                                           uiLocator.CreateMigrateNestedSyncPointsViewModel(info)
                                                           ).ShowDialog());

      // The external-drive window is modeless, unlike the migration dialog above.
      uiLocator.Events.SyncPointsOnExternalDrive.Subscribe(uiLocator.Fiber,
                                                         info =>
                                                         uiLocator.CreateExternalSyncPointsWindow(
                                                           uiLocator.CreateExternalSyncPointsViewModel(info)
                                                           ).Show());

      // These four alerts each open a new modal MessageWindow with no manager involved; the last
      // three share the message and reason constructor.
      uiLocator.ShowCanNotCreateSyncPointAlertWindow =
        ccse => new MessageWindow(new MessageViewModel(uiLocator.Launcher, ccse)).ShowDialog();

      uiLocator.ShowCanNotAddSyncPointAlertWindow =
        (userMessage, reason) => new MessageWindow(new MessageViewModel(uiLocator.Launcher, userMessage, reason)).
                                   ShowDialog();

      uiLocator.ShowCanNotShareSyncPointAlertWindow =
        (userMessage, reason) =>
        new MessageWindow(new MessageViewModel(uiLocator.Launcher, userMessage, reason)).ShowDialog();

      uiLocator.ShowCanNotUnmapSyncPointAlertWindow =
        (userMessage, reason) =>
        new MessageWindow(new MessageViewModel(uiLocator.Launcher, userMessage, reason)).ShowDialog();

      // Unlike the alerts above, general messages go through a manager bound to the UI thread id.
      MessageWindowsManager messageWindowsManager =
        new MessageWindowsManager(uiLocator, dispatcher.Thread.ManagedThreadId);

      // Both delegates marshal onto the dispatcher with Invoke, so they are safe to call from
      // RunInBackground work. The dialog version blocks its caller until the user closes the
      // window.
      uiLocator.ShowMessageWindow = (userMessage, title, helpUrl) => Application.Current.Dispatcher.Invoke(() => messageWindowsManager.Show(userMessage, title, helpUrl));
      uiLocator.ShowDialogMessageWindow = (userMessage, title, helpUrl) => Application.Current.Dispatcher.Invoke(() => messageWindowsManager.ShowDialog(userMessage, title, helpUrl));
      
      // Returns whatever ShowDialogActivated returns, after running it synchronously on the UI
      // thread.
      uiLocator.ShowDialogWindow =
        (vm) =>
          {
            return
              Application.Current.Dispatcher.Invoke(
                () => new DialogWindow(vm).ShowDialogActivated());
          };

      uiLocator.ShowLowFreeSpaceOnFavoriteWindow =
        (path) =>
        windowManager.Show<LowFreeSpaceOnFavoriteWindow>(
          () => new LowFreeSpaceOnFavoriteWindow(new LowFreeSpaceOnFavoriteViewModel(uiLocator, path)));

      // The removal view model is disposed by the using block before any deletion starts.
      // willRemoveLocalFolder short-circuits, so CanDeleteLocalFolder is asked only after the user
      // confirmed and ticked local-folder removal.
      uiLocator.DeleteSyncPointWithConfirmation =
        async (syncPointModel) =>
        {
          bool confirmation;
          bool willRemoveLocalFolder;
          using (ISyncPointRemovalViewModel syncPointRemovalViewModel = uiLocator.CreateSyncPointRemovalViewModel(syncPointModel))
          {
            ISyncPointRemovalDialog syncPointRemovalDialog = uiLocator.CreateSyncPointRemovalDialog(syncPointRemovalViewModel);
            confirmation = syncPointRemovalDialog.ShowDialog() == true;

            willRemoveLocalFolder = confirmation
                                      &&
                                    syncPointRemovalViewModel.RemoveLocalFolder
                                      &&
                                    uiLocator.SyncService.CanDeleteLocalFolder(syncPointModel.OriginalSyncPoint.Id);
          }

          if (confirmation)
          {
            // The model is disabled while deletion runs and re-enabled only on failure. After a
            // successful delete it stays disabled.
            syncPointModel.Enabled = false;

            try
            {
              // The service call runs on a thread-pool task, and the await brings the
              // continuation, including the catch blocks, back to the caller's context.
              await Task.Run(() => uiLocator.SyncService.Delete(syncPointModel.OriginalSyncPoint.Id, willRemoveLocalFolder));
            }
            catch (Rest.Error.CanNotDeleteSyncPointException cndspe)
              when (cndspe.Reason == CanNotDeleteSyncPointException.CanNotDeleteReason.SharedViaGroup)
            {
              // The exception filter catches only the shared-via-group reason; every other
              // CanNotDeleteSyncPointException falls through to the general handler below.
              log.Warn(
                $"Exception deleting syncpoint {syncPointModel.OriginalSyncPoint}",
                cndspe);

              // Here the reason text is the message body and the formatted failure line, with the
              // sync point's display name, is the caption.
              MessageBox.Show(
                Resources.Messages.CanNotDeleteReason_SharedViaGroup,
                string.Format(
                  Resources
                    .Messages
                    .UsrMsg_FailedToDeleteSyncPointFormat,
                  syncPointModel
                    .OriginalSyncPoint
                    .DisplayName));

              syncPointModel.Enabled = true;
            }
            catch (Exception ex)
            {
              log.Warn(
                $"Unexpected error while deleting syncpoint {syncPointModel.OriginalSyncPoint}",
                ex);

              MessageBox.Show(
                string.Format(
                  Resources
                    .Messages
                    .UsrMsg_FailedToDeleteSyncPointFormat,
                  syncPointModel
                    .OriginalSyncPoint
                    .DisplayName),
                UI.WPF.Resources.Messages.RemoveFolderErrorTitle,
                MessageBoxButton.OK,
                MessageBoxImage.Hand,
                MessageBoxResult.OK);

              syncPointModel.Enabled = true;
            }
          }
        };
        
      // Connectivity is read from the sync service's transfer information. When offline, the user
      // gets the offline message and the result is false, so callers simply return.
      uiLocator.CheckIfConnectedToNetwork = () =>
        {
          if (uiLocator.SyncService.GetTransferInformation().IsConnected)
          {
            return true;
          }
          uiLocator.ShowMessageWindow(Resources.Messages.UsrMsg_OfflineNetworkConnection, UI.WPF.Resources.Messages.Dordalor, null);
          return false;
        };
      
      // The upgrade dialog is modal within the fiber callback; the event payload is ignored.
      uiLocator.Events.UpgradeToPolicyExclusions.Subscribe(uiLocator.Fiber, _ =>
        uiLocator.CreateUpgradeToPolicyExclusionsWindow(
          uiLocator.CreateUpgradeToPolicyExclusionsViewModel()).ShowDialog());

      // Each action is queued to the thread pool and then run through the service locator's
      // executor, not called directly on the pool thread.
      uiLocator.RunInBackground =
        (action) => ThreadPool.QueueUserWorkItem((_) => serviceLocator.Threading.Executor.Execute(action));

      // Passes the action to the drive handler, which runs it with reentrant logging turned off.
      uiLocator.RunWithSyncdDriveReentrantLoggingOff =
        (action) => serviceLocator.Drive.DriveHandler.RunWithReentrantLoggingOff(action);


      // OnQuitting runs before Application.Shutdown so it can finish its work while the
      // application is still running.
      uiLocator.Events.Quitting.Subscribe(uiLocator.Fiber,
                                          _ =>
                                            {
                                              uiLocator.OnQuitting();
                                              Application.Current.Shutdown();
                                            });

      // Visible windows are collected first. If none are visible, the status window is shown
      // without fading. Otherwise each visible window is restored from minimized and activated.
      uiLocator.Events.DisplayUI.Subscribe(uiLocator.Fiber,
                                           (_) =>
                                             {
                                               var windowsThatWereVisible = new List<Window>();
                                               foreach(Window window in Application.Current.Windows)
                                               {
                                                 if(window.IsVisible)
                                                   windowsThatWereVisible.Add(window);
                                               }
                                               if(windowsThatWereVisible.Count == 0)
                                               {
                                                 uiLocator.ShowStatusWindowWithFadeAway(false);
                                                 return;
                                               }

                                               foreach(Window window in windowsThatWereVisible)
                                               {
                                                 if(window.WindowState == WindowState.Minimized)
                                                   window.WindowState = WindowState.Normal;
                                                 window.Activate();
                                               }
                                             });

      // An empty or null exit message falls back to the fatal-exit text. CheckAccess decides
      // whether to show it and shut down right away or marshal that onto the dispatcher.
      serviceLocator.Events.ExitApplicationMessage.Subscribe(uiLocator.Fiber, (msg) =>
                                                              {
                                                                var exitMessage = msg.ExitMessage;

                                                                if (string.IsNullOrEmpty(msg.ExitMessage))
                                                                {
                                                                  exitMessage = UI.WPF.Resources.Messages.FatalExitMessage;
                                                                }

                                                                if (Application.Current.Dispatcher.CheckAccess())
                                                                {
                                                                  ShutdownWithNotification(exitMessage);
                                                                }
                                                                else
                                                                {
                                                                  Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal,
                                                                              (Action)(() => ShutdownWithNotification(exitMessage)));
                                                                }                                                                
                                                              });

      // Event hooks are set only when the tracker is the concrete InUseTracker. The work is
      // enqueued on the fiber rather than run inside the handler.
      serviceLocator.Events.ClientStarted.Subscribe(uiLocator.Fiber, (_) =>
                                                 {
                                                   InUseTracker inUseTracker =
                                                     serviceLocator.InUseNotifications.InUseTracker as InUseTracker;
                                                   if(inUseTracker != null)
                                                     uiLocator.Fiber.Enqueue(inUseTracker.SetEventHooks);
                                                 });

      // The new-sync-point window manager is bound to the same UI thread id as the other managers.
      uiLocator.NewSyncpointWindowManager = new NewSyncpointWindowManager(dispatcher.Thread.ManagedThreadId, uiLocator); 
    }

    /// <summary>
    /// Shows a modal box owned by the main window, then shuts the application down once it is
    /// dismissed. It touches Application.Current directly, so it has to run on the dispatcher
    /// thread, which the caller above arranges.
    /// </summary>
    private static void ShutdownWithNotification(string exitMessage)
    {
      MessageBox.Show(Application.Current.MainWindow,
                      exitMessage,
                      UI.WPF.Resources.Messages.QuitClientTitle);

      Application.Current.Shutdown();
    }
  }
}
