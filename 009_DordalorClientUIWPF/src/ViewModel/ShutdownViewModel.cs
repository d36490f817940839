using System;
using Dordalor.Client.UI.WPF.Framework;
using Dordalor.Client.UI.WPF.Resources;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    /// <summary>
    /// The window shown while Windows shuts down before sync has finished
    /// (UILocator.ShowShutdownConfirmation): the shutdown manager's message and, where excluded
    /// files were noticed, a way to the sync status window that lists them. 003's Module and
    /// ShutdownView use it.
    /// </summary>
    public class ShutdownViewModel : IErrorDialogViewModel
    {
        public ShutdownViewModel(UILocator uiLocator, string message, bool showExcludedFiles)
        {
            DisplayText = message;
            ShowExcludedFiles = showExcludedFiles;
            ShowExcludedFilesCommand = new RelayCommand<object>(_ => uiLocator.ShowSyncStatusWindow(), _ => ShowExcludedFiles);
            CloseCommand = new RelayCommand<object>(_ => RequestClose?.Invoke(this, EventArgs.Empty));
        }

        public string Title => TitleMessages.ShutdownUI_MainTitle;
        public string DisplayText { get; }
        public bool ShowExcludedFiles { get; }
        public RelayCommand<object> ShowExcludedFilesCommand { get; }
        public RelayCommand<object> CloseCommand { get; }
        public event EventHandler RequestClose;
    }
}
