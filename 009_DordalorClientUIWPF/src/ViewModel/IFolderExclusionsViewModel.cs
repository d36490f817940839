/*
 * Disposable view model with an observable collection of subfolders and a window-close request
 * event.
 */
using System;
using System.Collections.ObjectModel;

using Dordalor.Client.UI.WPF.ViewModel.Common;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    public interface IFolderExclusionsViewModel : IDisposable
    {
        ObservableCollection<SubFolderViewModel> SubFolders { get; }

        event EventHandler RequestCloseWindow;
    }
}
