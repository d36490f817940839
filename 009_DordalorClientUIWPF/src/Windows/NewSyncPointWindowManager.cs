using System;
using Retlang.Channels;
using Retlang.Core;
using Dordalor.Client.Rest;
using Dordalor.Client.Sync;
using Dordalor.Client.UI.WPF.View;
using Dordalor.Client.UI.WPF.ViewModel;
using SyncPoint = Dordalor.Client.Sync.SyncPoint;

namespace Dordalor.Client.UI.WPF.Windows
{
    public sealed class NewSyncpointWindowManager : WindowsManager<Type>, INewSyncpointWindowManager
    {
        static readonly Type NEW_SYNC_POINT_WINDOW_TYPE = typeof(NewSyncPointWindow);
        readonly UILocator uiLocator;

        public NewSyncpointWindowManager(int dispatcherThreadId, UILocator uiLocator)
            : base(dispatcherThreadId)
        {
            this.uiLocator = uiLocator;
        }

        /// <summary>
        /// Need to subscribe to syncPointAdded here to avoid situation when the dialog is being shown when the app is starting up.
        /// If we subscribed to syncPointAdded in UILocator, it would break a new user experience as only new sync-points created
        /// by users would not to be visually announced, but all others sync points specified in the user's setup.
        /// </summary>
        public void SubscribeSyncPointEvents()
        {
            uiLocator.Events.SyncPointAdded.Subscribe(uiLocator.Fiber, Show);
            uiLocator.Events.SyncPointModified.Subscribe(uiLocator.Fiber,
                syncPointModified =>
                {
                    // Only a drive sync point that becomes locally mapped is announced again.
                    if (syncPointModified.Original.State.IsDrive() && syncPointModified.Modified.State == SyncPointState.MappedLocally &&
                        syncPointModified.Modified.Capabilities.MappingType == SyncpointMappingType.Local)
                    {
                        ShowWindow(syncPointModified.Modified);
                    }
                });
        }

        void Show(SyncPoint syncPoint)
        {
            if (!NeedToShowWindow(syncPoint))
            {
                return;
            }
            ShowWindow(syncPoint);
        }

        void ShowWindow(SyncPoint syncPoint)
        {
            System.Windows.Window newSyncPointWindow;
            // All new sync points share a single window keyed by its type; later ones are added to
            // the open window's view model.
            if (!TryGetWindow(NEW_SYNC_POINT_WINDOW_TYPE, out newSyncPointWindow))
            {
                var newSyncPointViewModel = new NewSyncPointViewModel(uiLocator, syncPoint, true);
                newSyncPointWindow = new NewSyncPointWindow(newSyncPointViewModel, uiLocator);
            }
            else
            {
                ((INewSyncPointWindow)newSyncPointWindow).ViewModel.AddSyncPoint(syncPoint);
            }
            Show(NEW_SYNC_POINT_WINDOW_TYPE, () => newSyncPointWindow);
        }

        public void ShowDialog(SyncPoint syncPoint)
        {
            // ShowDialog closes any open new-folder window before showing the modal one.
            ShowDialog(NEW_SYNC_POINT_WINDOW_TYPE, () => new NewSyncPointWindow(new NewSyncPointViewModel(uiLocator, syncPoint, false), uiLocator));
        }

        internal bool NeedToShowWindow(SyncPoint syncPoint)
        {
            // Local sync points are never announced when local mapping is disabled, nor any
            // already mapped one.
            if (uiLocator.UISettings.DisableLocalSyncPointMapping && syncPoint.Capabilities.MappingType == SyncpointMappingType.Local)
            {
                return false;
            }
            if (syncPoint.State.IsMappedOrImplicitlyMapped())
            {
                return false;
            }
            return true;
        }
    }
}
