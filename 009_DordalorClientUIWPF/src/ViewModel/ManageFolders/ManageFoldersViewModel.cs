using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Dordalor.Client.Sync;
using Dordalor.Client.UI.WPF.Data;
using Dordalor.Client.UI.WPF.Framework;
using Dordalor.Client.UI.WPF.Helpers;
using Dordalor.Client.UI.WPF.ViewModel.Common;

namespace Dordalor.Client.UI.WPF.ViewModel.ManageFolders
{
    /// <summary>
    /// The account's sync points in the manage folders window, narrowed by the toolbar's search
    /// text and the three filters the presenter keeps in ManageFoldersOptions, with the actions on the selected one
    /// (the list's current item). Written from its callers: ManageFoldersPresenter, which starts it
    /// on the window's Loaded and stops it on Closed, IManageFoldersViewModel and the window's
    /// bindings.
    /// </summary>
    internal sealed class ManageFoldersViewModel : ActiveBindableObject, IManageFoldersViewModel
    {
        private readonly UILocator uiLocator;
        private readonly ManageFoldersOptions options;
        private readonly ObservableCollection<SyncPointViewModel> syncPoints = new ObservableCollection<SyncPointViewModel>();
        private string searchText;

        public ManageFoldersViewModel(UILocator uiLocator, ManageFoldersOptions options)
        {
            this.uiLocator = uiLocator ?? throw new ArgumentNullException(nameof(uiLocator));
            this.options = options ?? throw new ArgumentNullException(nameof(options));

            // GetDefaultView returns the view shared by every binding to syncPoints, so this
            // filter and its current item, the selection, apply to the whole window.
            FilteredSyncPoints = CollectionViewSource.GetDefaultView(syncPoints);
            // The filter reads the options and SearchText on each refresh, so every change to them
            // has to call RefreshView.
            FilteredSyncPoints.Filter = item => IsShown(this.options, SearchText, (SyncPointViewModel)item);
            FilteredSyncPoints.CurrentChanged += (sender, e) => OnSelectionChanged();

            // SyncPointIsSelected is tested first, so CanMapOrUnmap is never read from a null
            // selection.
            MapCommand = new RelayAsyncCommand<object>(_ => MapOrUnMapCurrentSyncPoint(), _ => SyncPointIsSelected && SelectedSyncPoint.CanMapOrUnmap);
            ShareCommand = new RelayCommand(_ => ShareCurrentSyncPoint(), _ => SyncPointIsSelected && SelectedSyncPoint.CanShare);
            ExcludeSubFoldersCommand = new RelayCommand(_ => ExcludeFoldersInCurrentSyncPoint(), _ => IsLocalAndHasSubFolders);
            // The selection is read when the command runs, not when it is created.
            DeleteFolderCommand = new RelayAsyncCommand<object>(_ => uiLocator.DeleteSyncPointWithConfirmation(SelectedSyncPoint), _ => SyncPointIsSelected);
            OpenSelectedFolderCommand = new RelayAsyncCommand<object>(_ => OpenCurrentSyncPointFolderAsync(), _ => FolderCanBeOpened());
            DblClickFolderCommand = new RelayAsyncCommand<object>(_ => OpenCurrentSyncPointFolderAsync(), _ => FolderCanBeOpened());
            // The parameter must be a boxed ComputerOptionFilterType; anything else throws on the
            // cast.
            SelectedComputerOptionCommand = new RelayCommand(parameter => SelectedComputerOption = (ComputerOptionFilterType)parameter);
        }

        public event Action<Guid> ShowStorageDetails;

        public ICollectionView FilteredSyncPoints { get; }

        public UILocator UiLocator => uiLocator;

        public SyncPointViewModel SelectedSyncPoint => FilteredSyncPoints.CurrentItem as SyncPointViewModel;

        public bool SyncPointIsSelected => SelectedSyncPoint != null;

        public bool IsLocalAndHasSubFolders => SyncPointIsSelected && SelectedSyncPoint.MappedLocally && SelectedSyncPoint.HasSubFolders;

