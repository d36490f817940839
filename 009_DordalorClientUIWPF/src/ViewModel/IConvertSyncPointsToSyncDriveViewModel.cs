/*
 * Disposable view model for a conversion dialog. It holds the list of sync points to convert, a
 * select-all flag, an in-progress flag, a convert command with a public predicate, and a
 * CloseWindow event.
 */
using System;
using System.Collections.ObjectModel;

using Dordalor.Client.UI.WPF.Framework;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    public interface IConvertSyncPointsToSyncDriveViewModel : IDisposable
    {
        event Action CloseWindow;

        bool IsAnySyncPointToConvertSelected { get; }

        IRelayCommand ConvertToSyncDriveCommand { get; }

        ObservableCollection<SyncPointToConvertToSyncDriveViewModel> SyncPointsList { get; }

        /// <summary>
        /// Nullable so a bound WPF CheckBox can show its third, indeterminate state when the value
        /// is null.
        /// </summary>
        bool? IsSelectAllChecked { get; set; }

        bool IsConvertToSyncDriveInProgress { get; set; }

        bool ConvertToSyncDriveCommandPredicate(object parameter);
    }
}
