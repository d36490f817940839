/*
 * Backs a sync status view that lists sync issues (errors and exclusions) from ISyncStatusManager.
 * The user can narrow them by issue type, by download or upload, by single error reason, by a text
 * filter and by a row limit. Filter choices live in the shared SyncStatusOptions object:
 * LoadOptions copies them into the checkbox view models, SaveOptions writes them back, and
 * IsAnyFilterApplied compares them with a policy-based baseline built once in the constructor. A
 * filter change usually runs SaveOptions and then PopulateItems, which reloads candidates into
 * source through the manager (LoadItems) and then sorts, text-filters and truncates them into the
 * bound Items (FilterItems); text changes run only FilterItems. OnInitialize subscribes to the
 * checkbox events and does the first load, and the processing flag disables commands while lists
 * are rebuilt.
 */
namespace Dordalor.Client.UI.ViewModel {
    using Framework;
    using Data;
    using Retlang.Core;
    using Dordalor.Client.Cache;
    using Dordalor.Client.Sync;
    using Dordalor.Client.UI.WPF;
using Dordalor.Client.UI.WPF.Data;
using Dordalor.Client.UI.WPF.Framework;
    using Dordalor.Client.SyncStatus;
    using Dordalor.Client.UI.WPF.Threading;
    using Dordalor.Client.Windows.Extensions;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Immutable;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Windows.Input;
    using System.Windows.Forms;
    using Messages = Dordalor.Client.Resources.Messages;

    /// <summary>
    /// OnInitialize and OnUninitialize override ActiveBindableObject hooks; the two event
    /// subscriptions exist only between them.
    /// </summary>
    internal sealed class SyncStatusViewModel : ActiveBindableObject
    {
        private readonly UILocator uiLocator;
        private readonly ISyncStatusManager syncStatusManager;
        private readonly ISettings settings;
        /// <summary>
        /// Live filter state supplied by the caller and edited in place by SaveOptions, Reset and
        /// ApplyPolicy, so any other holder of the same instance sees these edits.
        /// </summary>
        private readonly WPF.Data.SyncStatusOptions options;
        /// <summary>
        /// Baseline computed once in the constructor: default options plus the manager's
        /// per-operation policy exclusions. IsAnyFilterApplied compares options against it, so
        /// policy changes after construction are not reflected.
        /// </summary>
        private readonly WPF.Data.SyncStatusOptions optionsByPolicy;
        /// <summary>
        /// Created in OnInitialize and disposed in OnUninitialize; both are null before
        /// OnInitialize runs.
        /// </summary>
        private IUnsubscriber errorTypeFilterUpdatedSubscription;
        private IUnsubscriber typeFilterUpdatedSubscription;
        /// <summary>
        /// True while LoadItems or FilterItems rebuilds lists; the refresh, reset, export and
        /// open-folder predicates read it to disable their commands.
        /// </summary>
        private bool processing;
        /// <summary>
        /// Reasons whose items become SyncStatusExclusionItemViewModel in AddItemToSource; every
        /// other reason gets an error item view model.
        /// </summary>
        private static readonly IImmutableSet<SyncIssueReason> EXCLUDED_REASONS = ImmutableHashSet.Create<SyncIssueReason>(
            SyncIssueReason.Exclusion);

        #region Toolbar properties
        private readonly RelayCommand refreshEntriesCommand;
        private string filterString;
        #endregion
        #region Status Bar properties
        private string statusText;
        #endregion
        #region SideBar Info Panel properties
        private SyncStatusItemInfoViewModel selectedItemInfo;
        #endregion
        #region Entries list properties
        private SyncStatusItemViewModel selectedItem;
        #endregion
        #region Parameters Panel properties
        private SyncStatusItemOperationFilter selectedOperationItem;
        private SyncStatusItemsLimit selectedLimitItem;
        private SyncStatusErrorTypeViewModel selectedErrorTypeItem;
        /// <summary>
        /// Tri-state master checkboxes: true means all checked, false none, null mixed; the setter
        /// callbacks ignore null.
        /// </summary>
        private bool? allErrorTypesAreSelected;
        private bool? allReasonsAreSelected;
        #endregion
        #region Context menu properties
        private readonly RelayCommand openFolderCommand;
        #endregion

        #region Bottom toolbar properties
        private readonly RelayCommand resetOptionsCommand;
        private readonly RelayCommand exportDataCommand;
        private readonly RelayCommand clearFilterStringCommand;
        #endregion
        /// <summary>
        /// Every item from the last LoadItems, unsorted and unfiltered; Items is the sorted,
        /// text-filtered, limited view of it. Entries are initialized when added and uninitialized
        /// before the next reload.
        /// </summary>
        private readonly List<SyncStatusItemViewModel> source = new List<SyncStatusItemViewModel>();

        public ObservableCollection<SyncStatusItemViewModel> Items { get; } = new ObservableCollection<SyncStatusItemViewModel>();
        public ObservableCollection<SyncStatusReasonTypeViewModel> TypeItems { get; } = new ObservableCollection<SyncStatusReasonTypeViewModel>();
        public ObservableCollection<NameValueItem<SyncStatusItemsLimit>> LimitItems { get; } = new ObservableCollection<NameValueItem<SyncStatusItemsLimit>>();
        public ObservableCollection<NameValueItem<SyncStatusItemOperationFilter>> OperationItems { get; } = new ObservableCollection<NameValueItem<SyncStatusItemOperationFilter>>();
        /// <summary>
        /// Rebuilt by PopulateErrorTypes whenever the operation changes, so these instances are
        /// replaced and their IsSelected state has to be reapplied from options each time.
        /// </summary>
        public ObservableCollection<SyncStatusErrorTypeViewModel> ErrorTypeItems { get; } = new ObservableCollection<SyncStatusErrorTypeViewModel>();

