/*
 * Code-behind for the machine mapping setup page: edits to the folder and computer name boxes
 * trigger view-model validation, and a folder browser lets the user pick the local folder. A path
 * that cannot be mapped raises an alert dialog. The view model is kept in a field and also serves
 * as the DataContext, and it can ask for the same alert through its OnShowCanNotMapSyncPoints
 * event.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using Dordalor.Client.UI.WPF.ViewModel;
using Dordalor.Client.Sync;

namespace Dordalor.Client.UI.WPF.View.Setup
{
    /// <summary>
    /// Interaction logic for MachineMappingPage.xaml
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Reviewed. Suppression is OK here.")]
    public partial class MachineMappingPage
    {
        private readonly IRegisterViewModel registerViewModel;

        public MachineMappingPage(IRegisterViewModel registerViewModel)
        {
            InitializeComponent();
            // Subscribed before DataContext is set, so the view model can raise the same alert
            // that the browse button shows.
            registerViewModel.OnShowCanNotMapSyncPoints += (sender, e) => this.ShowCanNotMapSyncPointsAlertWindow();
            this.DataContext = this.registerViewModel = registerViewModel;
            this.dordalorFolderLocationTextBox.TextChanged += this.OnDordalorFolderLocationTextBoxTextChanged;
            this.computerNameTextBox.TextChanged += this.OnComputerNameTextBoxTextChanged;
        }

        private void OnDordalorFolderLocationTextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            // Earlier custom errors are cleared first, so each edit is validated afresh and no
            // stale message from either box remains.
            this.registerViewModel.ClearCustomDataErrors();
            this.registerViewModel.ValidateDordalorFolderLocation();
        }

        private void OnComputerNameTextBoxTextChanged(object sender, TextChangedEventArgs e)
        {
            this.registerViewModel.ClearCustomDataErrors();
            this.registerViewModel.ValidateMachineName();
        }

        private void Change_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog fbd = new System.Windows.Forms.FolderBrowserDialog();
            fbd.Description = Dordalor.Client.UI.WPF.Resources.Messages.BrowseDialog_Description;
            if (fbd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The chosen path is stored only when the view model accepts it; otherwise the
                // previous location stays and the alert is shown.
                if (this.registerViewModel.CanMapSyncPointCheck(fbd.SelectedPath))
                {
                    this.registerViewModel.DordalorFolderLocation = PathUtil.AppendSeparator(fbd.SelectedPath);
                }
                else
                {
                    this.ShowCanNotMapSyncPointsAlertWindow();
                }
            }
        }

        private void ShowCanNotMapSyncPointsAlertWindow()
        {
            // The message and status are fixed to the external-drive case for both callers,
            // whatever made the check fail.
            MessageViewModel messageViewModel = new MessageViewModel(registerViewModel.UILocator.Launcher, Dordalor.Client.Resources.Messages.CanMapAtPath_CanNotMapFromExternalDrive_NewSyncPoint, CanMapAtPathStatus.CanNotMapFromExternalDrive);
            var messageDialog = new MessageWindow(messageViewModel);
            messageDialog.ShowDialog();
        }

        private void Next_Click(object sender, RoutedEventArgs e)
        {
            this.registerViewModel.Next(RegistrationStep.MapMachine);
        }
    }
}
