/*
 * Dialog that shows a new-sync-point view model and lets the user tick enabled folders, either one
 * at a time with Space or all at once. It closes through the not-now button or when the view model
 * raises Close. Closing the window disposes the view model, so the window owns it.
 */
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Dordalor.Client.UI.WPF.ViewModel;
using Dordalor.Client.UI.WPF.ViewModel.Common;

namespace Dordalor.Client.UI.WPF.View
{
    /// <summary>
    /// Interaction logic for SyncAllFoldersWindow.xaml
    /// </summary>
    public partial class SyncAllFoldersWindow
    {
        public SyncAllFoldersWindow(INewSyncPointViewModel newSyncPointViewModel)
        {
            InitializeComponent();
            DataContext = newSyncPointViewModel;

            notNowButton.Click += (sender, e) =>
            {
                Close();
            };

            // Runs for every close path, including the not-now button and the view model's Close
            // event.
            this.Closed += (sender, e) =>
            {
                newSyncPointViewModel.Dispose();
            };

            newSyncPointViewModel.Close += Close;
            Loaded += SyncAllFoldersWindow_Loaded;
        }

        private void SyncAllFoldersWindow_Loaded(object sender, RoutedEventArgs e)
        {
            syncPointsListView.Focus();
        }

        /// <summary>
        /// Checks or unchecks every folder that may be synced.
        /// </summary>
        private void SelectAllCheckBox_Click(object sender, RoutedEventArgs e)
        {
            // Disabled rows keep their state; a null (indeterminate) select-all state counts as
            // unchecked.
            foreach (var item in syncPointsListView.Items.OfType<SyncPointViewToMapViewModel>().Where(vm => vm.Enabled))
            {
                item.IsChecked = selectAllCheckBox.IsChecked == true;
            }
        }

        private void SyncPointsListView_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Space) return;
            
            var item = syncPointsListView.SelectedItem;
            // Only enabled rows toggle, matching the select-all rule.
            if (item != null && item is SyncPointViewToMapViewModel vm && vm.Enabled)
            {
                vm.IsChecked = !vm.IsChecked;
            }
        }
    }
}