        public SyncStatusViewModel(UILocator uiLocator, ISyncStatusManager syncStatusManager, ISettings settings, WPF.Data.SyncStatusOptions options)
        {
            this.uiLocator = uiLocator ?? throw new ArgumentNullException(nameof(uiLocator));
            this.syncStatusManager = syncStatusManager ?? throw new ArgumentNullException(nameof(syncStatusManager));
            this.settings = settings ?? throw new ArgumentNullException(nameof(settings));
            this.options = options ?? throw new ArgumentNullException(nameof(options));

            // Reads syncStatusManager, so it has to come after the null checks above.
            optionsByPolicy = GetDefaultPolicyOptions();

            refreshEntriesCommand = new RelayCommand(RefreshEntriesAction, RefreshEntriesPredicate);
            openFolderCommand = new RelayCommand(OpenFolderAction, OpenFolderPredicate);
            resetOptionsCommand = new RelayCommand(ResetOptionsAction, ResetOptionsPredicate);
            exportDataCommand = new RelayCommand(ExportDataAction, ExportDataPredicate);
            clearFilterStringCommand = new RelayCommand(ClearFilterStringAction, ClearFilterStringPredicate);

            // The three issue type checkboxes; LoadOptions overrides their initial IsSelected only
            // when options.SelectedTypes is not null.
            TypeItems.Add(new SyncStatusReasonTypeViewModel(this.uiLocator.UIEvents, SyncStatusItemTypeFilter.Errors, Messages.SyncStatus_TypeFilter_Errors));
            TypeItems.Add(new SyncStatusReasonTypeViewModel(this.uiLocator.UIEvents, SyncStatusItemTypeFilter.UserExclusions, Messages.SyncStatus_TypeFilter_UserExclusions));
            TypeItems.Add(new SyncStatusReasonTypeViewModel(this.uiLocator.UIEvents, SyncStatusItemTypeFilter.AdminExclusions, Messages.SyncStatus_TypeFilter_AdminExclusions));

            OperationItems.Add(NameValueItem.Create(SyncStatusItemOperationFilter.All, Messages.SyncStatus_OperationFilter_DownloadAndUpload));
            OperationItems.Add(NameValueItem.Create(SyncStatusItemOperationFilter.Download, Messages.SyncStatus_OperationFilter_Download));
            OperationItems.Add(NameValueItem.Create(SyncStatusItemOperationFilter.Upload, Messages.SyncStatus_OperationFilter_Upload));

            LimitItems.Add(NameValueItem.Create(SyncStatusItemsLimit.First50, Messages.SyncStatus_LimitFilter_First50));
            LimitItems.Add(NameValueItem.Create(SyncStatusItemsLimit.First100, Messages.SyncStatus_LimitFilter_First100));
            LimitItems.Add(NameValueItem.Create(SyncStatusItemsLimit.All, Messages.SyncStatus_LimitFilter_All));

            // Assigned to the field, so the limit callback and its reload do not run. The limit is
            // never stored in options, so every new view model starts at First50.
            selectedLimitItem = SyncStatusItemsLimit.First50;

            // LoadOptions must precede PopulateErrorTypes, which reads selectedOperationItem to
            // decide which reasons to list. The error-type loop inside LoadOptions finds
            // ErrorTypeItems still empty at this point, hence the loop below.
            LoadOptions();
            PopulateErrorTypes();

            // Applies saved per-reason states to the fresh error type view models. The key is the
            // (operation, reason) pair, so one reason can be checked for download and unchecked
            // for upload.
            foreach (var item in ErrorTypeItems)
            {
                item.IsSelected = this.options.ReasonsSelectionStates[new WPF.Data.SyncStatusOptions.ReasonKey(item.Operation, item.Reason)];
            }

            // Derive the tri-state checkboxes and summary texts from the restored selections.
            UpdateErrorTypeFilterState();
            UpdateReasonFilterState();
        }

        /// <summary>
        /// ResetOptionsAction repeats these two ApplyPolicy calls on the live options, so after a
        /// reset both objects are built the same way.
        /// </summary>
        private WPF.Data.SyncStatusOptions GetDefaultPolicyOptions()
        {
            var options = WPF.Data.SyncStatusOptions.GetDefault();
            options.ApplyPolicy(SyncStatusItemOperation.Download, syncStatusManager.DownloadSyncIssueTypeExcluded);
            options.ApplyPolicy(SyncStatusItemOperation.Upload, syncStatusManager.UploadSyncIssueTypeExcluded);
            return options;
        }

