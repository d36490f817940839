using System;
using System.Collections.ObjectModel;
using Dordalor.Client.Sync;
using Dordalor.Client.UI.WPF.Model;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    /// <summary>
    /// Contract for the add-synced-folder view model; implementations are disposable, so owners
    /// must dispose them when the window closes.
    /// </summary>
    public interface INewSyncPointVM : IDisposable
    {
        void AddSyncPoint(SyncPoint syncPoint);

        ObservableCollection<SyncPointToMapModel> SyncPoints { get; }
        ObservableCollection<SyncPointsSizeOnDriveModel> SyncPointsOnDrive { get; } 
        UILocator UILocator { get; }

        bool AllowAcceptMultipleSyncPoints { get; }

        int NumSyncPoints { get; }
        string Title { get; }
        /// <summary>
        /// Raised with the new count so views can refresh without polling NumSyncPoints.
        /// </summary>
        event EventHandler<EventArgs<int>> SyncPointsCountChanged;

        /// <summary>
        /// Status of whether or not new sync point can be synchronized (for disabling buttons etc.)
        /// </summary>
        bool CanSync { get; }

        void Sync();

        /// <summary>
        /// Event for requesting the owning view model to close the window containing this viewmodel.
        /// </summary>
        event Action Close;

        /// <summary>
        /// Carries the new enabled state so the hosting window can enable or disable its controls.
        /// </summary>
        event Action<bool> IsEnabledChanged;
    }
}
