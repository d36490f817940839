/*
 * Builds the removal dialog's state from a non-null locator and sync point view model, and
 * subscribes to sync point deletions on the UI fiber. A matching deletion raises Close, and
 * RemoveLocalFolder holds the user's choice. Dispose must be called to end the subscription.
 */
using System;
using System.Collections.Generic;
using Dordalor.Client.Sync;
using Dordalor.Client.UI.WPF.Framework;
using Dordalor.Client.UI.WPF.ViewModel.Common;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    /// <summary>
    /// The removal question for one sync point: the user may also remove its local folder. The
    /// dialog closes by itself when the sync point is deleted meanwhile. Written from its callers
    /// (003 Module's DeleteSyncPointWithConfirmation, SyncPointRemovalDialog).
    /// </summary>
    public sealed class SyncPointRemovalViewModel : BindableObject, ISyncPointRemovalViewModel
    {
        /// <summary>
        /// Holds the subscription tokens Dispose ends. It stays empty when uiLocator.Events is
        /// null, and then the dialog never closes on its own.
        /// </summary>
        private readonly List<IDisposable> subscriptions = new List<IDisposable>();
        private bool removeLocalFolder;

        public SyncPointRemovalViewModel(UILocator uiLocator, SyncPointViewModel syncPointViewModel)
        {
            if (uiLocator == null)
                throw new ArgumentNullException(nameof(uiLocator));
            SyncPointViewModel = syncPointViewModel ?? throw new ArgumentNullException(nameof(syncPointViewModel));

            if (uiLocator.Events != null)
            {
                subscriptions.Add(uiLocator.Events.SyncPointDeleted.Subscribe(uiLocator.Fiber, OnSyncPointDeleted));
            }
        }

        public SyncPointViewModel SyncPointViewModel { get; }

        public bool RemoveLocalFolder
        {
            get => removeLocalFolder;
            set => SetValue(ref removeLocalFolder, value);
        }

        public event Action Close;

        /// <summary>
        /// The list is cleared after disposing, so a second Dispose disposes nothing twice.
        /// </summary>
        public void Dispose()
        {
            foreach (var subscription in subscriptions)
            {
                subscription.Dispose();
            }
            subscriptions.Clear();
        }

        private void OnSyncPointDeleted(SyncPoint syncPoint)
        {
            // Matches by Id. A null argument or a missing OriginalSyncPoint never closes the
            // dialog.
            if (syncPoint != null && SyncPointViewModel.OriginalSyncPoint != null && syncPoint.Id == SyncPointViewModel.OriginalSyncPoint.Id)
            {
                Close?.Invoke();
            }
        }
    }
}