        /// <summary>
        /// Rebuilds ErrorTypeItems from the manager's reason lists for the current operation
        /// filter: All lists download reasons followed by upload reasons, while Download or Upload
        /// lists only its own. The new list is built first and swapped in after a single Clear. New
        /// instances keep their own initial IsSelected, so callers reapply
        /// options.ReasonsSelectionStates afterwards.
        /// </summary>
        private void PopulateErrorTypes()
        {
            var items = new List<SyncStatusErrorTypeViewModel>();

            var uiEvents = uiLocator.UIEvents;

            if (selectedOperationItem.IsAny(SyncStatusItemOperationFilter.All, SyncStatusItemOperationFilter.Download))
            {
                foreach (var reason in syncStatusManager.DownloadSyncIssueReasons)
                {
                    items.Add(new SyncStatusErrorTypeViewModel(uiEvents, reason, SyncStatusItemOperation.Download));
                }
            }
            if (selectedOperationItem.IsAny(SyncStatusItemOperationFilter.All, SyncStatusItemOperationFilter.Upload))
            {
                foreach (var reason in syncStatusManager.UploadSyncIssueReasons)
                {
                    items.Add(new SyncStatusErrorTypeViewModel(uiEvents, reason, SyncStatusItemOperation.Upload));
                }
            }

            ErrorTypeItems.Clear();

            foreach (var item in items)
            {
                ErrorTypeItems.Add(item);
            }

            // Sets the field and raises the change by hand instead of using the
            // SelectedErrorTypeItem setter, so OnSelectedErrorTypeItemUpdated does not run and
            // flip the first item's checkbox. The value is null when no reasons are listed.
            selectedErrorTypeItem = ErrorTypeItems.FirstOrDefault();
            RaisePropertyChanged("SelectedErrorTypeItem");
        }

        /// <summary>
        /// Copies options into UI state. A null SelectedTypes leaves the type checkboxes untouched.
        /// The operation is written to the field, bypassing OnSelectedOperationItemUpdated, and
        /// notifications are raised explicitly at the end.
        /// </summary>
        private void LoadOptions()
        {
            if (options.SelectedTypes != null)
            {
                foreach (var item in TypeItems)
                {
                    item.IsSelected = options.SelectedTypes.Contains(item.Value);
                }
            }
            selectedOperationItem = options.SelectedOperation;
            foreach (var item in ErrorTypeItems)
            {
                item.IsSelected = options.ReasonsSelectionStates[new WPF.Data.SyncStatusOptions.ReasonKey(item.Operation, item.Reason)];
            }

            RaisePropertyChanged("SelectedOperationItem");
            RaisePropertyChanged("IsErrorTypeFilterVisible");
        }

        /// <summary>
        /// Inverse of LoadOptions. Only reasons currently in ErrorTypeItems are written, so with a
        /// Download or Upload filter the other operation's entries keep their last saved value.
        /// Callers run this before PopulateErrorTypes replaces the items; otherwise the latest
        /// checkbox changes would be lost.
        /// </summary>
        private void SaveOptions()
        {
            options.SelectedTypes = TypeItems.Where(x => x.IsSelected).Select(x => x.Value).ToArray();
            options.SelectedOperation = selectedOperationItem;
            foreach (var item in ErrorTypeItems)
            {
                options.ReasonsSelectionStates[new WPF.Data.SyncStatusOptions.ReasonKey(item.Operation, item.Reason)] = item.IsSelected;
            }
        }

        /// <summary>
        /// Setting FilterString through the property runs OnFilterStringUpdated, which refilters
        /// the current source before the options change. The options are then reset, given the same
        /// policy exclusions as the baseline, pushed into the checkboxes, and the error type list
        /// is rebuilt for the restored operation.
        /// </summary>
        private void ResetOptionsAction(object parameter)
        {
            FilterString = null;
            options.Reset();
            options.ApplyPolicy(SyncStatusItemOperation.Download, syncStatusManager.DownloadSyncIssueTypeExcluded);
            options.ApplyPolicy(SyncStatusItemOperation.Upload, syncStatusManager.UploadSyncIssueTypeExcluded);
            LoadOptions();
            PopulateErrorTypes();

            // PopulateErrorTypes created new view models, so their saved states are applied before
            // PopulateItems reads them.
            foreach (var item in ErrorTypeItems)
            {
                item.IsSelected = options.ReasonsSelectionStates[new WPF.Data.SyncStatusOptions.ReasonKey(item.Operation, item.Reason)];
            }
            
            PopulateItems();
            RaisePropertyChanged("IsAnyFilterApplied");
        }

        /// <summary>
        /// Enabled only when the options differ from the policy baseline or filter text is set, and
        /// no rebuild is running.
        /// </summary>
        private bool ResetOptionsPredicate(object parameter)
        {
            return !processing && IsAnyFilterApplied;
        }

        #region Initialize/Uninitialize methods

        /// <summary>
        /// SubscribeToLast on uiLocator.Fiber with SAFE_UI_REFRESH_INTERVAL keeps only the latest
        /// message of each interval. A burst of checkbox events therefore leads to one handler call
        /// on the fiber.
        /// </summary>
        protected override void OnInitialize()
        {
            errorTypeFilterUpdatedSubscription = uiLocator.UIEvents.ErrorTypeFilterUpdated
                .SubscribeToLast(uiLocator.Fiber, _ => OnErrorTypeFilterUpdated(), UIConstants.SAFE_UI_REFRESH_INTERVAL);
            typeFilterUpdatedSubscription = uiLocator.UIEvents.SyncStatusSelectionTypeUpdated
                .SubscribeToLast(uiLocator.Fiber, _ => OnSelectedTypeItemUpdated(), UIConstants.SAFE_UI_REFRESH_INTERVAL);

            // Shows zero counts until FilterItems, reached through PopulateItems, writes the real
            // ones.
            UpdateStatusText(0, 0);
            PopulateItems();
        }

