using System;
using Dordalor.Client.Sync;
using Dordalor.Client.UI.WPF.ViewModel.Common;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    /// <summary>
    /// One row of the convert-to-sync-drive list: a sync point the user can check for conversion.
    /// </summary>
    public class SyncPointToConvertToSyncDriveViewModel : SyncPointViewModel
    {
        private bool isChecked;

        public SyncPointToConvertToSyncDriveViewModel(UILocator uiLocator, SyncPoint syncPoint)
            : base(uiLocator, syncPoint)
        {
        }

        public event Action<SyncPointToConvertToSyncDriveViewModel, bool> ItemCheckedChanged;

        public bool IsChecked
        {
            get { return this.isChecked; }
            set { this.SetValue(ref this.isChecked, value, () => this.ItemCheckedChanged?.Invoke(this, this.isChecked)); }
        }

        /// <summary>
        /// Disposing it ends the row's event subscriptions (those of the sync point view model).
        /// </summary>
        public IDisposable Subscriber => this;
    }
}
