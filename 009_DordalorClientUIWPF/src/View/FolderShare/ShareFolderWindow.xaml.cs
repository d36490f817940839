/*
 * Hosts the folder-sharing dialog for a ShareFolderViewModel. The view model is initialized during
 * window initialization and released on close. Its CloseRequested event closes the window. Its
 * EditResharingSettingsRequired event is forwarded to the UILocator, which opens the resharing
 * settings window. Keyboard focus goes to the email token input once the window has loaded.
 */
using System;
using System.Windows;

using Dordalor.Client.UI.WPF.Controls;
using Dordalor.Client.UI.WPF.Resources;
using Dordalor.Client.UI.WPF.View.SharedLink.UserControls;
using Dordalor.Client.UI.WPF.ViewModel.FolderShare;

namespace Dordalor.Client.UI.WPF.View.FolderShare
{
    public partial class ShareFolderWindow : Window
    {
        private readonly UILocator uiLocator;
        private readonly ShareFolderViewModel viewModel;

        /// <summary>
        /// Both dependencies are required and are set before InitializeComponent, since
        /// OnInitialized runs within that call.
        /// </summary>
        public ShareFolderWindow(UILocator uiLocator, ShareFolderViewModel shareFolderViewModel)
        {
            this.uiLocator = uiLocator ?? throw new ArgumentNullException(nameof(uiLocator));
            this.viewModel = shareFolderViewModel ?? throw new ArgumentNullException(nameof(shareFolderViewModel));
            InitializeComponent();
            DataContext = this.viewModel;

            Loaded += OnLoaded;
        }

        /// <summary>
        /// Focus is set on Loaded rather than in the constructor because the control has to be in
        /// the visual tree before it can take focus.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            EmailTokenControl.SetFocus();
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            viewModel.Initialize();
            viewModel.EditResharingSettingsRequired += OnEditResharingSettings;
            viewModel.CloseRequested += Close;
        }

        private void OnEditResharingSettings(ResharingSettingsViewModel settings)
        {
            uiLocator.ShowResharingSettingsWindow(settings);
        }

        /// <summary>
        /// Both view model handlers are detached before Uninitialize, so no close or edit request
        /// reaches the closed window.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            viewModel.EditResharingSettingsRequired -= OnEditResharingSettings;
            viewModel.CloseRequested -= Close;
            viewModel.Uninitialize();

            base.OnClosed(e);
        }
    }
}