        /// <summary>
        /// Runs after error-reason checkboxes change. It persists the states, reloads with the new
        /// reason lists, then refreshes the master checkbox and summary. The reset command is
        /// re-evaluated because options may now match or differ from the baseline.
        /// </summary>
        void OnErrorTypeFilterUpdated()
        {
            SaveOptions();
            PopulateItems();
            UpdateErrorTypeFilterState();
            RaisePropertyChanged("IsAnyFilterApplied");
            resetOptionsCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Summarises the three type checkboxes, tested in order. No selection gives the none text
        /// and an unchecked master box, and exactly one gives that type's name. All three give the
        /// all text and a checked master box, and two including Errors give custom text. The only
        /// remaining pair, user plus admin exclusions, gives the exclusions text. Assigning true or
        /// false runs the callback, which sets every type to that value, and in those cases the
        /// checkboxes already hold it.
        /// </summary>
        void UpdateReasonFilterState()
        {
            var selectedTypeItems = TypeItems.Where(x => x.IsSelected).ToArray();
            if (!selectedTypeItems.Any())
            {
                SelectedTypeFilterText = Messages.SyncStatus_Type_None;
                AllReasonsAreSelected = false;
            }
            else if (selectedTypeItems.Length == 1)
            {
                SelectedTypeFilterText = selectedTypeItems.First(x => x.IsSelected).VisibleName;
                AllReasonsAreSelected = null;
            }
            else if (TypeItems.All(x => x.IsSelected))
            {
                SelectedTypeFilterText = Messages.SyncStatus_Type_AllTypes;
                AllReasonsAreSelected = true;
            }
            else if (selectedTypeItems.Any(x => x.Value == SyncStatusItemTypeFilter.Errors))
            {
                SelectedTypeFilterText = Messages.SyncStatus_Type_Custom;
                AllReasonsAreSelected = null;
            }
            else
            {
                SelectedTypeFilterText = Messages.SyncStatus_Type_Exclusions;
                AllReasonsAreSelected = null;
            }
            RaisePropertyChanged(nameof(SelectedTypeFilterText));
        }

        /// <summary>
        /// Example with seven reasons listed: 7 checked gives true and the all-types text, 0 gives
        /// false and the no-types text, and 1 gives null and the single-type text. 3 checked gives
        /// null and the several-types text formatted with 3. With an empty list, 0 equals the
        /// length, so the checkbox becomes true while the text, tested for zero first, says no
        /// types.
        /// </summary>
        void UpdateErrorTypeFilterState()
        {
            var items = ErrorTypeItems.ToArray();
            var count = items.Count(item => item.IsSelected);
            AllErrorTypesAreSelected = (count == items.Length) ? true : (count == 0) ? false : (bool?)null;
            if (count == 0)
            {
                ErrorTypesStatusText = Messages.SyncStatus_ErrorTypeFilter_NoTypes;
            }
            else if (count == items.Length)
            {
                ErrorTypesStatusText = Messages.SyncStatus_ErrorTypeFilter_AllTypes;
            }
            else if (count == 1)
            {
                ErrorTypesStatusText = Messages.SyncStatus_ErrorTypeFilter_OneTypes;
            }
            else
            {
                ErrorTypesStatusText = string.Format(CultureInfo.CurrentCulture, Messages.SyncStatus_ErrorTypeFilter_SeveralTypes, count);
            }
            RaisePropertyChanged(nameof(ErrorTypesStatusText));
        }

        /// <summary>
        /// Saves filter choices before teardown, then disposes both subscriptions from
        /// OnInitialize. Items is emptied and the status reset to zero. The view models in source
        /// remain initialized until a later LoadItems uninitializes them.
        /// </summary>
        protected override void OnUninitialize()
        {
            SaveOptions();

            errorTypeFilterUpdatedSubscription.Dispose();
            typeFilterUpdatedSubscription.Dispose();

            Items.Clear();
            UpdateStatusText(0, 0);
        }

        /// <summary>
        /// Uses the WinForms SaveFileDialog, starting in the user's personal folder. It suggests a
        /// name stamped with the local time in yyyyMMddHHmmss form. Only the rows in Items are
        /// exported, so the text filter and row limit shape the file too; nothing is written if the
        /// dialog is cancelled.
        /// </summary>
        private void ExportDataAction(object parameter)
        {
            using (var saveFileDialog = new SaveFileDialog())
            {
                saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                saveFileDialog.RestoreDirectory = true;
                saveFileDialog.FileName = string.Format(CultureInfo.InvariantCulture, "sync_status_{0}", DateTime.Now.ToString("yyyyMMddHHmmss"));
                saveFileDialog.Filter = string.Format(CultureInfo.InvariantCulture, "{0}|*.csv", Messages.SyncStatus_Export_FilterName);

                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    SyncStatusExporter.ExportDataToCsv(settings, uiLocator.UIApplication.Version, saveFileDialog.FileName, Items.Select(i => i.ToExportedData()));
                }
            }
        }

        /// <summary>
        /// Disabled during a rebuild and when no rows are shown.
        /// </summary>
        private bool ExportDataPredicate(object parameter)
        {
            return !processing && Items.Count > 0;
        }

