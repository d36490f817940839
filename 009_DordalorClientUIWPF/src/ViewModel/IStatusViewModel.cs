/*
 * Status view model. It exposes read-only state, messages, byte counts and a recently changed
 * files collection for binding. User actions are parameterless methods, and there are subscribe,
 * unsubscribe, refresh and navigate calls.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Dordalor.Client.Service;
using Dordalor.Client.UI.WPF.Model;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    public interface IStatusViewModel : IDisposable
    {
        void OpenFolder();
        void BrowseOnline();
        void PauseResume();
        void OpenSettings();
        void OpenManageFolder();
        void Exit();
        void ShowSyncErrors();

        SynchronizationState CurrentState { get; }
        string StateMessage { get; }
        string SubStateMessage { get; }
        /// <summary>
        /// Both byte counts are Int64, so they can hold values beyond 2 GB.
        /// </summary>
        Int64 TotalByteCount { get; }
        Int64 ProcessedByteCount { get; }
        bool IsInRestrictedMode { get; }
        ObservableCollection<ExtendedDownloadedFile> RecentlyChangedFiles { get; }

        /// <summary>
        /// PropertyChanged is declared directly; the interface does not inherit
        /// INotifyPropertyChanged.
        /// </summary>
        event PropertyChangedEventHandler PropertyChanged;
        event EventHandler HideRequested;

        void Subscribe();
        void Unsubscribe();
        void UpdateProperties();
        void Navigate(string uri);
    }
}