        public ComputerOptionFilterType SelectedComputerOption
        {
            get => options.SelectedComputerOption;
            // The value is written through to the presenter's options, so the choice outlives this
            // view model.
            set { options.SelectedComputerOption = value; OnFilterChanged(); }
        }

        public FolderOptionFilterType SelectedFolderOption
        {
            get => options.SelectedFolderOption;
            set { options.SelectedFolderOption = value; OnFilterChanged(); }
        }

        public SharedOptionFilterType SelectedSharedOption
        {
            get => options.SelectedSharedOption;
            set { options.SelectedSharedOption = value; OnFilterChanged(); }
        }

        /// <summary>
        /// The toolbar's search box: only folders whose name holds the text are shown.
        /// </summary>
        public string SearchText
        {
            get => searchText;
            // RefreshView runs even when the text did not change.
            set { SetValue(ref searchText, value); RefreshView(); }
        }

        public IAsyncCommand MapCommand { get; }

        public IRelayCommand ShareCommand { get; }

        public IRelayCommand ExcludeSubFoldersCommand { get; }

        public IAsyncCommand DeleteFolderCommand { get; }

        public IAsyncCommand OpenSelectedFolderCommand { get; }

        public IAsyncCommand DblClickFolderCommand { get; }

        public ICommand SelectedComputerOptionCommand { get; }

        public void ResetFilterOptions()
        {
            options.Reset();
            OnFilterChanged();
        }

        /// <summary>
        /// A mapped folder is unmapped after the service's confirmation, another one is offered
        /// for mapping.
        /// </summary>
        public Task MapOrUnMapCurrentSyncPoint()
        {
            // The selection is captured before Task.Run, so a later selection change does not
            // redirect the call.
            var selected = SelectedSyncPoint;
            if (selected == null)
                return Task.CompletedTask;

            // Both service calls run on a thread-pool thread, not the UI thread.
            return selected.Mapped
                ? Task.Run(() => uiLocator.SyncService.UnMapSyncPointWithConfirmation(selected.Id))
                : Task.Run(() => uiLocator.SyncService.DisplayMapSyncPointUI(selected.Id));
        }

        public void ShareCurrentSyncPoint()
        {
            if (SyncPointIsSelected)
                uiLocator.ShowShareFolderWindowForSyncPoint(SelectedSyncPoint.OriginalSyncPoint);
        }

        public void ExcludeFoldersInCurrentSyncPoint()
        {
            if (!IsLocalAndHasSubFolders)
                return;

            // Shown modally. Nothing opens if the factory returns something that is not a Window.
            var window = uiLocator.CreateFolderExclusionsWindows(uiLocator.CreateFolderExclusionsViewModel(SelectedSyncPoint.Id)) as Window;
            window?.ShowDialog();
        }

        public Task OpenCurrentSyncPointFolderAsync()
        {
            if (!FolderCanBeOpened())
                return Task.CompletedTask;

            // The path is read on the UI thread, before the work moves to the thread pool.
            var path = SelectedSyncPoint.Path;
            return Task.Run(() => uiLocator.OpenDirectory(path));
        }

        public bool FolderCanBeOpened()
        {
            // Directory.Exists touches the file system each time the commands ask whether they can
            // run.
            return SyncPointIsSelected && SelectedSyncPoint.MappedOrImplicitlyMapped
                && !string.IsNullOrEmpty(SelectedSyncPoint.Path) && Directory.Exists(SelectedSyncPoint.Path);
        }

        public void Dispose()
        {
            Uninitialize();
        }

        protected override void OnInitialize()
        {
            // The list is filled before subscribing; the refresh at the end applies the current
            // filters to it.
            foreach (var syncPoint in uiLocator.SyncService.GetSyncPoints())
            {
                syncPoints.Add(new SyncPointViewModel(uiLocator, syncPoint));
            }

            RegisterInitializeToken(uiLocator.Events.SyncPointAdded.Subscribe(uiLocator.Fiber, OnSyncPointAdded));
            RegisterInitializeToken(uiLocator.Events.SyncPointDeleted.Subscribe(uiLocator.Fiber, OnSyncPointDeleted));
            // Mapping and unmapping change which folders pass the filter, not which are in the
            // list, so a refresh is enough.
            RegisterInitializeToken(uiLocator.Events.SyncPointMapped.Subscribe(uiLocator.Fiber, _ => RefreshView()));
            RegisterInitializeToken(uiLocator.Events.SyncPointUnMapped.Subscribe(uiLocator.Fiber, _ => RefreshView()));
            RefreshView();
        }