        /// <summary>
        /// Full refresh: reload candidates from the manager into source, then rebuild Items from
        /// them. Each step sets and clears processing on its own.
        /// </summary>
        private void PopulateItems()
        {
            LoadItems();
            FilterItems();
        }

        /// <summary>
        /// Queries the manager using the current type, operation and reason filters, and replaces
        /// source with new item view models. The finally block clears processing and re-evaluates
        /// the commands even if a query throws.
        /// </summary>
        private void LoadItems()
        {
            try
            {
                processing = true;
                UpdateInputState();

                // One reason list per operation, passed to the manager. Error reasons are added
                // only when the Errors type is checked, and Exclusion is added to both lists when
                // either exclusion type is checked; with no type checked, both lists stay empty.
                var downloadReasons = new List<SyncIssueReason>();
                var uploadReasons = new List<SyncIssueReason>();
                if (SelectedTypeFilters.Contains(SyncStatusItemTypeFilter.Errors))
                {
                    var itemDatas = ErrorTypeItems.Where(x => x.IsSelected).Select(x => new { x.Reason, x.Operation }).ToArray();

                    downloadReasons.AddRange(itemDatas.Where(x => x.Operation == SyncStatusItemOperation.Download).Select(x => x.Reason));
                    uploadReasons.AddRange(itemDatas.Where(x => x.Operation == SyncStatusItemOperation.Upload).Select(x => x.Reason));
                    // A checked Undefined reason also adds every reason the manager lists as
                    // unanticipated for that operation.
                    if (downloadReasons.Contains(SyncIssueReason.Undefined))
                    {
                        downloadReasons.AddRange(syncStatusManager.DownloadUnanticipatedSyncIssueReasons);
                    }
                    if (uploadReasons.Contains(SyncIssueReason.Undefined))
                    {
                        uploadReasons.AddRange(syncStatusManager.UploadUnanticipatedSyncIssueReasons);
                    }
                }
                if (SelectedTypeFilters.Any(x => x.IsAny(SyncStatusItemTypeFilter.AdminExclusions, SyncStatusItemTypeFilter.UserExclusions)))
                {
                    downloadReasons.Add(SyncIssueReason.Exclusion);
                    uploadReasons.Add(SyncIssueReason.Exclusion);
                }

                // Uninitializes the previous item view models while iterating a copy, then empties
                // source before refilling it.
                foreach (var item in source.ToArray())
                {
                    item.Uninitialize();
                }
                source.Clear();

                // Download items are loaded only for the All or Download filter. Exclusion items
                // come back for both exclusion kinds together, so each is kept only if its admin
                // flag matches a checked exclusion type. For example, with only UserExclusions
                // checked an admin exclusion is dropped, and with neither checked every exclusion
                // is dropped. Non-exclusion items are always added.
                if (selectedOperationItem.IsAny(SyncStatusItemOperationFilter.All, SyncStatusItemOperationFilter.Download))
                {
                    foreach (var downloadSyncIssueItem in syncStatusManager.GetDownloadSyncIssueItems(downloadReasons))
                    {
                        if (downloadSyncIssueItem is IExclusionSyncIssueItem exclusionItem)
                        {
                            if (SelectedTypeFilters.Contains(SyncStatusItemTypeFilter.AdminExclusions) && exclusionItem.IsAdminExclusion)
                            {
                                AddItemToSource(downloadSyncIssueItem, SyncStatusItemOperation.Download);
                            }
                            else if (SelectedTypeFilters.Contains(SyncStatusItemTypeFilter.UserExclusions) && !exclusionItem.IsAdminExclusion)
                            {
                                AddItemToSource(downloadSyncIssueItem, SyncStatusItemOperation.Download);
                            }
                        }
                        else
                        {
                            AddItemToSource(downloadSyncIssueItem, SyncStatusItemOperation.Download);
                        }
                    }
                }
                // Same filtering for upload items under the All or Upload filter.
                if (selectedOperationItem.IsAny(SyncStatusItemOperationFilter.All, SyncStatusItemOperationFilter.Upload))
                {
                    foreach (var uploadSyncIssueItem in syncStatusManager.GetUploadSyncIssueItems(uploadReasons))
                    {
                        if (uploadSyncIssueItem is IExclusionSyncIssueItem exclusionItem)
                        {
                            if (SelectedTypeFilters.Contains(SyncStatusItemTypeFilter.AdminExclusions) && exclusionItem.IsAdminExclusion)
                            {
                                AddItemToSource(uploadSyncIssueItem, SyncStatusItemOperation.Upload);
                            }
                            else if (SelectedTypeFilters.Contains(SyncStatusItemTypeFilter.UserExclusions) && !exclusionItem.IsAdminExclusion)
                            {
                                AddItemToSource(uploadSyncIssueItem, SyncStatusItemOperation.Upload);
                            }
                        }
                        else
                        {
                            AddItemToSource(uploadSyncIssueItem, SyncStatusItemOperation.Upload);
                        }
                    }
                }
            }
            finally
            {
                processing = false;
                UpdateInputState();
            }
        }

