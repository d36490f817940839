using System;
using System.Windows;
using System.Windows.Input;
using Dordalor.Client.UI.WPF.ViewModel.ManageFolders;
using Dordalor.Client.UserSettings;

namespace Dordalor.Client.UI.WPF.View.ManageFolders
{
    /// <summary>
    /// The sync points of the account, filtered by the toolbar's options, with the actions on the
    /// selected one. ManageFoldersPresenter opens it and keeps its size and state in the user's
    /// settings.
    /// </summary>
    public partial class ManageFoldersWindow : Window
    {
        private readonly IManageFoldersViewModel viewModel;

        public ManageFoldersWindow(IManageFoldersViewModel viewModel)
        {
            this.viewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
            InitializeComponent();
            DataContext = viewModel;
        }

        /// <summary>
        /// Takes the window's size and state from the settings; values not stored keep the defaults.
        /// </summary>
        public void ImportSettings(ManageFoldersSettings settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            if (settings.WindowSizeX.HasValue)
            {
                Width = settings.WindowSizeX.Value;
            }
            if (settings.WindowSizeY.HasValue)
            {
                Height = settings.WindowSizeY.Value;
            }
            if (settings.WindowIsMaximized == true)
            {
                WindowState = WindowState.Maximized;
            }
        }

        /// <summary>
        /// Stores the window's size (the restored size when maximized) and state in the settings.
        /// </summary>
        public void ExportSettings(ManageFoldersSettings settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings));
            }

            var size = WindowState == WindowState.Normal ? new Size(ActualWidth, ActualHeight) : RestoreBounds.Size;
            settings.WindowSizeX = (int)size.Width;
            settings.WindowSizeY = (int)size.Height;
            settings.WindowIsMaximized = WindowState == WindowState.Maximized;
        }

        private void OnFoldersDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (viewModel.DblClickFolderCommand.CanExecute(null))
            {
                viewModel.DblClickFolderCommand.Execute(null);
            }
        }
    }
}
