/*
 * Disposable status window view model contract. It offers actions such as opening the folder,
 * browsing online, pausing or resuming, and exiting. It also exposes the current synchronization
 * state, state messages, total and processed byte counts, and recently changed files.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Dordalor.Client.UI.WPF.Model;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    public interface IStatusVM : IDisposable
    {
        void OpenFolder();
        void BrowseOnline();
        void PauseResume();
        void OpenSettings();
        void OpenManageFolder();
        void Exit();

        SynchronizationState CurrentState { get; }

        string StateMessage { get; }

        string SubStateMessage { get; }

        long TotalByteCount { get; }

        long ProcessedByteCount { get; }

        ObservableCollection<ExtendedDownloadedFile> RecentlyChangedFiles { get; }

        event Action ShowStorageDetails;

        /// <summary>
        /// PropertyChanged is declared directly on this interface rather than inherited from
        /// INotifyPropertyChanged.
        /// </summary>
        event PropertyChangedEventHandler PropertyChanged;

        void Subscribe();

        void Unsubscribe();
    }
}