        /// <summary>
        /// Wraps a manager item in the matching view model. A reason in EXCLUDED_REASONS yields an
        /// exclusion view model, which also receives the manager, and any other reason yields an
        /// error view model. The item is initialized before joining source, pairing with the
        /// Uninitialize call in LoadItems.
        /// </summary>
        private void AddItemToSource(SyncIssueItem syncIssueItem, SyncStatusItemOperation operation)
        {
            var targetType = (syncIssueItem.IsFolder()) ? SyncStatusItemTargetType.Folder : SyncStatusItemTargetType.File;
            SyncStatusItemViewModel item = null;
            if (!EXCLUDED_REASONS.Contains(syncIssueItem.SyncIssueReason))
            {
                item = new SyncStatusErrorItemViewModel(syncIssueItem, operation, targetType);
            }
            else
            {
                item = new SyncStatusExclusionItemViewModel(syncIssueItem, operation, targetType, syncStatusManager);
            }
            item.Initialize();
            source.Add(item);
        }

        /// <summary>
        /// Rebuilds Items from source without querying the manager: newest first by TimeUtc,
        /// text-filtered, and cut at the row limit. Matching is a case-insensitive substring test,
        /// done by upper-casing both sides with the invariant culture, against OriginalPath and
        /// against Issue when present.
        /// </summary>
        private void FilterItems()
        {
            try
            {
                processing = true;
                UpdateInputState();

                var items = new List<SyncStatusItemViewModel>();
                var isFilterStringAvailable = IsFilterStringAvailable;
                var upperFilterString = isFilterStringAvailable ? filterString.ToUpperInvariant() : null;
                foreach (var item in source.OrderByDescending(i => i.TimeUtc))
                {
                    // An item whose Issue is null is matched on its path alone, so a null Issue is
                    // never upper-cased.
                    if (isFilterStringAvailable && !(
                          item.Issue == null && item.OriginalPath.ToUpperInvariant().Contains(upperFilterString) ||
                          item.Issue != null && (
                            item.OriginalPath.ToUpperInvariant().Contains(upperFilterString) || item.Issue.ToUpperInvariant().Contains(upperFilterString))))
                    {
                        // Path and reason do not contains filter string, skip the item
                        continue;
                    }
                    items.Add(item);

                    // The limit enum's integer value is the row cap, and the loop stops as soon as
                    // that many matches are taken. With First50 and 120 matches, only the 50
                    // newest are shown; All never stops early.
                    if (selectedLimitItem != SyncStatusItemsLimit.All && items.Count == (int)selectedLimitItem)
                    {
                        // Limit was reached - exit the loop
                        break;
                    }
                }

                // The selected row's path is remembered so the selection survives the rebuild. The
                // first new row with the same OriginalPath is reselected, otherwise the newest row
                // is. Setting SelectedItem runs OnSelectedItemUpdated, which rebuilds the info
                // panel.
                string selectedOriginalPath = selectedItem?.OriginalPath;
                Items.Clear();
                foreach (var item in items)
                {
                    Items.Add(item);
                }

                if (Items.Count > 0)
                {
                    SelectedItem = Items.FirstOrDefault(item => item.OriginalPath == selectedOriginalPath) ?? Items.First();
                }
                else
                {
                    SelectedItem = null;
                }

                // The displayed count is what passed the filter and limit. The available count is
                // the manager's SyncIssuesCount, not the size of source.
                UpdateStatusText(items.Count, syncStatusManager.SyncIssuesCount);
            }
            finally
            {
                processing = false;
                UpdateInputState();
            }
        }