        protected override void OnUninitialize()
        {
            // Each row is disposed and the list emptied, so a later initialize starts from a fresh
            // service read.
            foreach (var syncPoint in syncPoints)
            {
                syncPoint.Dispose();
            }
            syncPoints.Clear();
        }

        /// <summary>
        /// A folder is shown when its name holds the search text (any case) and it passes all
        /// three filters: where it lives on this computer, whether it is shared and who owns it.
        /// </summary>
        internal static bool IsShown(ManageFoldersOptions options, string searchText, SyncPointViewModel syncPoint)
        {
            // A null name counts as empty, so any non-empty search hides a nameless folder.
            if (!string.IsNullOrEmpty(searchText) && (syncPoint.Name ?? string.Empty).IndexOf(searchText, StringComparison.CurrentCultureIgnoreCase) < 0)
            {
                return false;
            }

            // A case label whose when-guard fails falls out of the switch, and the folder passes.
            // Option values without a case never hide anything.
            switch (options.SelectedComputerOption)
            {
                case ComputerOptionFilterType.Local when !syncPoint.MappedLocally:
                case ComputerOptionFilterType.SyncDrive when !syncPoint.MappedInDrive:
                // Online only hides folders that are mapped or implicitly mapped here.
                case ComputerOptionFilterType.OnlineOnly when syncPoint.MappedOrImplicitlyMapped:
                    return false;
            }

            switch (options.SelectedFolderOption)
            {
                case FolderOptionFilterType.Private when syncPoint.Shared:
                case FolderOptionFilterType.Shared when !syncPoint.Shared:
                    return false;
            }

            switch (options.SelectedSharedOption)
            {
                case SharedOptionFilterType.OwnedByMe when !syncPoint.SyncPointOwner:
                case SharedOptionFilterType.OwnedByOthers when syncPoint.SyncPointOwner:
                    return false;
            }

            return true;
        }

        private void OnSyncPointAdded(SyncPoint syncPoint)
        {
            // A repeated Added event for the same id does not add a second row.
            if (syncPoints.All(item => item.Id != syncPoint.Id))
                syncPoints.Add(new SyncPointViewModel(uiLocator, syncPoint));
        }

        private void OnSyncPointDeleted(SyncPoint syncPoint)
        {
            // An unknown id is ignored. The row is disposed only after it has left the list.
            var removed = syncPoints.FirstOrDefault(item => item.Id == syncPoint.Id);
            if (removed != null)
            {
                syncPoints.Remove(removed);
                removed.Dispose();
            }
        }

        private void OnFilterChanged()
        {
            // All three are raised because ResetFilterOptions changes all of them at once.
            RaisePropertyChanged(nameof(SelectedComputerOption));
            RaisePropertyChanged(nameof(SelectedFolderOption));
            RaisePropertyChanged(nameof(SelectedSharedOption));
            RefreshView();
        }

        private void RefreshView()
        {
            FilteredSyncPoints.Refresh();
            // Refresh can move the current item when it is filtered out, so everything that
            // depends on the selection is raised again.
            OnSelectionChanged();
        }

        private void OnSelectionChanged()
        {
            RaisePropertyChanged(nameof(SelectedSyncPoint));
            RaisePropertyChanged(nameof(SyncPointIsSelected));
            RaisePropertyChanged(nameof(IsLocalAndHasSubFolders));
            // RaiseCanExecuteChanged reaches only the commands that implement IRelayCommand; the
            // others are skipped.
            foreach (var command in new object[] { MapCommand, ShareCommand, ExcludeSubFoldersCommand, DeleteFolderCommand, OpenSelectedFolderCommand, DblClickFolderCommand })
            {
                (command as IRelayCommand)?.RaiseCanExecuteChanged();
            }
        }
    }
}
