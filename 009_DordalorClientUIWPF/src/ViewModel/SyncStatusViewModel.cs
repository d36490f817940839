/*
 * Presents the items that the sync status manager reports as sync problems or exclusions, and lets
 * the user filter them by type, by operation (download, upload or both), by error reason and by
 * free text. Each filter change goes from a property setter or a UI event subscription to an
 * On…Updated handler. That handler saves the choice into the shared SyncStatusOptions object and
 * then runs PopulateItems. PopulateItems rebuilds the private unfiltered source list with
 * LoadItems and then copies the text-matched subset into Items with FilterItems. A processing flag
 * is raised during both steps, and the command predicates read it. The constructor must load
 * options before it builds the error types, and OnUninitialize saves options and disposes the
 * subscriptions that OnInitialize created.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Dordalor.Client.Resources;
using Dordalor.Client.SyncStatus;
using Dordalor.Client.UI.Data;
using Dordalor.Client.UI.WPF.Data;
using Dordalor.Client.UI.WPF.Framework;
using Xceed.Wpf.Toolkit;
using System.Collections.Immutable;
using System.Windows.Forms;
using Dordalor.Client.Sync;
using Dordalor.Client.Cache;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    internal sealed class SyncStatusViewModel : ActiveBindableObject
    {
        /// <summary>
        /// The visible list, bound to the view; only FilterItems fills it, from the source list,
        /// sorted newest first and matched against the filter text.
        /// </summary>
        public ObservableCollection<SyncStatusItemViewModel> Items { get; } =
            new ObservableCollection<SyncStatusItemViewModel>();

        /// <summary>
        /// Holds exactly three type filters (errors, user exclusions, admin exclusions), added in
        /// the constructor; their IsSelected flags drive which reasons LoadItems requests.
        /// </summary>
        public ObservableCollection<SyncStatusReasonTypeViewModel> TypeItems { get; } =
            new ObservableCollection<SyncStatusReasonTypeViewModel>();

        /// <summary>
        /// Operation choices shown to the user; the selected one is kept in selectedOperationItem
        /// rather than on these items.
        /// </summary>
        public ObservableCollection<NameValueItem<SyncStatusItemOperationFilter>> OperationItems { get; } =
            new ObservableCollection<NameValueItem<SyncStatusItemOperationFilter>>();

        /// <summary>
        /// Rebuilt by PopulateErrorTypes whenever the operation changes, so it only holds reasons
        /// for the operations the current operation filter allows.
        /// </summary>
        public ObservableCollection<SyncStatusErrorTypeViewModel> ErrorTypeItems { get; } =
            new ObservableCollection<SyncStatusErrorTypeViewModel>();

        /// <summary>
        /// Reasons whose items are wrapped as exclusion view models in AddItemToSource; every other
        /// reason becomes an error view model.
        /// </summary>
        private static readonly IImmutableSet<SyncIssueReason> EXCLUDED_REASONS = ImmutableHashSet.Create(SyncIssueReason.Excluded);

        /// <summary>
        /// All four dependencies are required and are checked for null before anything else runs,
        /// because the rest of the constructor reads them.
        /// </summary>
        public SyncStatusViewModel(UILocator uiLocator, ISyncStatusManager syncStatusManager, ISettings settings, SyncStatusOptions options)
        {
            this.uiLocator = uiLocator ?? throw new ArgumentNullException(nameof(uiLocator));
            this.syncStatusManager = syncStatusManager ?? throw new ArgumentNullException(nameof(syncStatusManager));
            this.settings = settings ?? throw new ArgumentNullException(nameof(settings));
            this.options = options ?? throw new ArgumentNullException(nameof(options));

            // Snapshot of the defaults with the manager's policy exclusions applied;
            // IsAnyFilterApplied compares the live options against it to tell whether the user has
            // changed anything.
            this.optionsByPolicy = this.GetDefaultPolicyOptions();
            
            // Each predicate reads the processing flag or the selection, so UpdateInputState and
            // the filter handlers must raise CanExecuteChanged when those change.
            this.refreshEntriesCommand = new RelayCommand(this.RefreshEntriesAction, this.RefreshEntriesPredicate);
            this.openFolderCommand = new RelayCommand(this.OpenFolderAction, this.OpenFolderPredicate);
            this.resetOptionsCommand = new RelayCommand(this.ResetOptionsAction, this.ResetOptionsPredicate);
            this.exportDataCommand = new RelayCommand(this.ExportDataAction, this.ExportDataPredicate);
            this.clearFilterStringCommand = new RelayCommand(this.ClearFilterStringAction, this.ClearFilterStringPredicate);

            // These two commands are passed into the detail view models built in
            // OnSelectedItemChanged, so changes made there come back here and reload the list.
            this.refreshEntriesUiCommand = new RelayCommand<SyncIssueItem>(this.RefreshEntriesUiAction);
            this.manageAllIssuesByType = new RelayCommand<KeyValuePair<SyncIssueItem, bool>>(this.ManageAllIssuesTypeAction);

            // Type items get the UI event hub so that toggling one publishes an event, which the
            // subscription made in OnInitialize turns into OnSelectedTypeItemUpdated.
            this.TypeItems.Add(new SyncStatusReasonTypeViewModel(this.uiLocator.UIEvents, SyncStatusItemTypeFilter.Errors, Messages.SyncStatus_TypeFilter_Errors));
            this.TypeItems.Add(new SyncStatusReasonTypeViewModel(this.uiLocator.UIEvents, SyncStatusItemTypeFilter.UserExclusions, Messages.SyncStatus_TypeFilter_UserExclusions));
            this.TypeItems.Add(new SyncStatusReasonTypeViewModel(this.uiLocator.UIEvents, SyncStatusItemTypeFilter.AdminExclusions, Messages.SyncStatus_TypeFilter_AdminExclusions));

            // The order of these adds is the order shown in the operation picker.
            this.OperationItems.Add(NameValueItem.Create(SyncStatusItemOperationFilter.DownloadAndUpload, Messages.SyncStatus_OperationFilter_DownloadAndUpload));
            this.OperationItems.Add(NameValueItem.Create(SyncStatusItemOperationFilter.Download, Messages.SyncStatus_OperationFilter_Download));
            this.OperationItems.Add(NameValueItem.Create(SyncStatusItemOperationFilter.Upload, Messages.SyncStatus_OperationFilter_Upload));

            // LoadOptions runs first because it sets selectedOperationItem, which
            // PopulateErrorTypes reads; ErrorTypeItems is still empty at this point, so its reason
            // loop does nothing here.
            this.LoadOptions();

            // Builds the error type list for the loaded operation; the loop below then restores
            // each reason's saved check state from the options.
            this.PopulateErrorTypes();

            foreach (var item in this.ErrorTypeItems)
            {
                item.IsSelected = this.options.ReasonsSelectionStates[new SyncStatusOptions.ReasonKey(item.Operation, item.Reason)];
            }

            // Both summary texts and tri-state check boxes are computed once here, so the view
            // shows correct headers before any user action.
            this.UpdateErrorTypeFilterState();
            this.UpdateReasonFilterState();
        }

        /// <summary>
        /// Builds the baseline that counts as "no filter applied": the defaults with the download
        /// and upload policy exclusions from the manager laid on top.
        /// </summary>
        private SyncStatusOptions GetDefaultPolicyOptions()
        {
            var result = SyncStatusOptions.GetDefault();
            result.ApplyPolicy(SyncStatusItemOperation.Download, this.syncStatusManager.DownloadSyncIssueTypeExcluded);
            result.ApplyPolicy(SyncStatusItemOperation.Upload, this.syncStatusManager.UploadSyncIssueTypeExcluded);
            return result;
        }

        /// <summary>
        /// Rebuilds ErrorTypeItems in a fresh list from the manager's download and/or upload
        /// reasons, according to the operation filter. With DownloadAndUpload, download reasons
        /// come first and upload reasons follow, so one reason can appear twice with different
        /// operations.
        /// </summary>
        private void PopulateErrorTypes()
        {
            var errorTypeItems = new List<SyncStatusErrorTypeViewModel>();
            
            var uiEvents = this.uiLocator.UIEvents;

            // DownloadAndUpload matches both this check and the upload check below, so both reason
            // sets are added.
            if (this.selectedOperationItem.IsAny(SyncStatusItemOperationFilter.DownloadAndUpload, SyncStatusItemOperationFilter.Download))
            {
                foreach (SyncIssueReason reason in this.syncStatusManager.DownloadSyncIssueReasons)
                {
                    errorTypeItems.Add(new SyncStatusErrorTypeViewModel(uiEvents, reason, SyncStatusItemOperation.Download));
                }
            }
            if (this.selectedOperationItem.IsAny(SyncStatusItemOperationFilter.DownloadAndUpload, SyncStatusItemOperationFilter.Upload))
            {
                foreach (SyncIssueReason reason in this.syncStatusManager.UploadSyncIssueReasons)
                {
                    errorTypeItems.Add(new SyncStatusErrorTypeViewModel(uiEvents, reason, SyncStatusItemOperation.Upload));
                }
            }

            // Items are built in a side list and then swapped in, so the observable collection is
            // only cleared once, right before it is refilled.
            this.ErrorTypeItems.Clear();
            foreach (var item in errorTypeItems)
            {
                this.ErrorTypeItems.Add(item);
            }

            // Writes the backing field and raises the change by hand; going through the
            // SelectedErrorTypeItem setter would run OnSelectedErrorTypeItemUpdated and toggle the
            // first item's check state.
            this.selectedErrorTypeItem = this.ErrorTypeItems.FirstOrDefault();
            this.RaisePropertyChanged(nameof(this.SelectedErrorTypeItem));
        }

        /// <summary>
        /// Copies the stored options into the UI state: type check states, the operation choice and
        /// the check state of each reason currently in ErrorTypeItems.
        /// </summary>
        private void LoadOptions()
        {
            // A null SelectedTypes leaves the type items exactly as they are, so missing saved
            // data does not uncheck everything.
            if (this.options.SelectedTypes != null)
            {
                foreach (var item in this.TypeItems)
                {
                    item.IsSelected = this.options.SelectedTypes.Contains(item.Value);
                }
            }
            
            // Sets the backing field directly so OnSelectedOperationItemUpdated does not fire; the
            // change notification is raised by hand below.
            this.selectedOperationItem = this.options.SelectedOperation;

            // Only reasons already present in ErrorTypeItems are restored, so callers that rebuild
            // the list afterwards have to restore the states again.
            foreach (var item in this.ErrorTypeItems)
            {
                item.IsSelected = this.options.ReasonsSelectionStates[new SyncStatusOptions.ReasonKey(item.Operation, item.Reason)];
            }

            this.RaisePropertyChanged(nameof(this.SelectedOperationItem));
            this.RaisePropertyChanged(nameof(this.IsErrorTypeFilterVisible));
        }
        
        /// <summary>
        /// The reverse of LoadOptions: writes the current type, operation and per-reason check
        /// states back into the shared options object so later loads and IsAnyFilterApplied see
        /// them.
        /// </summary>
        private void SaveOptions()
        {
            // Stored as a fresh array of the checked type values; with nothing checked this is an
            // empty array, not null, so LoadOptions will then uncheck every type.
            this.options.SelectedTypes = this.TypeItems.Where(x => x.IsSelected).Select(x => x.Value).ToArray();
            this.options.SelectedOperation = this.selectedOperationItem;

            foreach (var item in this.ErrorTypeItems)
            {
                this.options.ReasonsSelectionStates[new SyncStatusOptions.ReasonKey(item.Operation, item.Reason)] = item.IsSelected;
            }
        }

        /// <summary>
        /// Returns every filter to its policy-adjusted defaults and reloads the list.
        /// </summary>
        private void ResetOptionsAction(object parameter)
        {
            // Clearing the text goes through the setter, so OnFilterStringUpdated filters the
            // current source once before the reset below reloads it.
            this.FilterString = null;
            
            // After Reset the same two policy applications as in GetDefaultPolicyOptions are made,
            // so the options are rebuilt the same way as the baseline.
            this.options.Reset();
            this.options.ApplyPolicy(SyncStatusItemOperation.Download, this.syncStatusManager.DownloadSyncIssueTypeExcluded);
            this.options.ApplyPolicy(SyncStatusItemOperation.Upload, this.syncStatusManager.UploadSyncIssueTypeExcluded);

            // The same order as in the constructor: load options, rebuild error types for the
            // restored operation, then reapply each reason's saved state.
            this.LoadOptions();

            this.PopulateErrorTypes();

            foreach (var item in this.ErrorTypeItems)
            {
                item.IsSelected = this.options.ReasonsSelectionStates[new SyncStatusOptions.ReasonKey(item.Operation, item.Reason)];
            }

            // Reloads from the manager, since the reset can change which reasons and operations
            // are requested.
            this.PopulateItems();

            this.RaisePropertyChanged(nameof(this.IsAnyFilterApplied));
            return;
        }

        /// <summary>
        /// Reset is offered only when the options differ from the policy baseline or filter text is
        /// present, and never while a load or filter is running.
        /// </summary>
        private bool ResetOptionsPredicate(object parameter) => !this.processing && this.IsAnyFilterApplied;
        
        /// <summary>
        /// Subscriptions are created here rather than in the constructor, so events only reach this
        /// instance between initialize and uninitialize.
        /// </summary>
        protected override void OnInitialize()
        {
            // Retlang's SubscribeToLast on uiLocator.Fiber delivers only the latest event in each
            // interval, so a burst of check box toggles causes one save and reload instead of one
            // for each toggle.
            this.errorTypeFilterUpdatedSubscription = this.uiLocator.UIEvents.ErrorTypeFilterUpdated.SubscribeToLast(this.uiLocator.Fiber, _ => this.OnErrorTypeFilterUpdated(), UIConstants.SAFE_UI_REFRESH_INTERVAL);
            this.typeFilterUpdatedSubscription = this.uiLocator.UIEvents.SyncStatusSelectionTypeUpdated.SubscribeToLast(this.uiLocator.Fiber, _ => this.OnSelectedTypeItemUpdated(), UIConstants.SAFE_UI_REFRESH_INTERVAL);

            // Shows a zero count straight away; PopulateItems then overwrites it with the real
            // numbers.
            this.UpdateStatusText(0, 0);
            this.PopulateItems();
        }

        /// <summary>
        /// Runs after an error type check box change: it saves, reloads with the new reason set,
        /// refreshes the error type header, and re-evaluates Reset.
        /// </summary>
        private void OnErrorTypeFilterUpdated()
        {
            this.SaveOptions();
            this.PopulateItems();
            this.UpdateErrorTypeFilterState();
            this.RaisePropertyChanged(nameof(this.IsAnyFilterApplied));
            this.resetOptionsCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Sets the type filter header and tri-state. With the three type items: none checked gives
        /// None and false; one checked gives its name and null; all three give AllTypes and true;
        /// two including Errors give Custom; two without Errors (both exclusion kinds) give
        /// Exclusions.
        /// </summary>
        private void UpdateReasonFilterState()
        {
            var selectedTypeItems = this.TypeItems.Where(x => x.IsSelected).ToArray();

            // Assigning false or true to AllReasonsAreSelected runs
            // OnAllReasonsAreSelectedUpdated, but here it only re-applies the state the items
            // already have.
            if (!selectedTypeItems.Any())
            {
                this.SelectedTypeFilterText = Dordalor.Client.Resources.Messages.SyncStatus_Type_None;
                this.AllReasonsAreSelected = false;
            }
            else if (selectedTypeItems.Length == 1)
            {
                this.SelectedTypeFilterText = selectedTypeItems.First(x => x.IsSelected).VisibleName;
                this.AllReasonsAreSelected = null;
            }
            else if (this.TypeItems.All(x => x.IsSelected))
            {
                this.SelectedTypeFilterText = Messages.SyncStatus_Type_AllTypes;
                this.AllReasonsAreSelected = true;
            }
            else
            {
                // This branch is reached only when at least two but not all types are checked.
                if (selectedTypeItems.Any(x => x.Value == SyncStatusItemTypeFilter.Errors))
                {
                    this.SelectedTypeFilterText = Messages.SyncStatus_Type_Custom;
                    this.AllReasonsAreSelected = null;
                }
                else
                {
                    this.SelectedTypeFilterText = Messages.SyncStatus_Type_Exclusions;
                    this.AllReasonsAreSelected = null;
                }
            }

            this.RaisePropertyChanged(nameof(this.SelectedTypeFilterText));
        }

        /// <summary>
        /// Sets the error type tri-state and status text from how many reasons are checked.
        /// </summary>
        private void UpdateErrorTypeFilterState()
        {
            var allErrorTypes = this.ErrorTypeItems.ToArray();

            var errorTypesCount = allErrorTypes.Count(item => item.IsSelected);

            // True when every reason is checked, false when none are, null when mixed; with an
            // empty list, 0 equals 0 and the result is true. Null leaves the items alone in
            // OnAllErrorTypesAreSelectedUpdated.
            this.AllErrorTypesAreSelected =
                errorTypesCount == allErrorTypes.Length
                 ? true
                 : errorTypesCount == 0
                 ? (bool?)false
                 : null;

            // The zero test comes before the all test, so an empty list reads NoTypes, and one
            // reason out of one reads AllTypes, not OneTypes. For example, 2 of 5 checked gives
            // the SeveralTypes text formatted with 2.
            if (errorTypesCount == 0)
            {
                this.ErrorTypesStatusText = Messages.SyncStatus_ErrorTypeFilter_NoTypes;
            }
            else if (errorTypesCount == allErrorTypes.Length)
            {
                this.ErrorTypesStatusText = Messages.SyncStatus_ErrorTypeFilter_AllTypes;
            }
            else if (errorTypesCount == 1)
            {
                this.ErrorTypesStatusText = Messages.SyncStatus_ErrorTypeFilter_OneTypes;
            }
            else
            {
                this.ErrorTypesStatusText = string.Format(CultureInfo.CurrentCulture, Messages.SyncStatus_ErrorTypeFilter_SeveralTypes, errorTypesCount);
            }

            this.RaisePropertyChanged(nameof(this.ErrorTypesStatusText));
        }

        /// <summary>
        /// Saves before clearing, so the last filter choices survive to the next initialize, then
        /// stops event handling and empties the visible list.
        /// </summary>
        protected override void OnUninitialize()
        {
            // SaveOptions has to run while ErrorTypeItems and TypeItems still hold the user's
            // state.
            this.SaveOptions();

            // These fields are only set in OnInitialize, so uninitialize is expected to follow a
            // matching initialize.
            this.errorTypeFilterUpdatedSubscription.Dispose();
            this.typeFilterUpdatedSubscription.Dispose();
            
            this.Items.Clear();

            this.UpdateStatusText(0, 0);
        }

        /// <summary>
        /// Asks for a target file in a Windows Forms save dialog and writes the visible Items to
        /// CSV; rows hidden by the filters are not exported.
        /// </summary>
        private void ExportDataAction(object parameter)
        {
            using (SaveFileDialog saveFileDialog = new SaveFileDialog())
            {
                saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                saveFileDialog.RestoreDirectory = true;
                // The suggested name carries a local-time stamp down to the second, for example
                // sync_status_20240131235959, so repeated exports do not collide by default.
                saveFileDialog.FileName = string.Format(CultureInfo.InvariantCulture, "sync_status_{0}", DateTime.Now.ToString("yyyyMMddHHmmss"));
                saveFileDialog.Filter = string.Format(CultureInfo.InvariantCulture, "{0}|*.csv", Messages.SyncStatus_Export_FilterName);

                // Cancelling the dialog writes nothing.
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    //Export Data
                    SyncStatusExporter.ExportDataToCsv(this.settings, this.uiLocator.UIApplication.Version, saveFileDialog.FileName, this.Items.Select(i => i.ToExportedData()));                
                }
            }
        }

        /// <summary>
        /// Export needs at least one visible row and no running load or filter.
        /// </summary>
        private bool ExportDataPredicate(object parameter) => !this.processing && this.Items.Count > 0;

        /// <summary>
        /// The order matters: LoadItems replaces the source list and FilterItems then derives Items
        /// from it.
        /// </summary>
        private void PopulateItems()
        {
            this.LoadItems();
            this.FilterItems();
        }


        /// <summary>
        /// Rebuilds the source list from the manager. It turns the checked types and reasons into
        /// download and upload reason lists, asks the manager for items with those reasons, keeps
        /// exclusion items only when their policy type matches a checked exclusion filter, and
        /// wraps each kept item in a view model.
        /// </summary>
        private void LoadItems()
        {
            try
            {
                // Raising processing and refreshing the commands disables refresh, reset and
                // export while the list is being rebuilt.
                this.processing = true;
                this.UpdateInputState();

                var downloadSyncIssueReasons = new List<SyncIssueReason>();
                var uploadSyncIssueReasons = new List<SyncIssueReason>();

                // Error reasons are only requested when the Errors type is checked; otherwise both
                // lists start empty here.
                if (this.SelectedTypeFilters.Contains(SyncStatusItemTypeFilter.Errors))
                {
                    var selectedReasons = this.ErrorTypeItems.Where(x => x.IsSelected).Select(k => new { k.Reason, k.Operation }).ToArray();

                    downloadSyncIssueReasons.AddRange(selectedReasons.Where(x => x.Operation == SyncStatusItemOperation.Download).Select(x => x.Reason));
                    uploadSyncIssueReasons.AddRange(selectedReasons.Where(x => x.Operation == SyncStatusItemOperation.Upload).Select(x => x.Reason));

                    // Unanticipated expands into the manager's further unanticipated reasons, so
                    // checking that one entry fetches all of them.
                    if (downloadSyncIssueReasons.Contains(SyncIssueReason.Unanticipated))
                    {
                        downloadSyncIssueReasons.AddRange(this.syncStatusManager.DownloadUnanticipatedSyncIssueReasons);
                    }
                    if (uploadSyncIssueReasons.Contains(SyncIssueReason.Unanticipated))
                    {
                        uploadSyncIssueReasons.AddRange(this.syncStatusManager.UploadUnanticipatedSyncIssueReasons);
                    }
                }

                // With both lists empty, the manager is still called with empty reason lists
                // below; what it returns for them is up to the manager.
                if (this.SelectedTypeFilters.Any(x => x.IsAny(SyncStatusItemTypeFilter.AdminExclusions, SyncStatusItemTypeFilter.UserExclusions)))
                {
                    // add this now as it's not part of the selection
                    downloadSyncIssueReasons.Add(SyncIssueReason.Excluded);
                    uploadSyncIssueReasons.Add(SyncIssueReason.Excluded);
                }

                // Old view models are uninitialized before the list is cleared, pairing each
                // Initialize made in AddItemToSource with one Uninitialize; ToArray iterates over
                // a copy of the list.
                foreach (var item in this.source.ToArray())
                {
                    item.Uninitialize();
                }
                this.source.Clear();

                // This block and the upload block below both run for DownloadAndUpload, so one
                // path can appear once per operation.
                if (this.selectedOperationItem.IsAny(SyncStatusItemOperationFilter.DownloadAndUpload, SyncStatusItemOperationFilter.Download))
                {
                    foreach (SyncIssueItem item in this.syncStatusManager.GetDownloadSyncIssueItems(downloadSyncIssueReasons))
                    {
                        // An exclusion item whose policy type matches no checked exclusion filter
                        // is dropped; an item that is not an exclusion is always kept.
                        if (item is IExclusionSyncIssueItem exclusionSyncIssueItem)
                        {
                            if (this.SelectedTypeFilters.Contains(SyncStatusItemTypeFilter.AdminExclusions)
                                && exclusionSyncIssueItem.ExclusionPolicyType == SyncStatusExclusionPolicyType.Administrator)
                            {
                                this.AddItemToSource(item, SyncStatusItemOperation.Download);
                            }
                            else if (this.SelectedTypeFilters.Contains(SyncStatusItemTypeFilter.UserExclusions)
                                && exclusionSyncIssueItem.ExclusionPolicyType == SyncStatusExclusionPolicyType.User)
                            {
                                this.AddItemToSource(item, SyncStatusItemOperation.Download);
                            }
                        }
                        else
                        {
                            this.AddItemToSource(item, SyncStatusItemOperation.Download);
                        }
                    }
                }

                if (this.selectedOperationItem.IsAny(SyncStatusItemOperationFilter.DownloadAndUpload, SyncStatusItemOperationFilter.Upload))
                {
                    foreach (SyncIssueItem item in this.syncStatusManager.GetUploadSyncIssueItems(uploadSyncIssueReasons))
                    {
                        if (item is IExclusionSyncIssueItem exclusionSyncIssueItem)
                        {
                            if (this.SelectedTypeFilters.Contains(SyncStatusItemTypeFilter.AdminExclusions)
                                && exclusionSyncIssueItem.ExclusionPolicyType == SyncStatusExclusionPolicyType.Administrator)
                            {
                                this.AddItemToSource(item, SyncStatusItemOperation.Upload);
                            }
                            else if (this.SelectedTypeFilters.Contains(SyncStatusItemTypeFilter.UserExclusions)
                                && exclusionSyncIssueItem.ExclusionPolicyType == SyncStatusExclusionPolicyType.User)
                            {
                                this.AddItemToSource(item, SyncStatusItemOperation.Upload);
                            }
                        }
                        else
                        {
                            this.AddItemToSource(item, SyncStatusItemOperation.Upload);
                        }
                    }
                }
            }
            finally
            {
                this.processing = false;
                // Runs even when loading throws, and passes the tracked item ids of whatever is in
                // the source list at that point to the manager.
                this.syncStatusManager.SanitizeUserConfigForResolvedIssues(this.source.Select(x => x.Model.TrackedItemId));
                this.UpdateInputState();
            }
        }

        /// <summary>
        /// Chooses the view model class by reason and the target type by whether the item is a
        /// folder, then initializes the model and appends it to the source list.
        /// </summary>
        private void AddItemToSource(SyncIssueItem syncIssueItem, SyncStatusItemOperation operation)
        {
            var targetType = syncIssueItem.IsFolder() ? SyncStatusItemTargetType.Folder : SyncStatusItemTargetType.File;
            SyncStatusItemViewModel model = null;
            // Only items with the Excluded reason become exclusion view models, which also get the
            // manager.
            if (!EXCLUDED_REASONS.Contains(syncIssueItem.SyncIssueReason))
            {
                model = new SyncStatusErrorItemViewModel(syncIssueItem, operation, targetType);
            }
            else
            {
                model = new SyncStatusExclusionItemViewModel(syncIssueItem, operation, targetType, this.syncStatusManager);
            }

            // Initialized before being added; LoadItems uninitializes it on the next reload.
            model.Initialize();
            this.source.Add(model);
        }

        /// <summary>
        /// Copies source items, newest first, into Items, keeping only those whose path or issue
        /// text contains the filter string, ignoring case. It then restores the selection and
        /// updates the status count.
        /// </summary>
        private void FilterItems()
        {
            try
            {
                this.processing = true;
                this.UpdateInputState();

                var filtered = new List<SyncStatusItemViewModel>();

                // Evaluated once for the whole loop; an empty or null filter string keeps every
                // source item.
                var excludeReasonString = this.IsFilterStringAvailable;
                var excludedReasonString = excludeReasonString ? this.filterString.ToUpperInvariant() : null;

                // OrderByDescending is a stable sort, so items with equal TimeUtc keep their
                // source order.
                foreach (var item in this.source.OrderByDescending(i => i.TimeUtc))
                {
                    if (excludeReasonString)
                    {
                        // Both sides are upper-cased with the invariant culture, so filter "tmp"
                        // matches path "C:\Data\TMP\a.txt". Items with no issue text match on the
                        // path only.
                        bool matchesFilter = (item.Issue == null && item.OriginalPath.ToUpperInvariant().Contains(excludedReasonString))
                            || (item.Issue != null && (item.OriginalPath.ToUpperInvariant().Contains(excludedReasonString)
                                || item.Issue.ToUpperInvariant().Contains(excludedReasonString)));
                        if (!matchesFilter)
                            continue;
                    }

                    filtered.Add(item);
                }

                // The old selection is kept by OriginalPath and not by reference, because
                // LoadItems creates new view model instances on every reload.
                string selectedOriginalPath = null;
                if (this.selectedItem != null)
                {
                    selectedOriginalPath = this.selectedItem.OriginalPath;
                }

                // Clearing Items does not touch selectedItem; the assignment below replaces it.
                this.Items.Clear();
                foreach (var item in filtered)
                {
                    this.Items.Add(item);
                }

                // re-select selected item if we can
                if (this.Items.Count > 0)
                {
                    // Falls back to the first row, so a non-empty list always has a selection and
                    // the detail panel is filled.
                    this.SelectedItem = this.Items.FirstOrDefault(item => item.OriginalPath == selectedOriginalPath)
                        ?? this.Items.First();
                }
                else
                {
                    this.SelectedItem = null;
                }

                // we show the number of items that was filtered vs the items that were returned by the sync engine
                this.UpdateStatusText(filtered.Count, this.syncStatusManager.SyncIssuesCount);
            }
            finally
            {
                this.processing = false;
                this.UpdateInputState();
            }
        }

        private void UpdateInputState()
        {
            this.refreshEntriesCommand.RaiseCanExecuteChanged();
            this.resetOptionsCommand.RaiseCanExecuteChanged();
            this.exportDataCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// The singular or plural format depends only on the available count; for example (0, 1)
        /// uses the singular format and (1, 3) the plural one.
        /// </summary>
        private void UpdateStatusText(int displayed, int available)
        {
            // Writes the backing field and raises the change by hand, because StatusText has no
            // setter.
            this.statusText = available == 1
                ? string.Format(CultureInfo.CurrentCulture, Messages.SyncStatus_Status_Single, displayed, available)
                : string.Format(CultureInfo.CurrentCulture, Messages.SyncStatus_Status_Plural, displayed, available);
            this.RaisePropertyChanged(nameof(this.StatusText));
        }

        /// <summary>
        /// Saves first so the reload uses the latest check states, even if an event-driven save has
        /// not run yet.
        /// </summary>
        private void RefreshEntriesAction(object parameter)
        {
            this.SaveOptions();
            this.PopulateItems();
            return;
        }

        private bool RefreshEntriesPredicate(object parameter) => !this.processing;

        /// <summary>
        /// Opens the folder that holds a selected file, or the selected folder itself; with no
        /// selection it does nothing.
        /// </summary>
        private void OpenFolderAction(object parameter)
        {
            var selectedItemViewModel = this.selectedItem;
            if (selectedItemViewModel != null)
            {
                SyncPath syncPath = null;
                // Anything not marked as a file is treated as a folder and opened directly.
                if (selectedItemViewModel.TargetType == SyncStatusItemTargetType.File)
                {
                    syncPath = selectedItemViewModel.Model.SyncPath.ParentSyncPath;
                }
                else
                {
                    syncPath = selectedItemViewModel.Model.SyncPath;
                }

                this.uiLocator.OpenDirectory(syncPath.GetMaxAllowedOriginalPath());
            }
        }

        private void ClearFilterStringAction(object parameter)
        {
            this.FilterString = null;
        }

        private bool ClearFilterStringPredicate(object parameter) => this.IsFilterStringAvailable;

        private bool OpenFolderPredicate(object parameter)
        {
            return !this.processing && this.selectedItem != null;
        }

        /// <summary>
        /// Choosing an entry in the error type list flips its check state instead of only selecting
        /// it; the IsSelected change then comes back as a filter update event.
        /// </summary>
        private void OnSelectedErrorTypeItemUpdated()
        {
            var selectedErrorTypeItem = this.selectedErrorTypeItem;
            if (selectedErrorTypeItem != null)
            {
                // Selecting the same item again does not toggle it if SetValue skips unchanged
                // values, since this handler then never runs.
                selectedErrorTypeItem.IsSelected = !selectedErrorTypeItem.IsSelected;
            }
        }

        /// <summary>
        /// The header check box sets every reason to its value; null is the mixed state that
        /// UpdateErrorTypeFilterState produces and is ignored here.
        /// </summary>
        private void OnAllErrorTypesAreSelectedUpdated()
        {
            if (!this.allErrorTypesAreSelected.HasValue)
                return;

            foreach (var item in this.ErrorTypeItems.ToArray())
            {
                item.IsSelected = this.allErrorTypesAreSelected.Value;
            }
        }

        /// <summary>
        /// Same pattern as the error type header, applied to the three type items.
        /// </summary>
        private void OnAllReasonsAreSelectedUpdated()
        {
            if (!this.allReasonsAreSelected.HasValue)
                return;

            foreach (var item in this.TypeItems.ToArray())
            {
                item.IsSelected = this.allReasonsAreSelected.Value;
            }
        }

        /// <summary>
        /// Rebuilds the detail panel for the new selection; a null selection leaves it empty.
        /// </summary>
        private void OnSelectedItemChanged()
        {
            this.SelectedItemInfo = null;
            var selectedItemViewModel = this.selectedItem;

            if (selectedItemViewModel != null)
            {
                // The sync point is looked up from the item's original path and given to the
                // detail view model.
                SyncPoint syncPoint = uiLocator.SyncService.GetSyncPointForPath(selectedItemViewModel.Model.SyncPath.CalculateOriginalPath());
                switch (this.selectedItem.Type)
                {
                    case SyncStatusItemType.Error:
                        this.SelectedItemInfo = new SyncStatusErrorInfoViewModel(
                            selectedItemViewModel.Model,
                            selectedItemViewModel.TargetType,
                            selectedItemViewModel.Operation,
                            syncPoint,
                            this.uiLocator,
                            this.settings,
                            refreshEntriesUiCommand, manageAllIssuesByType);
                        break;
                    case SyncStatusItemType.Exclusion:
                        // This cast relies on AddItemToSource having built an exclusion view model
                        // for every item whose Type is Exclusion.
                        var exclusionSyncStatusItemViewModel = (SyncStatusExclusionItemViewModel)selectedItemViewModel;
                        this.SelectedItemInfo = new SyncStatusExclusionInfoViewModel(
                            selectedItemViewModel.Model,
                            selectedItemViewModel.TargetType,
                            selectedItemViewModel.Operation,
                            syncPoint,
                            this.uiLocator,
                            exclusionSyncStatusItemViewModel.ExclusionType,
                            exclusionSyncStatusItemViewModel.ExclusionPolicyType,
                            this.settings,
                            refreshEntriesUiCommand, manageAllIssuesByType);
                        break;
                }

            }
        }

        /// <summary>
        /// Runs after a type check box change: it saves, reloads, then updates the visibility of
        /// the error type filter and the type header.
        /// </summary>
        private void OnSelectedTypeItemUpdated()
        {
            this.SaveOptions();
            this.PopulateItems();
            this.RaisePropertyChanged(nameof(this.IsErrorTypeFilterVisible));
            this.RaisePropertyChanged(nameof(this.IsAnyFilterApplied));
            this.UpdateReasonFilterState();
        }

        /// <summary>
        /// The setter has already stored the new operation, so SaveOptions records it together with
        /// the check states of the error types that are being replaced.
        /// </summary>
        private void OnSelectedOperationItemUpdated()
        {
            // Saving before the rebuild keeps the old reasons' check states under their operation
            // and reason key, so they come back if that operation is chosen again.
            this.SaveOptions();
            this.PopulateErrorTypes();

            // Restores the saved check state of each reason in the new list, as the constructor
            // does.
            foreach (var item in this.ErrorTypeItems)
            {
                item.IsSelected = this.options.ReasonsSelectionStates[new SyncStatusOptions.ReasonKey(item.Operation, item.Reason)];
            }

            this.PopulateItems();
            this.RaisePropertyChanged(nameof(this.IsAnyFilterApplied));
        }

        /// <summary>
        /// Text changes only refilter the existing source list; the manager is not asked again.
        /// </summary>
        private void OnFilterStringUpdated()
        {
            this.FilterItems();
            this.RaisePropertyChanged(nameof(this.IsFilterStringAvailable));
            this.RaisePropertyChanged(nameof(this.IsAnyFilterApplied));
            this.clearFilterStringCommand.RaiseCanExecuteChanged();
        }

        public ICommand RefreshEntriesCommand => this.refreshEntriesCommand;

        public ICommand RefreshEntriesUiCommand => this.refreshEntriesUiCommand;

        public ICommand ManageAllIssuesByType => this.manageAllIssuesByType;

        public string FilterString
        {
            get => this.GetValue(ref this.filterString);
            set => this.SetValue(ref this.filterString, value, this.OnFilterStringUpdated);
        }

        public string StatusText => this.GetValue(ref this.statusText);

        /// <summary>
        /// Equality is whatever SyncStatusOptions.Equals defines; any non-empty filter text counts
        /// as a filter on its own.
        /// </summary>
        public bool IsAnyFilterApplied => !this.optionsByPolicy.Equals(this.options) || this.IsFilterStringAvailable;

        /// <summary>
        /// The error type filter is shown only while the Errors type is checked, matching when
        /// LoadItems uses the error reasons.
        /// </summary>
        public bool IsErrorTypeFilterVisible => this.SelectedTypeFilters.Contains(SyncStatusItemTypeFilter.Errors);

        public bool IsFilterStringAvailable => !string.IsNullOrEmpty(this.filterString);

        public SyncStatusItemInfoViewModel SelectedItemInfo
        {
            get => this.GetValue(ref this.selectedItemInfo);
            set => this.SetValue(ref this.selectedItemInfo, value);
        }

        public SyncStatusItemViewModel SelectedItem
        {
            get => this.GetValue(ref this.selectedItem);
            set => this.SetValue(ref this.selectedItem, value, this.OnSelectedItemChanged);
        }

        /// <summary>
        /// Evaluated lazily on each enumeration, so every use reads the current check states.
        /// </summary>
        private IEnumerable<SyncStatusItemTypeFilter> SelectedTypeFilters => this.TypeItems.Where(x => x.IsSelected).Select(x => x.Value);

        public SyncStatusItemOperationFilter SelectedOperationItem
        {
            get => this.GetValue(ref this.selectedOperationItem);
            set => this.SetValue(ref this.selectedOperationItem, value, this.OnSelectedOperationItemUpdated);
        }

        public SyncStatusErrorTypeViewModel SelectedErrorTypeItem
        {
            get => this.GetValue(ref this.selectedErrorTypeItem);
            set => this.SetValue(ref this.selectedErrorTypeItem, value, this.OnSelectedErrorTypeItemUpdated);
        }

        public bool? AllErrorTypesAreSelected
        {
            get => this.GetValue(ref this.allErrorTypesAreSelected);
            set => this.SetValue(ref this.allErrorTypesAreSelected, value, this.OnAllErrorTypesAreSelectedUpdated);
        }


        public bool? AllReasonsAreSelected
        {
            get => this.GetValue(ref this.allReasonsAreSelected);
            set => this.SetValue(ref this.allReasonsAreSelected, value, this.OnAllReasonsAreSelectedUpdated);
        }

        public string ErrorTypesStatusText { get; private set; }

        public string SelectedTypeFilterText { get; private set; }

        public ICommand OpenFolderCommand => this.openFolderCommand;

        public ICommand ResetOptionsCommand => this.resetOptionsCommand;

        public ICommand ExportDataCommand => this.exportDataCommand;

        public ICommand ClearFilterStringCommand => this.clearFilterStringCommand;

        /// <summary>
        /// True when the manager reports policy exclusions for either operation.
        /// </summary>
        public bool HasFiltersByPolicy => this.syncStatusManager.DownloadSyncIssueTypeExcluded.Any() || this.syncStatusManager.UploadSyncIssueTypeExcluded.Any();


        private readonly UILocator uiLocator;

        private readonly ISyncStatusManager syncStatusManager;

        private readonly ISettings settings;

        private readonly SyncStatusOptions options;

        /// <summary>
        /// Built once in the constructor and never changed; Reset and IsAnyFilterApplied compare
        /// against this baseline.
        /// </summary>
        private readonly SyncStatusOptions optionsByPolicy;

        /// <summary>
        /// The unfiltered result of the last LoadItems; it owns the initialized item view models,
        /// and Items only shows a subset of them.
        /// </summary>
        private readonly List<SyncStatusItemViewModel> source = new List<SyncStatusItemViewModel>();

        private Retlang.Core.IUnsubscriber errorTypeFilterUpdatedSubscription;

        private Retlang.Core.IUnsubscriber typeFilterUpdatedSubscription;

        /// <summary>
        /// Set while LoadItems or FilterItems runs; the command predicates read it to block actions
        /// in the meantime.
        /// </summary>
        private bool processing;

        private readonly RelayCommand refreshEntriesCommand;

        private readonly RelayCommand<SyncIssueItem> refreshEntriesUiCommand;

        private readonly RelayCommand<KeyValuePair<SyncIssueItem, bool>> manageAllIssuesByType;

        private string filterString;

        private string statusText;

        private SyncStatusItemInfoViewModel selectedItemInfo;

        private SyncStatusItemViewModel selectedItem;

        private SyncStatusItemOperationFilter selectedOperationItem;

        private SyncStatusErrorTypeViewModel selectedErrorTypeItem;

        private bool? allErrorTypesAreSelected;

        private bool? allReasonsAreSelected;

        private readonly RelayCommand openFolderCommand;

        private readonly RelayCommand resetOptionsCommand;

        private readonly RelayCommand exportDataCommand;

        private readonly RelayCommand clearFilterStringCommand;

        /// <summary>
        /// Called from the detail panel after an item's ignore flag changes. It copies that flag to
        /// every visible item with the same reason and sync state, refreshes every visible item,
        /// and then reloads from the manager.
        /// </summary>
        private void RefreshEntriesUiAction(SyncIssueItem syncIssueItem)
        {
          
            foreach (var item in this.Items)
            {
                // Only items whose flag differs are changed; Refresh below still runs for every
                // item.
                if (item.Model.SyncIssueReason == syncIssueItem.SyncIssueReason
                    && item.Model.SyncState == syncIssueItem.SyncState
                    && item.Model.IsReasonIgnored != syncIssueItem.IsReasonIgnored)
                {
                    item.Model.IsReasonIgnored = syncIssueItem.IsReasonIgnored;
                }

                // Refresh runs on each visible item before PopulateItems, which then uninitializes
                // and replaces all of them.
                item.Refresh();
            }
         
            this.PopulateItems();
        }

        /// <summary>
        /// Sets both ignore flags on every visible item whose reason and sync state match the given
        /// item to the given value, removes each such item from user settings, and reloads.
        /// </summary>
        private void ManageAllIssuesTypeAction(KeyValuePair<SyncIssueItem, bool> issueItem)
        {
            foreach (var item in this.Items)
            {
                if (item.Model.SyncIssueReason == issueItem.Key.SyncIssueReason
                    && item.Model.SyncState == issueItem.Key.SyncState)
                {
                    item.Model.IsReasonIgnored = issueItem.Value;
                    item.Model.IsInstanceIgnored = issueItem.Value;

                    // Only items in the visible, filtered list are changed; matching items hidden
                    // by filters are left as they are.
                    this.syncStatusManager.RemoveSyncIssueFromUserSettings(item.Model);
                }
            }

            this.PopulateItems();
        }
    }
}
