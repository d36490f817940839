/*
 * Opens the share-folder window for a shortcut, a folder path or a sync point, one window per key.
 * A path is first resolved to a sync point through its shortcut; otherwise it is shared as a plain
 * folder. Both routes check sharing permission before anything opens, and both key the window by
 * the original path.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using Dordalor.Client.Cache;
using Dordalor.Client.Sync;
using Dordalor.Client.UI.WPF.Handlers;
using Dordalor.Client.UI.WPF.View.FolderShare;
using Dordalor.Client.UI.WPF.ViewModel.FolderShare;

namespace Dordalor.Client.UI.WPF.Windows
{
    public class ShareFolderWindowsManager : WindowsManager<string>
    {
        readonly UILocator uiLocator;

        public ShareFolderWindowsManager(UILocator uiLocator, int dispatcherThreadId)
            : base(dispatcherThreadId)
        {
            this.uiLocator = uiLocator;
        }

        public async Task ShowAsync(string shortCutOrFolderPath)
        {
            // A shortcut known to the sync service is handled as its sync point, so the sync
            // point's key rules apply.
            var syncPoint = uiLocator.SyncService.GetSyncPointByShortcutPath(shortCutOrFolderPath);
            if (syncPoint != null)
            {
                await ShowAsync(syncPoint);
                return;
            }

            var syncPath = new SyncPath(shortCutOrFolderPath);
            if (!await DisplayShareFolderHandler.CheckCanShareAsync(uiLocator, syncPath))
            {
                return;
            }

            Show(syncPath.CalculateOriginalPath(), () => uiLocator.CreateShareFolderViewModelForPath(syncPath));
        }

        public async Task ShowAsync(SyncPoint syncPoint)
        {
            if (!await DisplayShareFolderHandler.CheckCanShareAsync(uiLocator, syncPoint) )
            {
                return;
            }

            // A sync point without a SyncPath uses its id as the key.
            Show(syncPoint.SyncPath?.CalculateOriginalPath() ?? syncPoint.Id.ToString(),
                () => uiLocator.CreateShareFolderViewModelForSyncPoint(syncPoint));
        }

        /// <summary>
        /// The view model factory runs only when no window is open under the key, so reopening the
        /// same folder does not rebuild anything; a null window is skipped.
        /// </summary>
        protected virtual void Show(string key, Func<ShareFolderViewModel> viewModelCreator)
        {
            if (!TryGetWindow(key, out var shareFolderWindow))
            {
                var viewModel = viewModelCreator();
                shareFolderWindow = uiLocator.CreateShareFolderWindow(viewModel);
            }

            if (shareFolderWindow != null)
            {
                // The lambda returns a Window, so this binds to the base Show, which registers and
                // shows it.
                Show(key, () => shareFolderWindow);
            }
        }

        public static Window CreateShareFolderWindow(UILocator uiLocator, ShareFolderViewModel viewModel)
        {
            // Returns null for a null view model.
            return viewModel != null ? new ShareFolderWindow(uiLocator, viewModel) : null;
        }
    }
}
