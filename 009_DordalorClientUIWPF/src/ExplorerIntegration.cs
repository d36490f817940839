/*
 * Connects shell-extension and UI event channels to dialogs and sync-service calls, all wired once
 * by SetupExplorerIntegration. That method checks both locators, keeps the UI locator in a field,
 * may start an automation listener that is disposed on quit, builds shell shortcuts, and
 * subscribes a handler to each channel. Handlers subscribed with a fiber run on uiLocator.Fiber
 * one after another. Handlers subscribed on producer threads run on the publishing thread and pass
 * their work to HandleOnSTAThread, which starts a new background STA thread for each event. Unmap
 * failures from the shell toggle and from the confirmation path both end in ReportUnmapFailure.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows;

using log4net;
using Retlang.Fibers;
using Dordalor.Client;
using Dordalor.Client.UI.WPF.Data;
using Dordalor.Client.UI.WPF.Resources;
using Dordalor.Client.UI.WPF.ViewModel;
using Dordalor.Client.UI.WPF.ViewModel.Common;
using Dordalor.Client.Drive;
using Dordalor.Client.Events;
using Dordalor.Client.Sync;
using Dordalor.Client.Service;
using Dordalor.Client.WOPI;

using Messages = Dordalor.Client.UI.WPF.Resources.Messages;
using ClientMessages = Dordalor.Client.Resources.Messages;
using ClientTitleMessages = Dordalor.Client.Resources.TitleMessages;

namespace Dordalor.Client.UI.WPF
{
    using Application = System.Windows.Application;

    /// <summary>
    /// Provides UI side integration of shell extension.
    /// </summary>
    public sealed class ExplorerIntegration
    {
        /// <summary>
        /// Shared by the static helpers and the instance handlers; every failure caught in this
        /// class is logged here before any window is shown.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof (ExplorerIntegration));

        /// <summary>
        /// Set by SetupExplorerIntegration before any subscription exists, so HandleOnSTAThread can
        /// always use it in its catch block to show the generic error window.
        /// </summary>
        private UILocator uiLocator;

        /// <summary>
        /// Registers the explorer integration.
        /// </summary>
        /// <param name="serviceLocator">The service locator.</param>
        public void SetupExplorerIntegration(ServiceLocator serviceLocator, UILocator uiLocator)
        {
            // Both locators are checked before any state is stored or any channel is subscribed,
            // so a null argument leaves the instance fully unwired.
            if (null == serviceLocator)
            {
                throw new ArgumentNullException("serviceLocator");
            }
            if (null == uiLocator)
            {
                throw new ArgumentNullException("uiLocator");
            }

            // The field must be assigned before the subscriptions below, because their STA-thread
            // handlers read it through HandleOnSTAThread when a handler throws.
            this.uiLocator = uiLocator;

            // The listener is created only when the settings object is of the concrete
            // RegistrySettings type; for any other implementation, or null, no automation listener
            // exists.
            var registrySettings = serviceLocator.Settings.RegistrySettings as RegistrySettings;
            if (registrySettings != null)
            {
                var listener = new AutomationListener(uiLocator.SyncService, serviceLocator, registrySettings,
                                                      uiLocator.Fiber, new CopyCallbackHandler(serviceLocator));
                // Disposing on Quitting ties the listener's lifetime to the UI locator; the
                // closure keeps the listener reachable until then.
                uiLocator.Quitting += () =>
                                          {
                                              listener.Dispose();
                                          };
            }

            // Shortcuts are built once at setup and rebuilt each time the default sync point
            // location changes, so they follow the current location.
            serviceLocator.OS.ShellIntegration.SetupShellShortcuts();

            // SubscribeOnProducerThreads runs the callback on whichever thread publishes the
            // event, so the shortcut rebuild runs there and not on the UI fiber.
            serviceLocator.Events.DefaultSyncPointLocationUpdated.SubscribeOnProducerThreads(
                _ =>
                {
                    serviceLocator.OS.ShellIntegration.SetupShellShortcuts();
                });

            serviceLocator.Events.DisplayShellIconsUpdate.SubscribeOnProducerThreads(_ =>
                                                                              {
                                                                                  // The producer thread only starts an STA thread
                                                                                  // here; the fix window is shown from that new
                                                                                  // thread.
                                                                                  HandleOnSTAThread("DisplayShellIconsUpdate", () => uiLocator.ShowShellIconsFix());
                                                                              });

            uiLocator.Events.DisplayAdd.SubscribeOnProducerThreads(
                path =>
                {
                    // One shell command toggles mapping: a path with no sync point is added, and a
                    // path that already has one is unmapped.
                    HandleOnSTAThread("mapping/unmapping " + path,
                                      () =>
                                      {
                                          // Returns before any service lookup when the network
                                          // check fails, so neither add nor unmap runs while
                                          // offline.
                                          if (!uiLocator.CheckIfConnectedToNetworkOrNotify()) return;
                                          SyncPoint existingSyncPoint = null;
                                          try
                                          {
                                              // A null result means the folder is not yet mapped
                                              // and the add branch runs; a sync point means the
                                              // unmap branch runs.
                                              existingSyncPoint = uiLocator.SyncService.GetSyncPointFromMappedPath(path);
                                              if (existingSyncPoint == null)
                                              {
                                                  try
                                                  {
                                                      // Parent of the local application data folder, for
                                                      // example C:\Users\name\AppData\Local gives
                                                      // C:\Users\name\AppData. The comparison below is an
                                                      // exact string match, so a trailing separator or a
                                                      // different case in path does not match.
                                                      var appdataParentPath = Path.GetDirectoryName(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));
                                                      // Defaults to true, so a path that is not the
                                                      // AppData parent, or AppData syncing turned off,
                                                      // maps without a prompt.
                                                      bool proceedtoMap = true;
                                                      if (appdataParentPath == path && serviceLocator.Settings.RegistrySettings.IsAppDataFolderSyncingEnabled)
                                                      {
                                                          // Dispatcher.Invoke is synchronous, so proceedtoMap
                                                          // is set before it is read below. The dialog is
                                                          // owned by the main window on the application's UI
                                                          // thread.
                                                          Application.Current.Dispatcher.Invoke(
                                                              new Action(
                                                                  () =>
                                                                  {
                                                                      bool? mapResult = uiLocator.ShowDialogWindow(
                                                                          new ConfirmationDialogViewModel(Messages.SyncAppDataFolderMessage, Messages.Dordalor, DialogButtonsType.YesNo, null, Application.Current.MainWindow));
                                                                      // As with the unmap prompt, a null result here
                                                                      // (dialog dismissed) counts as refusal: mapping
                                                                      // needs an explicit Yes.
                                                                      proceedtoMap = mapResult.HasValue && mapResult.Value;
                                                                  }));
                                                      }

                                                      if (proceedtoMap)
                                                      {
                                                          // Runs on the STA thread; exceptions go to the two
                                                          // catches below and not to the outer catch.
                                                          uiLocator.SyncService.Add(path);
                                                      }
                                                  }
                                                  catch (CantCreateSyncpointException cantCreateSyncpointException)
                                                  {
                                                      log.Warn(cantCreateSyncpointException.Message, cantCreateSyncpointException);
                                                      uiLocator.ShowCanNotCreateSyncPointAlertWindow(cantCreateSyncpointException);
                                                  }
                                                  catch (Exception e)
                                                  {
                                                      // The error text combines the folder name (the last
                                                      // path segment) with the exception message, and is
                                                      // shown on the UI thread through the dispatcher.
                                                      log.Warn(string.Format("Can not add {0}", path), e);
                                                      Application.Current.Dispatcher.Invoke(new Action(
                                                                                            () => uiLocator.ShowDialogMessageWindow(new MessageWindowOptions(
                                                                                                      string.Format(ClientMessages.AddFolderErrorMessageFormat, Path.GetFileName(path), e.Message),
                                                                                                      TitleMessages.AddFolderErrorTitle, null, null, null, Application.Current.MainWindow))));
                                                  }
                                              }
                                              else
                                              {
                                                  try
                                                  {
                                                      // Stays false when no data-loss prompt is needed, so
                                                      // the unmap then runs without asking.
                                                      bool isCanceled = false;
                                                      // The confirmation appears only when the service
                                                      // reports possible data loss for this sync point.
                                                      if (uiLocator.SyncService.ShouldShowDataLossNotification(existingSyncPoint.Id))
                                                      {
                                                          // The returned bool is discarded; only the captured
                                                          // isCanceled it sets is used, and Invoke waits for
                                                          // the dialog to close before the check below.
                                                          Application.Current.Dispatcher.Invoke(
                                                              new Func<bool>(
                                                              () =>
                                                              {
                                                                  bool? unmapResutl = uiLocator.ShowDialogWindow(new ConfirmationDialogViewModel(Messages.ManageFolders_UnmapConfirmationMessage, Messages.Dordalor, DialogButtonsType.OKCancel, null, Application.Current.MainWindow));
                                                                  // The assignment inside the return sets the captured
                                                                  // flag, so the unmap check below sees the choice.
                                                                  // Only an explicit OK (true) proceeds; a null
                                                                  // result from a dismissed dialog counts as refusal.
                                                                  return isCanceled = (true != unmapResutl);
                                                              }));
                                                      }
                                                      
                                                      if(!isCanceled)
                                                      {
                                                          // Runs on the STA thread after the dialog has
                                                          // closed; a throw here is reported through
                                                          // ReportUnmapFailure below.
                                                          uiLocator.SyncService.UnMap(existingSyncPoint.Id);
                                                      } 
                                                  }
                                                  catch (Exception e)
                                                  {
                                                      // The error action marshals the remove-folder
                                                      // message to the UI thread, while the service's own
                                                      // refusal is shown by ReportUnmapFailure directly
                                                      // from this thread.
                                                      ReportUnmapFailure(uiLocator, path, Path.GetFileName(path), e, message =>
                                                          Application.Current.Dispatcher.Invoke(new Action(
                                                                                            () => uiLocator.ShowDialogMessageWindow(new MessageWindowOptions(
                                                                                                      message, TitleMessages.RemoveFolderErrorTitle, null, null, null, Application.Current.MainWindow)))));
                                                  }
                                              }
                                          }
                                          catch (Exception e)
                                          {
                                              // Catches failures of the mapped-path lookup and
                                              // anything that escapes the inner catches, such as a
                                              // throw while showing one of their error windows.
                                              log.Warn(string.Format("Can not add or unmap {0}", path), e);
                                              Application.Current.Dispatcher.Invoke(new Action(
                                                                                    () => uiLocator.ShowDialogMessageWindow(
                                                                                              new MessageWindowOptions(
                                                                                                  string.Format(
                                                                                                      Messages
                                                                                                          .
                                                                                                          MappingUnmappingErrorMessageFormat,
                                                                                                      Path.GetFileName(path), e.Message),
                                                                                                  TitleMessages.MappingUnmappingErrorTitle, null, null, null, Application.Current.MainWindow))));
                                          }
                                      });
                });

            // Fiber subscriptions run on uiLocator.Fiber in publish order, so these handlers never
            // overlap and start no STA thread of their own.
            uiLocator.Events.UnMapSyncPointWithConfirmation.Subscribe(uiLocator.Fiber,
                syncPoint => UnMapWithConfirmation(uiLocator, syncPoint));

            uiLocator.Events.DisplayManage.Subscribe(uiLocator.Fiber, _ => uiLocator.ShowManageFolderWindow());

            uiLocator.Events.DisplayHelpUrl.Subscribe(uiLocator.Fiber, _ => uiLocator.GetHelp());

            // Only shows the offline message; no network check is needed because this event is
            // itself the offline notice.
            uiLocator.Events.DisplayNotConnectedToNetwork.Subscribe(uiLocator.Fiber,
                _ => uiLocator.ShowMessageWindow(ClientMessages.UsrMsg_OfflineNetworkConnection, TitleMessages.OfflineNetworkConnection));

            uiLocator.Events.DisplayShareFolder.Subscribe(uiLocator.Fiber,
                (shortcutOrFolderPath) =>
                {
                    // The share window opens only when connected; otherwise the check handles the
                    // offline case.
                    if (uiLocator.CheckIfConnectedToNetworkOrNotify())
                    {
                        uiLocator.ShowShareFolderWindowForPath(shortcutOrFolderPath);
                    }
                });

            uiLocator.Events.DisplayManageParticipants.Subscribe(uiLocator.Fiber,
                (syncPoint) =>
                {
                    if (!uiLocator.CheckIfConnectedToNetworkOrNotify()) return;
                    uiLocator.ShowManageSyncPointParticipantsWindow(syncPoint);
                });

            uiLocator.Events.DisplayMapSyncPoint.Subscribe(uiLocator.Fiber,
                                                           (syncPoint) =>
                                                           {
                                                               // Returns at once when offline, so the mapping check
                                                               // below runs only when connected.
                                                               if (!uiLocator.CheckIfConnectedToNetworkOrNotify()) return;
                                                               try
                                                               {
                                                                   // When mapping is not allowed nothing is shown at
                                                                   // all; errors from the check or the dialog are only
                                                                   // logged, with no window.
                                                                   if (uiLocator.SyncService.IsSyncPointMappingAllowed(syncPoint.Id))
                                                                   {
                                                                       uiLocator.NewSyncpointWindowManager.ShowDialog(syncPoint);
                                                                   }
                                                               }
                                                               catch(Exception e)
                                                               {
                                                                   log.Warn(string.Format("Unexpected error while showing a map syncpoint dialog for the syncpoint {0}", syncPoint), e);
                                                               }
                                                           });

            uiLocator.Events.DisplayMigrateLocalFolderToSyncDrive.Subscribe(uiLocator.Fiber,
                                                                                (path) =>
                                                                                {

                                                                                    // Returns when offline; a failure while opening the
                                                                                    // free-up-space dialog is only logged.
                                                                                    if (!uiLocator.CheckIfConnectedToNetworkOrNotify()) { return; }

                                                                                    try
                                                                                    {
                                                                                        uiLocator.ShowFreeUpSpaceDialog(path);
                                                                                    }
                                                                                    catch(Exception e)
                                                                                    {
                                                                                        log.Warn("Unexpected error while opening dialog for Free up space for " + path, e);
                                                                                    }
                                                                                }
                );


            uiLocator.Events.DisplayDeleteSyncPointUI.SubscribeOnProducerThreads((syncPoint) =>
            {
                            // The async lambda becomes an async void Action, so the thread's catch
                            // in HandleOnSTAThread only covers code before the first await; the
                            // inner catch here covers the delete itself.
                            HandleOnSTAThread(
                                string.Format("Delete syncpoint {0}", syncPoint),
                                async () =>
                                    {
                                    if (!uiLocator.CheckIfConnectedToNetworkOrNotify()) return;
                                    try
                                    {
                                        // A new view model wraps the sync point for the
                                        // confirmation and delete flow; the awaited call may
                                        // resume off the STA thread.
                                        await uiLocator.DeleteSyncPointWithConfirmation(new SyncPointViewModel(uiLocator, syncPoint));
                                    }
                                    catch (Exception e)
                                    {
                                        log.Warn(string.Format("Unexpected error while deleting the syncpoint {0}", syncPoint), e);
                                    }
                                });
            });

            uiLocator.Events.DisplaySharableLink.Subscribe(uiLocator.Fiber,
                                                               (path) =>
                                                               {
                                                                   if (uiLocator.CheckIfConnectedToNetworkOrNotify())
                                                                   {
                                                                       uiLocator.ShowSharedLinkWindow(path);
                                                                   }
                                                               });

            // The method group is passed directly, so the event payload goes straight to
            // ShowExcludeFileWindow on the fiber.
            uiLocator.Events.DisplayExcludeFile.Subscribe(uiLocator.Fiber,
                                                          uiLocator.ShowExcludeFileWindow);

            uiLocator.Events.DisplayCanNotExcludeDefaultSyncpointLocation.SubscribeOnProducerThreads(
                    _ =>
                    {
                        // This message is marshalled to the application's UI thread so it can be
                        // owned by the main window, unlike the next handler, which shows its
                        // window from the new STA thread.
                        HandleOnSTAThread("can not exclude default dordalor location",
                                          () => Application.Current.Dispatcher.Invoke(
                                              new Action(
                                                  () => { uiLocator.ShowDialogMessageWindow(new MessageWindowOptions(ClientMessages.ExcludeFolder_ErrorOnDefault, ClientMessages.ExcludeFolder_ErrorOnDefault_Title, null, null, null, Application.Current.MainWindow)); })));
                    });
            uiLocator.Events.DisplayCanNotExcludeInFoldersToMapLocation.SubscribeOnProducerThreads(path =>
                {
                    HandleOnSTAThread("can not exclude in FoldersToMap dordalor location",
                        () =>
                          {
                              // The path is placed on its own line by prefixing
                              // Environment.NewLine before it is formatted into the message.
                              uiLocator.ShowMessageWindow(string.Format(ClientMessages.CanUnmap_CanNotUnmapBackupFolder, Environment.NewLine + path), ClientMessages.ExcludeFolder_ErrorOnDefault_Title);
                          });
                });

            uiLocator.Events.DisplayExcludedByAdminPolicy.SubscribeOnProducerThreads(
                    _ =>
                    {
                        HandleOnSTAThread(
                            "excluded by admin policy",
                            () =>
                                uiLocator.ShowMessageWindow(Messages.AdminPolicy_CannotIncludeFileInfo, Messages.ExcludeFileType_Title));
                    });

            // The reason object supplies both the message and the title, each built from the same
            // sync path.
            uiLocator.Events.DisplayCanNotFaforite.SubscribeOnProducerThreads(
                    canNotFavoriteEventArgs =>
                    {
                        HandleOnSTAThread(
                            "can not favorite",
                            () =>
                                uiLocator.ShowMessageWindow(canNotFavoriteEventArgs.Reason.GetUserFiendlyMessage(canNotFavoriteEventArgs.SyncPath), canNotFavoriteEventArgs.Reason.GetUserFiendlyTitle(canNotFavoriteEventArgs.SyncPath)));
                    });

            uiLocator.Events.DisplayFavoriteLowFreeSpace.SubscribeOnProducerThreads(
                    path =>
                    {
                        // The low-space window is shown on the application's UI thread through a
                        // blocking dispatcher call.
                        HandleOnSTAThread(
                            "favorite when low free space",
                            () => Application.Current.Dispatcher.Invoke(
                                            new Action(
                                                () => uiLocator.ShowLowFreeSpaceOnFavoriteWindow(path))));
                    });

            uiLocator.Events.DisplayNotPartOfASyncPoint.SubscribeOnProducerThreads(path =>
            {
                // Formats the clicked path into the message and shows it owned by the main window
                // on the UI thread.
                HandleOnSTAThread("not part of a syncpoint",
                    () =>Application.Current.Dispatcher.Invoke(new Action(
                                            () => uiLocator.ShowDialogMessageWindow(new MessageWindowOptions(string.Format(ClientMessages.NotPartOfASyncPointMessage, path),
                                                      ClientMessages.NotPartOfASyncPointTitle, null, null, null, Application.Current.MainWindow)))));
            });

            uiLocator.Events.DisplayCanNotIncludeInsideExcludedFolder.SubscribeOnProducerThreads(
                    eventArgs =>
                    {
                        // Mandatory picks the wording: true gives the excluded-by-admin message,
                        // false the message about an excluded parent; both use the same title.
                        HandleOnSTAThread(
                            "Cannot include inside excluded folder",
                            () => uiLocator.ShowMessageWindow(
                                eventArgs.Mandatory
                                    ? string.Format(ClientMessages.Sync_FolderExcludedByAdminFormat,
                                                    eventArgs.SyncPath)
                                    : string.Format(ClientMessages.FileUnexcluded_ParentFormat,
                                                    eventArgs.SyncPath), TitleMessages.Include_ErrorOnDefault_Title));
                    });

            uiLocator.Events.DisplayIncludeFile.Subscribe(uiLocator.Fiber,
                                                          uiLocator.ShowIncludeFileWindow);

            uiLocator.Events.DisplayIncludeFolder.SubscribeOnProducerThreads(
                    (message) =>
                    {
                        // Include and exclude folder work is delegated to
                        // FolderExcludeIncludeHandler and runs on its own STA thread.
                        HandleOnSTAThread(
                            "Include folder",
                            () => FolderExcludeIncludeHandler.HandleDisplayIncludeFolder(uiLocator, message));
                    });

            uiLocator.Events.DisplayExcludeFolder.SubscribeOnProducerThreads(
                    (folderPath) =>
                    {
                        HandleOnSTAThread(
                            "Exclude folder",
                            () => FolderExcludeIncludeHandler.HandleDisplayExcludeFolder(uiLocator, folderPath));
                    });

            uiLocator.Events.OpenFileInOfficeOnline.SubscribeOnProducerThreads(
                    (args) =>
                    {
                        HandleOnSTAThread(
                            "Open in Office Online a file \"" + args.Path + "\"", 
                            
                            () => {
                                // Returns when offline before asking the service anything about
                                // the file.
                                if (!uiLocator.CheckIfConnectedToNetworkOrNotify()) return;
                                try
                                {
                                    var canOpenFileInOfficeOnlineResult = uiLocator.SyncService.CanOpenFileInOfficeOnline(args.Path);
                                    // Returns early only for the two listed results; any other
                                    // value falls through to building the URL.
                                    switch (canOpenFileInOfficeOnlineResult)
                                    {
                                        case CanOpenFileInOfficeOnlineResult.FileNotSynced:
                                            uiLocator.ShowMessageWindow(ClientMessages.OpenFileInOfficeOnline_FileUnsyncedMessage, ClientTitleMessages.OpenFileInOfficeOnline_Info_Title);
                                            return;
                                        case CanOpenFileInOfficeOnlineResult.FileHasUnsavedEdits:
                                            uiLocator.ShowMessageWindow(ClientMessages.OpenFileInOfficeOnline_FileHasUnsavedEditsMessage, ClientTitleMessages.OpenFileInOfficeOnline_Info_Title);
                                            return;
                                    }

                                    // Action and FileLockCase from the event decide which URL the
                                    // service returns.
                                    var url = uiLocator.SyncService.GetOpenFileInOfficeOnlineUrl(args.Path, args.Action, args.FileLockCase);

                                    // For desktop editing the file is closed in Office first, before
                                    // the URL is launched.
                                    if (args.Action == WopiOpenFileAction.EditViaDesktopApplication)
                                        uiLocator.SyncService.CloseFileInOffice(args.Path, closeAppIfNoOpenFiles: true);

                                    // Launched only after the desktop-edit close above, so the
                                    // file is no longer open in Office when the URL opens.
                                    uiLocator.Launcher.LaunchUrl(url);
                                }
                                catch (Exception ex)
                                {
                                    // Every failure in this flow, including from the close or the
                                    // launch, gives the same generic unexpected-error dialog owned
                                    // by the main window.
                                    log.Warn("Can not open \"" + args.Path + "\" in Office Online", ex);
                                    Application.Current.Dispatcher.Invoke(new Action(
                                                                            () => uiLocator.ShowDialogMessageWindow(new MessageWindowOptions(
                                                                                      ClientMessages.Unexpected_Error_Message,
                                                                                      ClientTitleMessages.Unexpected_Error_Title, null, null, null, Application.Current.MainWindow))));
                                }
                            });
                    });

            uiLocator.Events.DisplayLockFileUI.Subscribe(uiLocator.Fiber,
                                                         uiLocator.ShowLockFileWindow);

            uiLocator.Events.DisplayCantUnlockFile.SubscribeOnProducerThreads(message =>
                {
                    // The event payload is the full text to show; a null title is passed.
                    HandleOnSTAThread(
                        "File unlock error",
                        () => uiLocator.ShowMessageWindow(message, null));
                });

            uiLocator.Events.DisplayLockSettingsUI.Subscribe(uiLocator.Fiber,
                (fileLockEventArgs) =>
                {
                    // Path and lock details from the event go straight to the details window on
                    // the fiber.
                    uiLocator.ShowFileLockDetailsWindow(fileLockEventArgs.Path, fileLockEventArgs.Lock);
                });

            uiLocator.Events.DisplayLockedFileOpeningInOfficeOnlineUI.Subscribe(uiLocator.Fiber,
                                                                                args =>
                                                                                {
                                                                                    uiLocator.ShowFileLockOfficeOnlineWarnDialog(args.Path, args.Action);
                                                                                });

            // Runs on an STA thread and is gated by the network check, so the unlock handler is
            // only invoked when connected.
            uiLocator.Events.FileUnlockRequested.SubscribeOnProducerThreads(
                msg =>
                        {
                            HandleOnSTAThread(
                                "Unlock file",
                                () =>
                                    {
                                        if (!uiLocator.CheckIfConnectedToNetworkOrNotify()) return;
                                        uiLocator.UnlockFileHandler.HandleFileUnlockRequest(msg.Path, msg.TriggeringAction);
                                    });
                        });

            // Startup handling is passed through unchanged on the fiber, after the subscriptions
            // above are in place.
            uiLocator.Events.ClientStarted.Subscribe(uiLocator.Fiber,
                clientStartedMessage => uiLocator.ApplicationStartedHandler.HandleApplicationStarted(clientStartedMessage));
        }

        /// <summary>
        /// Stops syncing a mapped folder once the user confirms (only an explicit OK removes it);
        /// the service's refusal or failure is shown.
        /// </summary>
        internal static void UnMapWithConfirmation(UILocator uiLocator, SyncPoint syncPoint)
        {
            // Shown without an owner window, on the caller's thread; the unmap then runs only if
            // the dialog returns true.
            var confirmed = uiLocator.ShowDialogWindow(new ConfirmationDialogViewModel(Messages.ManageFolders_UnmapConfirmationMessage, Messages.Dordalor, DialogButtonsType.OKCancel));
            // Both false and null (a dismissed dialog) return here with nothing changed.
            if (confirmed != true)
            {
                return;
            }
            // The unmap runs through RunInBackground after the dialog closes, and failures are
            // reported from that background work.
            uiLocator.RunInBackground(() =>
            {
                try
                {
                    uiLocator.SyncService.UnMap(syncPoint.Id);
                }
                catch (Exception e)
                {
                    // The sync point is passed as the logged folder and its Name as the display
                    // name for the error text.
                    ReportUnmapFailure(uiLocator, syncPoint, syncPoint.Name, e, message => uiLocator.ShowMessageWindow(message, TitleMessages.RemoveFolderErrorTitle));
                }
            });
        }

        /// <summary>
        /// Logs a failed unmap of a folder; the service's refusal shows as its alert, any other
        /// failure as the remove-folder error message handed to showError.
        /// </summary>
        private static void ReportUnmapFailure(UILocator uiLocator, object folder, string name, Exception e, Action<string> showError)
        {
            // folder is either a path string or a SyncPoint and is only formatted into the log
            // line, so either kind works.
            log.Warn(string.Format("Can not unmap {0}", folder), e);
            // The service's refusal carries a reason and a sync point, which build the specific
            // alert; any other exception falls to the generic message.
            if (e is CantUnmapException cantUnmap)
            {
                uiLocator.ShowCanNotUnmapSyncPointAlertWindow(cantUnmap.Reason.GetUserFiendlyMessage(cantUnmap.SyncPoint), cantUnmap.Reason);
            }
            else
            {
                // For example, name "Docs" and the exception message are formatted into the
                // remove-folder error text, and showError decides the thread and window used.
                showError(string.Format(ClientMessages.RemoveFolderErrorMessageFormat, name, e.Message));
            }
        }

        /// <summary>
        /// Executes the handler intended for handling UI events in separated, STA thread.
        /// </summary>
        private void HandleOnSTAThread(string threadName, Action handler)
        {
            // A new thread is created for every event, with no pooling, so handlers for separate
            // events can run at the same time.
            var thread = new Thread(
                () =>
                    {
                        try
                        {
                            // Any exception escaping the handler is caught here, so it never ends
                            // the process as an unhandled exception on this thread.
                            handler();
                        }
                        catch (Exception e)
                        {
                            log.Error("Unexpected exception occurred.", e);
                            // Shown with no owner window, from this STA thread and not through the
                            // dispatcher, so it does not depend on the main window.
                            uiLocator.ShowDialogMessageWindow(
                                new MessageWindowOptions(global::Dordalor.Client.Resources.Messages.Unexpected_Error_Message,
                                    global::Dordalor.Client.Resources.TitleMessages.Unexpected_Error_Title, null, null, null, null));
                        }
                    })
                       {
                           // The name carries the event description, for example "Explorer
                           // integration event: Unlock file", which helps tell threads apart while
                           // debugging.
                           Name = "Explorer integration event: " + threadName,
                           IsBackground = true,
                       };
            // The apartment state must be set before Start; .NET throws if it is changed on a
            // thread that has already started. WPF windows need an STA thread.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }
    }
}
