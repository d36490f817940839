/*
 * Code-behind for a setup page that binds to the registration view model and puts keyboard focus
 * on the folder list once the page is loaded. The space key toggles the selected folder's check
 * mark when that folder is enabled, and Next asks the view model to move on from the custom sync
 * points step.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;
using Dordalor.Client.UI.WPF.ViewModel;
using Dordalor.Client.UI.WPF.ViewModel.Common;

namespace Dordalor.Client.UI.WPF.View.Setup
{
    /// <summary>
    /// Interaction logic for CustomSyncPointsPage.xaml
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Reviewed. Suppression is OK here.")]
    public partial class CustomSyncPointsPage
    {
        public CustomSyncPointsPage(IRegisterViewModel registerViewModel)
        {
            InitializeComponent();
            DataContext = registerViewModel;
            // Focus waits for Loaded because the list cannot take keyboard focus until the page is
            // in the visual tree.
            Loaded += this.OnCustomSyncPointsPageLoaded;
        }

        private void OnCustomSyncPointsPageLoaded(object sender, RoutedEventArgs e)
        {
            this.listFolders.Focus();
        }

        private void OnListFoldersKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            {
                var listViewItem = this.listFolders.SelectedItem;

                if (listViewItem != null)
                {
                    //ugly but it will do the job. Assumption here is that data binding will push back changes in IsChecked property back to the SyncPointViewToMap item.
                    if (listViewItem is SyncPointViewToMapViewModel item && item.Enabled)
                    {
                        // Disabled items are skipped, so pressing space on one leaves its check
                        // state unchanged.
                        item.IsChecked = !item.IsChecked;
                    }
                }
            }
        }

        /// <summary>
        /// The current step is passed so the view model can decide which step follows it.
        /// </summary>
        private void Next_Click(object sender, RoutedEventArgs e)
        {
            ((IRegisterViewModel)this.DataContext).Next(RegistrationStep.CustomSyncPoints);
        }
    }
}
