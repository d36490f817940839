/*
 * Lets the user pick local sync points to convert to SyncDrive and shows the combined size that
 * converting them would free. A check change on a row flows through OnItemCheckedChanged into the
 * tri-state select-all box, the size total and the Convert command, while the select-all setter
 * pushes its value back into the rows. Events delivered on the UI fiber keep the total current and
 * drop rows that can no longer be migrated. Converting asks for confirmation, filters out folders
 * that are uploading or have open files, and runs the migration on a worker task with a token
 * shared with Cancel. It then reports failures and folders with excluded files, and closes the
 * window.
 */
using Retlang.Channels;
using Retlang.Core;
using Dordalor.Client.OS;
using Dordalor.Client.Sync;
using Dordalor.Client.UI.WPF.Framework;
using Dordalor.Client.UI.WPF.Resources;
using Dordalor.Client.UI.WPF.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    public class ConvertSyncPointsToSyncDriveViewModel : BindableObject, IConvertSyncPointsToSyncDriveViewModel, IDisposable
    {
        private readonly UILocator uiLocator;
        private readonly ServiceLocator serviceLocator;
        /// <summary>
        /// Shared with CancelCommandAction, which cancels it during a conversion; after a cancelled
        /// run the finally block of ConvertToSyncDriveCommandAction replaces it, because a
        /// cancelled source stays cancelled.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Starts true because every row is created checked; null stands for a mix of checked and
        /// unchecked rows.
        /// </summary>
        private bool? isSelectAllChecked = true;
        private bool isConvertingToSyncDriveInProgress;
        private string totalSpaceToBeFreed;
        /// <summary>
        /// Set once Cancel has requested cancellation of a running conversion, so
        /// CancelCommandPredicate disables Cancel until the conversion's finally block clears it.
        /// </summary>
        private bool isCancelCommandInProgress;
        public event Action CloseWindow;
        /// <summary>
        /// Computed on each read, so nothing announces its change by itself; every place that
        /// alters a row's check or removes a row raises PropertyChanged for it by hand.
        /// </summary>
        public bool IsAnySyncPointToConvertSelected => SyncPointsList.Any(sp => sp.IsChecked);
        public ObservableCollection<SyncPointToConvertToSyncDriveViewModel> SyncPointsList { get; } = new ObservableCollection<SyncPointToConvertToSyncDriveViewModel>();

        public bool? IsSelectAllChecked
        {
            get => isSelectAllChecked;
            set
            {
                SetValue(
                    ref isSelectAllChecked,
                    value,
                    OnSelectAllCheckedChanged,
                    propertyName: nameof(IsSelectAllChecked));
            }
        }

        public string TotalSpaceToBeFreed
        {
            get => totalSpaceToBeFreed;
            set
            {
                SetValue(ref totalSpaceToBeFreed, value, propertyName: nameof(TotalSpaceToBeFreed));
            }
        }

        public bool IsConvertToSyncDriveInProgress
        {
            get => isConvertingToSyncDriveInProgress;
            set
            {
                SetValue(ref isConvertingToSyncDriveInProgress, value, propertyName: nameof(IsConvertToSyncDriveInProgress));
            }
        }

        public IRelayCommand ConvertToSyncDriveCommand { get; }

        public System.Windows.Input.ICommand OpenLearnMoreCommand { get; }

        public IRelayCommand CancelCommand { get; }

        public ConvertSyncPointsToSyncDriveViewModel(
            UILocator uiLocator,
            ServiceLocator serviceLocator,
            IEnumerable<SyncPoint> syncPoints,
            bool isDisplayedBySystemAdministrator)
        {
            this.uiLocator = uiLocator;
            this.serviceLocator = serviceLocator;
            // The predicate keeps Convert disabled while nothing is checked or a conversion is
            // running; callers must call RaiseCanExecuteChanged when either of these changes.
            ConvertToSyncDriveCommand = new RelayAsyncCommand<object>(ConvertToSyncDriveCommandAction, ConvertToSyncDriveCommandPredicate);
            CancelCommand = new RelayCommand(CancelCommandAction, CancelCommandPredicate);
            OpenLearnMoreCommand = new RelayCommand<object>((_) => { this.uiLocator.ShowFreeUpSpaceInformationWindow(); });

            CreateSyncPointsViewModelCollection(syncPoints);

            IsViewDisplayedBySystemAdministrator = isDisplayedBySystemAdministrator;

            // Any file system item state change triggers a recount of the total; both
            // subscriptions are delivered on uiLocator.Fiber.
            this.uiLocator.Events.FileSystemItemStateChanged.Subscribe(uiLocator.Fiber, _ =>
            {
                UpdateTotalSpaceToBeFreed();
            });

            this.uiLocator.Events.SyncPointModified.Subscribe(uiLocator.Fiber, OnSyncpointModified);
        }

        public bool IsViewDisplayedBySystemAdministrator { get; private set; }

        public bool ConvertToSyncDriveCommandPredicate(object parameter)
        {
            return IsAnySyncPointToConvertSelected && !IsConvertToSyncDriveInProgress;
        }

        /// <summary>
        /// Detaches this view model's check handler from each row still in the list and disposes
        /// that row's Subscriber.
        /// </summary>
        public void Dispose()
        {
            foreach (var item in SyncPointsList)
            {
                UnsubscribeFromEvents(item);
            }
        }

        /// <summary>
        /// Matches the modified sync point to a row by Id; a missing row, or one that
        /// CanMigrateSyncPoint still reports as Success, is left alone, and any other status
        /// removes the row and refreshes the selection flag and the Convert command.
        /// </summary>
        private void OnSyncpointModified(SyncPointModified syncPoint)
        {
            var viewModel = SyncPointsList.FirstOrDefault(sp => sp.OriginalSyncPoint.Id == syncPoint.Modified.Id);

            if (viewModel is null)
            {
                return;
            }

            if (serviceLocator.Sync.SyncPointStrategy.CanMigrateSyncPoint(syncPoint.Modified) is SyncPointMigrationStatus.Success)
            {
                return;
            }

            SyncPointsList.Remove(viewModel);
            RaisePropertyChanged(nameof(IsAnySyncPointToConvertSelected));
            ConvertToSyncDriveCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Every row starts checked, and the total is computed once after all rows are added rather
        /// than once per row.
        /// </summary>
        private void CreateSyncPointsViewModelCollection(IEnumerable<SyncPoint> syncPoints)
        {
            foreach (var sp in syncPoints)
            {
                var viewModel = CreateSyncPointViewModel(sp, true);
                SyncPointsList.Add(viewModel);
            }
            UpdateTotalSpaceToBeFreed();
        }
        private SyncPointToConvertToSyncDriveViewModel CreateSyncPointViewModel(SyncPoint syncPoint, bool isSyncPointChecked)
        {
            var viewModel = new SyncPointToConvertToSyncDriveViewModel(this.uiLocator, syncPoint);
            viewModel.IsChecked = isSyncPointChecked;
            viewModel.ItemCheckedChanged += OnItemCheckedChanged;
            return viewModel;
        }

        private void UpdateTotalSpaceToBeFreed()
        {
            // Sums the raw sizes of the checked rows, lets AdjustToStorageFormat scale the sum and
            // report the unit to show, and rounds to two decimals, so an adjusted value of 1.23456
            // becomes 1.23; with nothing checked the sum is 0.
            var totalSpaceToBeFreed = Math.Round(Client.IO.SizeUtil.AdjustToStorageFormat(
                (double)SyncPointsList.Where(sp => sp.IsChecked).Sum(sp => sp.ActualSyncpointSize),
                out var sizeStorageTypeToDisplay), 2);
            TotalSpaceToBeFreed = String.Format(
                CultureInfo.CurrentUICulture,
                String.Format(
                    Messages.ConvertSyncPointsToSyncDriveViewModel_TotalSpaceToBeFreed,
                    totalSpaceToBeFreed,
                    sizeStorageTypeToDisplay));
        }

        /// <summary>
        /// Derives the header state from the rows: with three rows of which two are checked it is
        /// null; all checked gives true, none checked gives false, and an empty list also gives
        /// true because no row is unchecked.
        /// </summary>
        private void UpdateSelectAllState()
        {
            var isAnyItemChecked = SyncPointsList.Any(x => x.IsChecked);
            var isAnyItemUnchecked = SyncPointsList.Any(x => !x.IsChecked);

            if (isAnyItemChecked && isAnyItemUnchecked)
            {
                IsSelectAllChecked = null;
                return;
            }

            IsSelectAllChecked = !isAnyItemUnchecked;
        }

        /// <summary>
        /// Runs on each row check change and refreshes, in this order, the header box, the size
        /// total, the any-selected flag and the Convert command.
        /// </summary>
        private void OnItemCheckedChanged(SyncPointToConvertToSyncDriveViewModel viewModel, bool isChecked)
        {
            UpdateSelectAllState();
            UpdateTotalSpaceToBeFreed();
            RaisePropertyChanged(nameof(IsAnySyncPointToConvertSelected));
            ConvertToSyncDriveCommand.RaiseCanExecuteChanged();
        }

        private void UnsubscribeFromEvents(SyncPointToConvertToSyncDriveViewModel viewModel)
        {
            viewModel.ItemCheckedChanged -= OnItemCheckedChanged;
            viewModel.Subscriber.Dispose();
        }

        private void OnSelectAllCheckedChanged()
        {
            // A null (mixed) header value carries no state to push into the rows, so nothing
            // changes.
            if (isSelectAllChecked == null)
            {
                return;
            }

            var isChecked = isSelectAllChecked.Value;

            try
            {
                foreach (var item in SyncPointsList)
                {
                    if (item.IsChecked != isChecked)
                    {
                        item.IsChecked = isChecked;
                    }
                }
                UpdateSelectAllState();
            }
            finally
            {
                // Kept in finally so the flag and the Convert command are refreshed even if
                // assigning a row throws.
                RaisePropertyChanged(nameof(IsAnySyncPointToConvertSelected));
                ConvertToSyncDriveCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// While a conversion runs, Cancel only signals the shared token and disables itself;
        /// otherwise it closes the window by raising CloseWindow.
        /// </summary>
        private void CancelCommandAction(object parameter)
        {
            if (IsConvertToSyncDriveInProgress)
            {
                cancellationTokenSource.Cancel();
                isCancelCommandInProgress = true;
                CancelCommand.RaiseCanExecuteChanged();
                return;
            }

            this.CloseWindow();
        }

        private async Task ConvertToSyncDriveCommandAction(object parameter)
        {
            if (!uiLocator.SyncService.GetTransferInformation().IsConnected)
            {
                uiLocator.ShowMessageWindow(Dordalor.Client.Resources.Messages.UsrMsg_OfflineNetworkConnection, Messages.Dordalor, null, null);
                return;
            }

            var migrationResults = new List<SyncPointMigrationResult>();
            // Starts empty so the failure report below is skipped when the migration never runs.
            var failedResults = Array.Empty<SyncPointMigrationResult>();

            try
            {
                var confirmationWindow = new ConfirmationDialogViewModel(
                    Messages.ConvertSyncPointsToSyncDriveView_ConfirmDialog_Body,
                    Messages.ConvertSyncPointsToSyncDriveView_ConfirmDialog_Title,
                    Data.DialogButtonsType.OKCancel
                )
                {
                    DisplayIcon = false
                };

                // Only a result equal to true continues; any other result leaves the window open
                // without converting.
                if (Equals(true, uiLocator.ShowDialogWindow.Invoke(confirmationWindow)))
                {
                    // A deferred query over the rows, so each later enumeration reads again which
                    // rows are checked; the Except calls below narrow it, and the worker task
                    // finally enumerates it.
                    var checkedSyncPoints = SyncPointsList.Where(spvm => spvm.IsChecked).Select(sp => sp.OriginalSyncPoint);
                    var syncpointsBeingUploaded = checkedSyncPoints.Where(sp => uiLocator.SyncService.IsSyncPointUploading(sp.Id)).ToArray();
                    var syncpointsWithOpenedFiles = uiLocator.SyncService.GetSyncPointsWithOpenedFiles(checkedSyncPoints).ToArray();

                    // Folders with excluded files are collected here from the full checked set,
                    // before any blocked folders are removed, and are only reported after the
                    // conversion.
                    var syncpointsWithExcludedFiles = checkedSyncPoints.Where(syncpoint => uiLocator.SyncService.HasDirectoryExcludedFiles(syncpoint.Path)).ToArray();

                    if (syncpointsBeingUploaded.Any() || syncpointsWithOpenedFiles.Any())
                    {
                        var unconvertableSyncPoints = syncpointsBeingUploaded.Concat(syncpointsWithOpenedFiles);

                        ConversionFoldersInformationViewModel viewModel;

                        // When every checked folder is blocked there is nothing left to convert,
                        // so the Continue button is hidden and the dialog can only stop the
                        // conversion.
                        if (checkedSyncPoints.All(syncpoint => unconvertableSyncPoints.Contains(syncpoint)))
                        {
                            viewModel = new ConversionFoldersInformationViewModel(
                                syncpointsBeingUploaded,
                                syncpointsWithOpenedFiles,
                                Messages.ConversionFoldersInformationView_Title,
                                Messages.ConversionFoldersInformationView_Body,
                                Messages.ConversionFoldersInformationView_StopConversion)
                            {
                                IsContinueButtonVisible = false,
                            };
                        }
                        else
                        {
                            viewModel = new ConversionFoldersInformationViewModel(
                                syncpointsBeingUploaded,
                                syncpointsWithOpenedFiles,
                                Messages.ConversionFoldersInformationView_Title,
                                Messages.ConversionFoldersInformationView_Body,
                                Messages.ConversionFoldersInformationView_StopConversion);
                        }

                        var result = uiLocator.ShowDialogWithDirectories(viewModel);

                        // Only an explicit false stops here; any other result continues with the
                        // uploading and open-file folders removed from the set.
                        if (result == false)
                        {
                            return;
                        }

                        checkedSyncPoints = checkedSyncPoints.Except(syncpointsBeingUploaded);
                        checkedSyncPoints = checkedSyncPoints.Except(syncpointsWithOpenedFiles);
                    }

                    IsConvertToSyncDriveInProgress = true;
                    ConvertToSyncDriveCommand.RaiseCanExecuteChanged();

                    foreach (var item in SyncPointsList)
                    {
                        item.Subscriber.Dispose();
                    }

                    // The migration runs on a worker thread and writes its results into the
                    // captured locals, which are read only after the await returns.
                    await Task.Run(() =>
                    {
                        var spIdsForConversion = checkedSyncPoints.Select(sp => sp.Id).ToHashSet();

                        // If every checked folder was filtered out,
                        // MigrateLocalSyncPointsToSyncDrive is not called and failedResults stays
                        // empty.
                        if (spIdsForConversion.Any())
                        {
                            migrationResults = serviceLocator.Sync.FolderMigrator.MigrateLocalSyncPointsToSyncDrive(spIdsForConversion, cancellationTokenSource.Token).ToList();

                            failedResults = migrationResults.Where(fr => fr.Status != SyncPointMigrationStatus.Success).ToArray();
                        }
                    });
                    if (failedResults.Any())
                    {var unconvertedSyncpoints = failedResults.Select(fr => serviceLocator.Sync.SyncPointSet.GetById(fr.SyncPointId)).ToArray();

                        var viewModel = new ConversionFoldersInformationViewModel(
                            unconvertedSyncpoints.Select(sp => sp.Name).ToArray(),
                            Messages.Dordalor,
                            Messages.ConversionFoldersInformationView_FailedConversionBody,
                            Messages.ConversionFoldersInformationView_Close)
                        {
                            IsContinueButtonVisible = false
                        };
                        uiLocator.ShowDialogWithDirectories.Invoke(viewModel);
                    }
                    if (syncpointsWithExcludedFiles.Any())
                    {
                        // Folders whose conversion failed are dropped from the excluded-files
                        // notice, since the failure dialog already listed them.
                        var excludedSyncpoints = syncpointsWithExcludedFiles.Except(failedResults.Select(fr => serviceLocator.Sync.SyncPointSet.GetById(fr.SyncPointId))).ToArray();
                        var viewModel = new ConversionFoldersInformationViewModel(
                            excludedSyncpoints.Select(sp => sp.Name).ToArray(),
                            Messages.Dordalor,
                            Messages.ConversionFoldersInformationView_ContainExcludedFiles,
                            Messages.ConversionFoldersInformationView_Close)
                        {
                            IsContinueButtonVisible = false
                        };

                        uiLocator.ShowDialogWithDirectories(viewModel);
                    }
                    // Reached after a confirmed conversion whatever its outcome; a declined
                    // confirmation or a stop in the blocked-folders dialog returns earlier and
                    // leaves the window open.
                    this.CloseWindow();
                }
            }
            catch (Exception ex)
            {
                // Any exception from the dialogs or the migration is logged with its message only
                // and reported in a general error window; the conversion window stays open.
                log.Warn($"Converting to SyncDrive failed. Error: {ex.Message}.");
                var messageWindowOptions = new MessageWindowOptions(
                    Messages.ConvertSyncPointsToSyncDriveViewModel_GeneralException_Message,
                    Messages.ConvertSyncPointsToSyncDriveViewModel_GeneralException_Title);
                uiLocator.ShowDialogMessageWindow.Invoke(messageWindowOptions);
            }
            finally
            {
                // Runs on every exit, including the early returns, so both flags are cleared and
                // both commands re-evaluate their predicates.
                IsConvertToSyncDriveInProgress = false;
                isCancelCommandInProgress = false;
                // A cancelled source cannot be reset, so it is replaced; otherwise the next
                // conversion would see cancellation at once.
                if (cancellationTokenSource.IsCancellationRequested)
                {
                    cancellationTokenSource.Dispose();
                    cancellationTokenSource = new CancellationTokenSource();
                }
                ConvertToSyncDriveCommand.RaiseCanExecuteChanged();
                CancelCommand.RaiseCanExecuteChanged();
            }
        }

        private bool CancelCommandPredicate(object parameter)
        {
            return !isCancelCommandInProgress;
        }

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(ConvertSyncPointsToSyncDriveViewModel));
    }
}
