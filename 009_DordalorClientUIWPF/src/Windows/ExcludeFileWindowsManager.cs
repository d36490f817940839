/*
 * Opens the exclude-file window for a path and uses that path string as the base window manager's
 * key. Before showing anything it asks the sync service whether the path can be mapped and
 * excluded. A path on an external drive gets an alert, which takes precedence over the exclusion
 * check. A path that cannot be excluded by same-name files gets the service's own message. In all
 * other cases the window is created through its factory.
 */
using System.Windows;

using Dordalor.Client.Exclude;
using Dordalor.Client.Sync;
using Dordalor.Client.UI.WPF.View;
using Dordalor.Client.UI.WPF.ViewModel;

namespace Dordalor.Client.UI.WPF.Windows
{
    public sealed class ExcludeFileWindowsManager : WindowsManager<string>
    {
        private readonly UILocator uiLocator;

        public ExcludeFileWindowsManager(UILocator uiLocator, int dispatcherThreadId) : base(dispatcherThreadId)
        {
            this.uiLocator = uiLocator;
        }

        public void Show(string path)
        {
            var canMap = uiLocator.SyncService.CanAdd(path, out SyncPoint _);
            var canExclude = uiLocator.SyncService.CanExclude(path, ExclusionType.FilesWithSameName);
            if (canMap == CanMapAtPathStatus.CanNotMapFromExternalDrive)
            {
                uiLocator.ShowCanNotAddSyncPointAlertWindow(Dordalor.Client.Resources.Messages.CanMapAtPath_CanNotMapFromExternalDrive, canMap);
            }
            else if (canExclude != CanExcludePath.True)
            {
                uiLocator.SyncService.DisplayCanNotExcludeInFoldersToMapLocation(path);
            }
            else
            {
                this.Show(path, () => new ExcludeFileWindow(uiLocator.CreateExcludeFileViewModel(path)));
            }
        }
    }
}
