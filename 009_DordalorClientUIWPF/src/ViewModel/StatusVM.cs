/*
 * Turns the sync service's transfer information into bindable status for a status window: a state,
 * a headline message, a sub-message, byte progress and a sync-error link visibility. Each property
 * setter raises PropertyChanged so WPF bindings refresh. Subscribe reads the state once, then on
 * the locator's fiber re-reads it on every application-state change and records each update
 * notice. An update notice marked LastSupported pauses syncing, and PauseResume then shows the
 * update instead of resuming. The remaining methods and the storage-details command pass user
 * actions on to the UI locator or to listeners of the view model's events.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.ComponentModel;
using Dordalor.Client.IO;
using Dordalor.Client.Service;
using Dordalor.Client.SyncStatus;
using Dordalor.Client.UI.WPF.Framework;
using Dordalor.Client.UI.WPF.Helpers;
using Dordalor.Client.UI.WPF.Model;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    public class StatusViewModel : IStatusViewModel
    {

        /// <summary>
        /// Used only by GenerateSubStateMessage when the sync service returns no default quota.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof (StatusViewModel));

        /// <summary>
        /// Source of the events, fiber, sync service, settings, file list and window actions that
        /// every member below goes through.
        /// </summary>
        private readonly UILocator uiLocator;
        private readonly SyncStatusLocator syncStatus;
        /// <summary>
        /// Last update notice received; null until the first one arrives, and read by PauseResume
        /// and IsInRestrictedMode.
        /// </summary>
        private UpdateAvailable availableUpdateInfo;
        private bool notPaused;
        /// <summary>
        /// Holds the state after UpdateStateAndMessage has masked sync errors, so it can differ
        /// from what TransferInformation.GetState returned.
        /// </summary>
        private SynchronizationState currentState;
        private string stateMessage;
        private string subStateMessage;
        /// <summary>
        /// The two byte counters are only assigned in the Syncing branch; every other state leaves
        /// the last values in place.
        /// </summary>
        private long totalByteCount = 0;
        private long processedByteCount = 0;
        /// <summary>
        /// Tokens returned by Subscribe. Nothing checks for existing entries, so calling Subscribe
        /// twice without Unsubscribe in between registers each handler twice.
        /// </summary>
        private readonly ICollection<System.IDisposable> subscriptions = new List<System.IDisposable>();
        
        /// <summary>
        /// The status window subscribes when it is shown and unsubscribes when it hides.
        /// </summary>
        public StatusViewModel(UILocator uiLocator, SyncStatusLocator syncStatus)
        {
            // Both dependencies are required; a null argument fails construction at once instead
            // of at the first event.
            this.uiLocator = uiLocator ?? throw new ArgumentNullException(nameof(uiLocator));
            this.syncStatus = syncStatus ?? throw new ArgumentNullException(nameof(syncStatus));
        }

        public void Subscribe()
        {
            // Reading before registering fills the properties straight away instead of leaving
            // them empty until the first event.
            GetInitialState();
            // The event payload is discarded; each application-state change triggers a fresh
            // GetTransferInformation read, and the handler runs on uiLocator.Fiber.
            subscriptions.Add(uiLocator.Events.ApplicationStateChanged.Subscribe(uiLocator.Fiber, _ => GetInitialState()));
            // Overload resolution binds this to the UpdateAvailable overload of
            // UpdateStateAndMessage, which records the notice and may pause.
            subscriptions.Add(uiLocator.Events.UpdateAvailable.Subscribe(uiLocator.Fiber, UpdateStateAndMessage));
        }

        public void Unsubscribe()
        {
            // Disposing each token ends that registration, and the Clear afterwards lets a later
            // Subscribe start from an empty list.
            foreach (var subscription in subscriptions)
            {
                subscription.Dispose();
            }
            subscriptions.Clear();
        }

        public void Dispose()
        {
            // Because Unsubscribe empties the list, calling Dispose after Unsubscribe, or calling
            // it twice, disposes nothing a second time.
            Unsubscribe();
        }

        /// <summary>
        /// Lets the window force a re-read outside the event subscriptions; it runs the same path
        /// as Subscribe's first step.
        /// </summary>
        public void UpdateProperties()
        {
            GetInitialState();
        }

        void GetInitialState()
        {
            UpdateStateAndMessage(uiLocator.SyncService.GetTransferInformation());
        }

        /// <summary>
        /// Compares against the CurrentState from the last transfer read. With LastSupported true
        /// and CurrentState Syncing, Pause is called; if CurrentState is already Paused, only the
        /// notice is stored.
        /// </summary>
        private void UpdateStateAndMessage(UpdateAvailable info)
        {
            availableUpdateInfo = info;
            if (CurrentState != SynchronizationState.Paused && info.LastSupported)
            {
                uiLocator.SyncService.Pause();
            }
        }

        private void UpdateStateAndMessage(TransferInformation info)
        {
            // Takes the raw state first; the checks below may replace it before any message is
            // chosen.
            CurrentState = info.GetState();

            // SyncError survives only when notifications are not hidden and the user is
            // acknowledging errors; in every other case it is shown as Synced.
            if (CurrentState == SynchronizationState.SyncError
                && (uiLocator.UISettings.HideSyncErrorNotifications || !uiLocator.IsUserAcknowledgingSyncErrors))
            {
                CurrentState = SynchronizationState.Synced;
            }
            else if (CurrentState == SynchronizationState.SyncError
                && uiLocator.IsUserAcknowledgingSyncErrors)
            {
                // Clearing the flag means the error appears for this read only; the next read
                // masks it to Synced again unless the flag is set anew.
                uiLocator.IsUserAcknowledgingSyncErrors = false;
            }

            // ShowSyncErrorWindowLink has no setter and derives from CurrentState, so its change
            // is raised here once CurrentState is final.
            PropertyChanged.SafeCall(this, new PropertyChangedEventArgs("ShowSyncErrorWindowLink"));

            // Setters raise PropertyChanged even when the value is unchanged, so every read
            // notifies all bound properties it touches.
            NotPaused = !(CurrentState == SynchronizationState.Paused);

            switch (CurrentState)
            {
                    case SynchronizationState.Offline:
                        {
                            StateMessage = Resources.Messages.SynchronizationState_Offline;
                            SubStateMessage = string.Empty;
                            break;
                        }
                    case SynchronizationState.Starting:
                        {
                            StateMessage = Resources.Messages.SynchronizationState_Starting;
                            SubStateMessage = string.Empty;
                            break;
                        }
                    case SynchronizationState.Paused:
                        {
                            StateMessage = Resources.Messages.SynchronizationState_Paused;
                            SubStateMessage = string.Empty;
                            break;
                        }
                    case SynchronizationState.OverQuota:
                        {
                            // Names the vault in the message using the default endpoint of the
                            // home orchestration layer. With no home layer or no matching default
                            // endpoint, the name is empty. This branch does not assign
                            // SubStateMessage, so the previous sub-message stays.
                            Sync.StorageEndpoint endpoint = null;
                            var homeRegionalOrchestrationLayer = uiLocator.SyncService.GetHomeRegionalOrchestrationLayer();
                            if(homeRegionalOrchestrationLayer != null)
                                endpoint =
                                    uiLocator.SyncService.GetStorageEndpoints().FirstOrDefault(
                                        ep =>
                                        (ep.RegionalOrchestrationLayerId ==
                                         homeRegionalOrchestrationLayer.Id &&
                                         ep.IsDefault == true));
                            var vaultname = endpoint != null ? endpoint.Name : string.Empty;
                            StateMessage = string.Format(Resources.Messages.SynchronizationState_OverQuota, vaultname);
                            break;
                        }
                    case SynchronizationState.Working:
                        {
                            StateMessage = Resources.Messages.SynchronizationState_Working;
                            SubStateMessage = string.Empty;
                            break;
                        }
                    case SynchronizationState.Syncing:
                        {
                            // Uploads are listed before downloads, so an active upload is shown
                            // ahead of any download.
                            var currentItem = info.CurrentUploads.Concat(info.CurrentDownloads).FirstOrDefault();

                            // if no current item, still syncing initialy, we dont have current item but
                            // we need to show current message, so this is it.
                            if (null != currentItem)
                            {
                                // If Path.GetFileName rejects the path with an ArgumentException,
                                // the generic working message is shown instead of failing the
                                // update.
                                try
                                {
                                    var fileName = Path.GetFileName(currentItem.Path);
                                    StateMessage = fileName;
                                }
                                catch (ArgumentException)
                                {
                                    StateMessage = Resources.Messages.SynchronizationState_Working;
                                }
                            }
                            else
                            {
                                StateMessage = Resources.Messages.SynchronizationState_Working;
                            }

                            // Percent is transferred over total bytes. Example: 300 uploaded plus
                            // 200 downloaded against 600 plus 400 to transfer gives 500 / 1000 *
                            // 100 = 50, shown as "50.0"; a total of zero leaves 0 and avoids
                            // dividing by zero.
                            var transferred = info.NumBytesUploaded + info.NumBytesDownloaded;
                            var total = info.NumBytesToUpload + info.NumBytesToDownload;
                            double percentComplete = 0;

                            if (total > 0)
                            {
                                percentComplete = (Convert.ToDouble(transferred) / Convert.ToDouble(total)) * 100;
                            }

                            var filesComplete = info.NumFilesDownloaded + info.NumFilesUploaded;
                            var filesToSync = info.NumFilesToDownload + info.NumFilesToUpload;

                            // Files still to sync are added to completed files to get the total,
                            // and the current number points at the file in progress. Example: 3
                            // complete and 5 to sync give file 4 of 8; with 5 complete and 0 to
                            // sync it stays 5 of 5.
                            var fileTotal = filesComplete + filesToSync;
                            var fileCurrent = filesComplete;
                            if (fileCurrent < fileTotal) fileCurrent++;

                            SubStateMessage =
                                    string.Format(
                                        Resources.Messages.SynchronizationSubState_SyncingFormat,
                                        fileCurrent,
                                        fileTotal,
                                        percentComplete.ToString("F1"));

                            // These feed the progress bar and are left untouched by all other
                            // states.
                            ProcessedByteCount = transferred;
                            TotalByteCount = total;

                            break;
                        }
                    case SynchronizationState.SyncError:
                        {
                            StateMessage = Resources.Messages.SynchronizationState_SyncError;
                            // The getter would turn an empty string into null as well, so null and
                            // empty behave the same here.
                            SubStateMessage = null;
                            break;
                        }
                    case SynchronizationState.Synced:
                        {
                            StateMessage = Resources.Messages.SynchronizationState_Synced;
                            // The sub-message shows quota usage from the default storage endpoint.
                            SubStateMessage = GenerateSubStateMessage();
                            break;
                        }
                    case SynchronizationState.DiskFull:
                        {
                            StateMessage = Resources.Messages.SynchronizationState_DiskFull;
                            SubStateMessage = string.Empty;
                            break;
                        }
                    case SynchronizationState.DiskSpaceLow:
                        {
                            StateMessage = Resources.Messages.SynchronizationState_DiskSpaceLow;
                            SubStateMessage = string.Empty;
                            break;
                        }
                    default:
                        {
                            // Any state not listed clears both messages rather than keeping stale
                            // text.
                            StateMessage = string.Empty;
                            SubStateMessage = string.Empty;
                            break;
                        }
                }
        }

        /// <summary>
        /// Each size is scaled by SizeUtil to a value plus unit and printed with two decimals, e.g.
        /// 1.5 with its unit becomes "1.50 " followed by the unit. With no default quota, it logs
        /// an error and returns empty, which SubStateMessage then reads as null.
        /// </summary>
        private string GenerateSubStateMessage()
        {
            var defaultStorageEndpointQuota = uiLocator.SyncService.GetDefaultStorageEndpointQuota();
            if (defaultStorageEndpointQuota != null)
            {
                var used = defaultStorageEndpointQuota.StorageUsage;
                var cap = defaultStorageEndpointQuota.StorageCapacityInBytes;

                string usedMeasurement;
                string capMeasurement;
                var usedAdj = SizeUtil.AdjustToStorageFormat(used, out usedMeasurement);
                var capAdj = SizeUtil.AdjustToStorageFormat(cap, out capMeasurement);
                // Only a quota on the storage vault uses the format that shows both used and
                // capacity; every other type shows usage alone.
                if (defaultStorageEndpointQuota.QuotaAllocationType == Rest.QuotaAllocationType.StorageVaultQuota)
                {
                    return string.Format(
                        Resources.Messages.SynchronizationSubState_SyncedFormat,
                        string.Format("{0:0.00} {1}", usedAdj, usedMeasurement),
                        string.Format("{0:0.00} {1}", capAdj, capMeasurement));
                }
                return string.Format(
                    Resources.Messages.SynchronizationSubState_StorageVaultUsage,
                    string.Format("{0:0.00} {1}", usedAdj, usedMeasurement));
            }
            log.Error("Expected default storage vault");
            return string.Empty;
        }

        public bool NotPaused
        {
            get { return notPaused; }
            private set
            {
                notPaused = value;
                PropertyChanged.SafeCall(this, new PropertyChangedEventArgs("NotPaused"));
            }
        }

        public SynchronizationState CurrentState
        {
            get { return currentState; }
            private set
            {
                currentState = value;
                PropertyChanged.SafeCall(this, new PropertyChangedEventArgs("CurrentState"));
            }
        }

        public string StateMessage
        {
            get { return stateMessage; }
            private set
            {
                stateMessage = value;
                PropertyChanged.SafeCall(this, new PropertyChangedEventArgs("StateMessage"));
            }
        }


        public string SubStateMessage
        {
            // Empty and null both read as null, so bindings only ever see text or null.
            get { return string.IsNullOrEmpty(subStateMessage) ? null : subStateMessage; }
            private set
            {
                subStateMessage = value;
                PropertyChanged.SafeCall(this, new PropertyChangedEventArgs("SubStateMessage"));
            }
        }

        /// <summary>
        /// Computed on every read; UpdateStateAndMessage raises its change notification because
        /// there is no setter to do it.
        /// </summary>
        public Visibility ShowSyncErrorWindowLink
        {
            get {
                return CurrentState == SynchronizationState.SyncError
                           ? Visibility.Visible
                           : Visibility.Collapsed;
            } 
        }

        public long TotalByteCount
        {
            get { return totalByteCount; }
            private set
            {
                totalByteCount = value;
                PropertyChanged.SafeCall(this, new PropertyChangedEventArgs("TotalByteCount"));
            }
        }

        public long ProcessedByteCount
        {
            get { return processedByteCount; }
            private set
            {
                processedByteCount = value;
                PropertyChanged.SafeCall(this, new PropertyChangedEventArgs("ProcessedByteCount"));
            }
        }

        /// <summary>
        /// Exposes the locator's list directly, so the view sees additions to it without this view
        /// model raising PropertyChanged.
        /// </summary>
        public ObservableCollection<ExtendedDownloadedFile> RecentlyChangedFiles
        {
            get { return uiLocator.RecentlyDownloadedFileList.DownloadedFiles; }
        }

        public void OpenFolder()
        {
            uiLocator.OpenDordalorFolder();
        }

        public void BrowseOnline()
        {
            uiLocator.BrowseToOnlineFileBrowser();
        }

        public void PauseResume()
        {
            // While paused with a last-supported notice, the update window is shown and syncing
            // stays paused; otherwise the button resumes. From any other state it pauses.
            if (CurrentState == SynchronizationState.Paused)
            {
                if(availableUpdateInfo != null && availableUpdateInfo.LastSupported)
                {
                    uiLocator.ShowUpdateAvailable(availableUpdateInfo);
                }
                else
                {
                    uiLocator.SyncService.Resume();
                }
            }
            else
            {
                uiLocator.SyncService.Pause();
            }
        }

        /// <summary>
        /// While a last-supported update is known the client stays paused and PauseResume shows
        /// the update instead of resuming.
        /// </summary>
        public bool IsInRestrictedMode => availableUpdateInfo != null && availableUpdateInfo.LastSupported;

        /// <summary>
        /// Raised by Navigate after the file has been opened, so the window can hide itself.
        /// </summary>
        public event EventHandler HideRequested;

        /// <summary>
        /// Opens a recently changed file (the window hands on its path); the panel then hides.
        /// </summary>
        public void Navigate(string uri)
        {
            uiLocator.OpenFile(uri);
            // The null-conditional call skips raising when no handler is attached.
            HideRequested?.Invoke(this, EventArgs.Empty);
        }

        public void OpenSettings()
        {
            uiLocator.ShowSettingsWindow();
        }

        public void OpenManageFolder()
        {
            uiLocator.ShowManageFolderWindow();
        }

        public void Exit()
        {
            uiLocator.Quit();
        }

        /// <summary>
        /// The sync-error link (ShowSyncErrorWindowLink) opens the sync status window, which lists
        /// the errors.
        /// </summary>
        public void ShowSyncErrors()
        {
            // The link that calls this is only Visible while CurrentState is SyncError.
            uiLocator.ShowSyncStatusWindow();
        }

        private bool paused;
        public bool Paused
        {
            get { return paused; }
            private set
            {
                paused = value;
                PropertyChanged.SafeCall(this, new PropertyChangedEventArgs("Paused"));
            }
        }

        /// <summary>
        /// Returns a fresh read without updating any property or raising PropertyChanged.
        /// </summary>
        public TransferInformation GetApplicationState()
        {

            return this.uiLocator.SyncService.GetTransferInformation();
        }

        /// <summary>
        /// Raised through the SafeCall helper by every setter and by UpdateStateAndMessage for the
        /// computed link.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;


        private RelayCommand<object> openStorageVaultDetailsCommand;
        public RelayCommand<object> OpenStorageVaultDetailsCommand
        {
            get
            {
                // Created on first access and reused afterwards, so bindings always get the same
                // command instance.
                if (openStorageVaultDetailsCommand == null)
                {
                    openStorageVaultDetailsCommand = new RelayCommand<object>(ExecutedOpenStorageVaultDetailsCommand, CanOpenStorageVaultDetailsCommand);
                }
                return openStorageVaultDetailsCommand;
            }

        }

        /// <summary>
        /// Raised by the storage-details command; the view model has no window logic of its own for
        /// this.
        /// </summary>
        public event Action ShowStorageDetails;

        public void ExecutedOpenStorageVaultDetailsCommand(object parameter)
        {
            // SafeCall is the same helper used for PropertyChanged, here raising the parameterless
            // event.
            ShowStorageDetails.SafeCall();
        }

        public bool CanOpenStorageVaultDetailsCommand(object parameter)
        {
            // The command is enabled only in the OverQuota state, the same state whose message
            // names the vault.
            return CurrentState == SynchronizationState.OverQuota;
        }
    }
}