        /// <summary>
        /// Makes WPF re-query the predicates that read processing or Items; the open-folder and
        /// clear-filter commands are not refreshed here.
        /// </summary>
        private void UpdateInputState()
        {
            refreshEntriesCommand.RaiseCanExecuteChanged();
            resetOptionsCommand.RaiseCanExecuteChanged();
            exportDataCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// The singular message is used only when exactly one issue is available; zero and larger
        /// counts use the plural form. The field is written directly and StatusText raised, since
        /// that property has no setter.
        /// </summary>
        private void UpdateStatusText(int displayed, int available)
        {
            statusText = available == 1 ?
                string.Format(CultureInfo.CurrentCulture, Messages.SyncStatus_Status_Single, displayed, available) :
                string.Format(CultureInfo.CurrentCulture, Messages.SyncStatus_Status_Plural, displayed, available);

            RaisePropertyChanged(nameof(StatusText));
        }
        #endregion

        #region Toolbar properties and methods
        public ICommand RefreshEntriesCommand => refreshEntriesCommand;

        /// <summary>
        /// SetValue runs OnFilterStringUpdated on change; null and empty both mean no text filter.
        /// </summary>
        public string FilterString
        {
            get => this.GetValue<string>(ref filterString);
            set => this.SetValue<string>(ref filterString, value, OnFilterStringUpdated, null, nameof(FilterString));
        }
        #endregion

        #region StatusBar properties and methods
        public string StatusText => this.GetValue<string>(ref statusText);
        #endregion

        #region SideBar properties and methods
        /// <summary>
        /// True when the live options no longer equal the policy baseline, for example after
        /// unchecking a type or switching the operation, or when any filter text is set. The row
        /// limit is never written to options, so it does not count.
        /// </summary>
        public bool IsAnyFilterApplied => !optionsByPolicy.Equals(options) || IsFilterStringAvailable;
        #endregion

        #region Parameters Panel properties and methods
        /// <summary>
        /// Error-reason panel shown only while the Errors type is checked; LoadOptions and
        /// OnSelectedTypeItemUpdated raise its change by name.
        /// </summary>
        public bool IsErrorTypeFilterVisible => SelectedTypeFilters.Contains(SyncStatusItemTypeFilter.Errors);
        public bool IsFilterStringAvailable => !string.IsNullOrEmpty(filterString);
        #endregion

        #region SideBar Info Panel properties and methods

        public SyncStatusItemInfoViewModel SelectedItemInfo
        {
            get => this.GetValue<SyncStatusItemInfoViewModel>(ref selectedItemInfo);
            set => this.SetValue<SyncStatusItemInfoViewModel>(ref selectedItemInfo, value, null, null, nameof(SelectedItemInfo));
        }
        #endregion

        #region Entries list properties and methods

        public SyncStatusItemViewModel SelectedItem
        {
            get => this.GetValue<SyncStatusItemViewModel>(ref selectedItem);
            set => this.SetValue<SyncStatusItemViewModel>(ref selectedItem, value, OnSelectedItemUpdated, null, nameof(SelectedItem));
        }
        #endregion

        #region Parameters Panel properties and methods

        /// <summary>
        /// Re-evaluated on every use, so it reflects the checkboxes at that moment; LoadItems reads
        /// it several times per load.
        /// </summary>
        private IEnumerable<SyncStatusItemTypeFilter> SelectedTypeFilters =>
            TypeItems.Where(x => x.IsSelected).Select(x => x.Value);

        public SyncStatusItemOperationFilter SelectedOperationItem
        {
            get => this.GetValue<SyncStatusItemOperationFilter>(ref selectedOperationItem);
            set => this.SetValue<SyncStatusItemOperationFilter>(ref selectedOperationItem, value, OnSelectedOperationItemUpdated, null, nameof(SelectedOperationItem));
        }
        public SyncStatusItemsLimit SelectedLimitItem
        {
            get => this.GetValue<SyncStatusItemsLimit>(ref selectedLimitItem);
            set => this.SetValue<SyncStatusItemsLimit>(ref selectedLimitItem, value, OnSelectedLimitItemUpdated, null, nameof(SelectedLimitItem));
        }
        public SyncStatusErrorTypeViewModel SelectedErrorTypeItem
        {
            get => this.GetValue<SyncStatusErrorTypeViewModel>(ref selectedErrorTypeItem);
            set => this.SetValue<SyncStatusErrorTypeViewModel>(ref selectedErrorTypeItem, value, OnSelectedErrorTypeItemUpdated, null, nameof(SelectedErrorTypeItem));
        }
        /// <summary>
        /// Master checkbox for error reasons. Its callback pushes true or false to every reason;
        /// null, set by UpdateErrorTypeFilterState for a mixed selection, changes nothing.
        /// </summary>
        public bool? AllErrorTypesAreSelected
        {
            get => this.GetValue<bool?>(ref allErrorTypesAreSelected);
            set => this.SetValue<bool?>(ref allErrorTypesAreSelected, value, OnAllErrorTypesAreSelectedUpdated, null, nameof(AllErrorTypesAreSelected));
        }
        /// <summary>
        /// Master checkbox for issue types, with the same true, false and null handling as for
        /// error reasons.
        /// </summary>
        public bool? AllReasonsAreSelected
        {
            get => this.GetValue<bool?>(ref allReasonsAreSelected);
            set => this.SetValue<bool?>(ref allReasonsAreSelected, value, OnAllReasonsAreSelectedUpdated, null, nameof(AllReasonsAreSelected));
        }
        /// <summary>
        /// Plain properties set by UpdateErrorTypeFilterState and UpdateReasonFilterState, which
        /// raise their change notifications themselves.
        /// </summary>
        public string ErrorTypesStatusText { get; private set; }
        public string SelectedTypeFilterText { get; private set; }
        #endregion

        #region Context menu methods

        public ICommand OpenFolderCommand => openFolderCommand;
        #endregion

        #region Bottom toolbar commands
        public ICommand ResetOptionsCommand => resetOptionsCommand;
        public ICommand ExportDataCommand => exportDataCommand;
        public ICommand ClearFilterStringCommand => clearFilterStringCommand;
        #endregion

        /// <summary>
        /// True when the manager reports any policy-excluded issue type for either operation.
        /// </summary>
        public bool HasFiltersByPolicy =>
            syncStatusManager.DownloadSyncIssueTypeExcluded.Any() || syncStatusManager.UploadSyncIssueTypeExcluded.Any();

        #region Commands "can executed" predicates
        private void ClearFilterStringAction(object parameter)
        {
            FilterString = null;
        }

        private bool ClearFilterStringPredicate(object parameter)
        {
            return IsFilterStringAvailable;
        }

        /// <summary>
        /// Requires a selected row, whose path OpenFolderAction opens.
        /// </summary>
        private bool OpenFolderPredicate(object parameter)
        {
            return !processing && selectedItem != null;
        }
        #endregion

        #region UI property changed callbacks
        /// <summary>
        /// Picking a row in the error-reason list flips that reason's checkbox.
        /// </summary>
        private void OnSelectedErrorTypeItemUpdated()
        {
            var selectedItemData = selectedErrorTypeItem;
            if (selectedItemData != null)
            {
                selectedItemData.IsSelected = !selectedItemData.IsSelected;
            }
        }

        /// <summary>
        /// A definite master state is copied onto every reason; null means mixed and leaves the
        /// reasons alone.
        /// </summary>
        private void OnAllErrorTypesAreSelectedUpdated()
        {
            if (allErrorTypesAreSelected == null)
            {
                return;
            }
            foreach (var item in ErrorTypeItems.ToArray())
            {
                item.IsSelected = allErrorTypesAreSelected.Value;
            }
        }

        /// <summary>
        /// Same rule for issue types: true or false is copied to all three, null is ignored.
        /// </summary>
        private void OnAllReasonsAreSelectedUpdated()
        {
            if (allReasonsAreSelected == null)
            {
                return;
            }
            foreach (var item in TypeItems.ToArray())
            {
                item.IsSelected = allReasonsAreSelected.Value;
            }
        }

        /// <summary>
        /// Clears the info panel, then looks up the sync point for the row's original path and
        /// builds a type-specific panel. Exclusion rows are cast to
        /// SyncStatusExclusionItemViewModel to pass their exclusion and policy types. Any other
        /// Type value leaves the panel empty.
        /// </summary>
        private void OnSelectedItemUpdated()
        {
            SelectedItemInfo = null;

            var selectedItem = this.selectedItem;
            if (selectedItem != null)
            {
                var syncPoint = uiLocator.SyncService.GetSyncPointForPath(selectedItem.Model.SyncPath.CalculateOriginalPath());

                switch (selectedItem.Type)
                {
                    case SyncStatusItemType.Error:
                        {
                            SelectedItemInfo = new SyncStatusErrorInfoViewModel(selectedItem.Model, selectedItem.TargetType, selectedItem.Operation, syncPoint, uiLocator);
                            break;
                        }
                    case SyncStatusItemType.Exclusion:
                        {
                            var exclusionItem = (SyncStatusExclusionItemViewModel)selectedItem;
                            SelectedItemInfo = new SyncStatusExclusionInfoViewModel(selectedItem.Model, selectedItem.TargetType, selectedItem.Operation, syncPoint, uiLocator,
                                exclusionItem.ExclusionType, exclusionItem.ExclusionPolicyType);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Type checkboxes changed: persist, reload, refresh panel visibility and the baseline
        /// comparison, then the summary text. UpdateReasonFilterState may set
        /// AllReasonsAreSelected, whose callback only reapplies states the checkboxes already hold.
        /// </summary>
        private void OnSelectedTypeItemUpdated()
        {
            SaveOptions();
            PopulateItems();
            RaisePropertyChanged("IsErrorTypeFilterVisible");
            RaisePropertyChanged("IsAnyFilterApplied");
            UpdateReasonFilterState();
        }

        /// <summary>
        /// SaveOptions stores the new operation and the old error-reason states before
        /// PopulateErrorTypes discards those view models. The saved states are then applied to the
        /// new instances, and items are reloaded.
        /// </summary>
        private void OnSelectedOperationItemUpdated()
        {
            SaveOptions();
            PopulateErrorTypes();

            foreach (var item in ErrorTypeItems)
            {
                item.IsSelected = options.ReasonsSelectionStates[new WPF.Data.SyncStatusOptions.ReasonKey(item.Operation, item.Reason)];
            }

            PopulateItems();
            RaisePropertyChanged("IsAnyFilterApplied");
        }

        /// <summary>
        /// Runs the full PopulateItems, so a limit change also re-queries the manager.
        /// </summary>
        private void OnSelectedLimitItemUpdated()
        {
            PopulateItems();
        }

        /// <summary>
        /// Text changes only refilter the loaded source without a manager query; the dependent
        /// flags and the clear command are refreshed afterwards.
        /// </summary>
        private void OnFilterStringUpdated()
        {
            FilterItems();
            RaisePropertyChanged(nameof(IsFilterStringAvailable));
            RaisePropertyChanged("IsAnyFilterApplied");
            clearFilterStringCommand.RaiseCanExecuteChanged();
        }
        #endregion
        #region UI property changes handling

        #region RefreshEntries command
        /// <summary>
        /// Persists the current choices and re-queries the manager.
        /// </summary>
        private void RefreshEntriesAction(object parameter)
        {
            SaveOptions();
            PopulateItems();
        }

        private bool RefreshEntriesPredicate(object parameter)
        {
            return !processing;
        }
        #endregion
        #region OpenFolder command
        /// <summary>
        /// Passes GetMaxAllowedOriginalPath of the chosen sync path to uiLocator.OpenDirectory;
        /// nothing happens without a selected row.
        /// </summary>
        private void OpenFolderAction(object parameter)
        {
            var selectedItem = this.selectedItem;
            if (selectedItem != null)
            {
                SyncPath syncPathToOpen = null;
                if (selectedItem.TargetType == SyncStatusItemTargetType.File)
                {
                    // When the path is a file path we may fail to open it in case the extension is unknown or the file is locked.
                    // in these cases we'll still checking the parent folder.
                    syncPathToOpen = selectedItem.Model.SyncPath.ParentSyncPath;
                }
                else
                {
                    syncPathToOpen = selectedItem.Model.SyncPath;
                }

                uiLocator.OpenDirectory.Invoke(syncPathToOpen.GetMaxAllowedOriginalPath());
            }
        }
        #endregion
        #endregion
    }
}
