/*
 * Shows a ResharingSettingsViewModel and ends the dialog with a positive result as soon as the
 * view model reports changed settings.
 */
using System.Windows;

using Dordalor.Client.UI.WPF.ViewModel.FolderShare;

namespace Dordalor.Client.UI.WPF.View.FolderShare
{
    public partial class ResharingSettingsWindow : Window
    {
        public ResharingSettingsWindow(ResharingSettingsViewModel viewModel)
        {
            DataContext = viewModel;
            InitializeComponent();

            viewModel.SettingsChanged += OnSettingsChanged;
        }

        /// <summary>
        /// The reported permission and flag are not used here. Setting DialogResult to true closes
        /// a window shown with ShowDialog, so its caller sees success.
        /// </summary>
        private void OnSettingsChanged(SyncPointClientResharingPermission permission, bool notifyOnResharing)
        {
            DialogResult = true;
        }
    }
}
