/*
 * Shows a dialog for managing the participants of a sync point, bound to a
 * ManageSyncPointParticipantsViewModel. The view model is initialized during window initialization
 * and uninitialized on close. When it asks for resharing settings to be edited, the window hands
 * that settings view model to the UILocator, which opens the separate resharing settings window.
 */
using System;
using System.Windows;

using Dordalor.Client.UI.WPF.ViewModel.FolderShare;

namespace Dordalor.Client.UI.WPF.View.FolderShare
{
    public partial class ManageSyncPointParticipantsWindow : Window
    {
        private readonly UILocator uiLocator;
        private readonly ManageSyncPointParticipantsViewModel viewModel;

        /// <summary>
        /// Both fields are set before InitializeComponent, because OnInitialized runs inside that
        /// call and needs the view model.
        /// </summary>
        public ManageSyncPointParticipantsWindow(UILocator uiLocator, ManageSyncPointParticipantsViewModel viewModel)
        {
            this.uiLocator = uiLocator ?? throw new ArgumentNullException(nameof(uiLocator));
            this.viewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));

            InitializeComponent();

            DataContext = this.viewModel;

            viewModel.CloseRequested += Close;
        }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            viewModel.Initialize();
            viewModel.EditResharingSettingsRequired += OnEditResharingSettings;
        }

        /// <summary>
        /// The settings object comes straight from the view model's event and is passed on
        /// unchanged.
        /// </summary>
        private void OnEditResharingSettings(ResharingSettingsViewModel settings)
        {
            uiLocator.ShowResharingSettingsWindow(settings);
        }

        protected override void OnClosed(EventArgs e)
        {
            viewModel.EditResharingSettingsRequired -= OnEditResharingSettings;
            viewModel.Uninitialize();
            base.OnClosed(e);
        }
    }
}
