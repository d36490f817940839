/*
 * Manage-folders view model. The view binds FilteredSyncPoints and narrows it with computer,
 * folder and ownership filters plus search text. Actions on the selected sync point appear both as
 * methods and as relay or async commands. ShowStorageDetails passes a Guid.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Dordalor.Client.UI.WPF.Framework;
using Dordalor.Client.UI.WPF.Helpers;
using Dordalor.Client.UI.WPF.ViewModel.Common;

namespace Dordalor.Client.UI.WPF.ViewModel.ManageFolders
{
    public interface IManageFoldersViewModel : IDisposable
    {
        event Action<Guid> ShowStorageDetails;

        /// <summary>
        /// An ICollectionView lets the view sort and filter without replacing the underlying
        /// collection.
        /// </summary>
        ICollectionView FilteredSyncPoints { get; }

        UILocator UiLocator { get; }

        Task MapOrUnMapCurrentSyncPoint();

        void ShareCurrentSyncPoint();

        void ExcludeFoldersInCurrentSyncPoint();

        Task OpenCurrentSyncPointFolderAsync();

        bool FolderCanBeOpened();

        SyncPointViewModel SelectedSyncPoint { get; }

        bool SyncPointIsSelected { get; }

        bool IsLocalAndHasSubFolders { get; }

        /// <summary>
        /// Each of the three filter enums declares All = 0, so the default value of every filter
        /// property type is All.
        /// </summary>
        ComputerOptionFilterType SelectedComputerOption { get; set; }

        FolderOptionFilterType SelectedFolderOption { get; set; }

        SharedOptionFilterType SelectedSharedOption { get; set; }

        string SearchText { get; set; }

        /// <summary>
        /// Takes no parameters and returns void.
        /// </summary>
        void ResetFilterOptions();

        IAsyncCommand MapCommand { get; }

        IRelayCommand ShareCommand { get; }

        IRelayCommand ExcludeSubFoldersCommand { get; }

        IAsyncCommand DeleteFolderCommand { get; }

        IAsyncCommand OpenSelectedFolderCommand { get; }

        IAsyncCommand DblClickFolderCommand { get; }

        ICommand SelectedComputerOptionCommand { get; }
    }
}
