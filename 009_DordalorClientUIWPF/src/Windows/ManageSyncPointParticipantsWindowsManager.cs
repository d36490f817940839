/*
 * Opens the participant-management window for a sync point, at most one per sync point id, but
 * only after the view model reports whether participants may be viewed; a policy refusal shows a
 * message window instead.
 */
using Dordalor.Client.Sync;
using System;
using System.Threading.Tasks;
using System.Windows;
using Dordalor.Client.UI.WPF.View.FolderShare;
using Dordalor.Client.UI.WPF.ViewModel.FolderShare;

namespace Dordalor.Client.UI.WPF.Windows
{
    public sealed class ManageSyncPointParticipantsWindowsManager : WindowsManager<string>
    {
        readonly UILocator uiLocator;

        public ManageSyncPointParticipantsWindowsManager(UILocator uiLocator, int dispatcherThreadId)
            : base(dispatcherThreadId)
        {
            this.uiLocator = uiLocator;
        }

        public async Task Show(SyncPoint syncPoint)
        {
            var key = syncPoint.Id.ToString();
            var viewModel = new ManageSyncPointParticipantsViewModel(uiLocator, syncPoint);
            // The permission check runs and a view model is built on every call, even when a
            // window for this id already exists and the new view model goes unused.
            var loadParticipantsResult = await viewModel.CanManageParticipants();
            
            if (!TryGetWindow(key, out var manageParticipantsWindow))
            {
                manageParticipantsWindow = uiLocator.CreateManageSyncPointParticipantsWindow(viewModel);
            }

            // With NotAllowedByPolicy nothing goes through Show, not even a window just created
            // above; the message names the sync point by its display name.
            if (loadParticipantsResult.CanViewParticipants == CanViewParticipantsResult.NotAllowedByPolicy)
            {
                uiLocator.ShowMessageWindow(
                    string.Format(Resources.Messages.ShareFolder_CantViewParticipants, syncPoint.DisplayName), Resources.Messages.ShareFolderErrorTitle, null, null);
            }
            else if (manageParticipantsWindow != null)
            {
                Show(key, () => manageParticipantsWindow);
            }
        }

        public static Window CreateManageSyncPointParticipantsWindow(UILocator uiLocator, ManageSyncPointParticipantsViewModel viewModel)
        {
            // Returns null for a null view model; Show is skipped when the window is null.
            return viewModel != null ? new ManageSyncPointParticipantsWindow(uiLocator, viewModel) : null;
        }
    }
}
