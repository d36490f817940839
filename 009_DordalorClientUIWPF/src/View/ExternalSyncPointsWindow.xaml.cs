using System;
using System.Windows;
using Dordalor.Client.UI.WPF.ViewModel;

namespace Dordalor.Client.UI.WPF.View
{
    /// <summary>
    /// Lists the sync points that sit on external drives, or those of them that were deleted.
    /// </summary>
    public partial class ExternalSyncPointsWindow : Window, IExternalSyncPointsWindow
    {
        /// <summary>
        /// Shows the sync points on external drives, not the deleted ones.
        /// </summary>
        public ExternalSyncPointsWindow(IExternalSyncPointsViewModel viewModel, UILocator uiLocator)
            : this(viewModel, false)
        {
        }

        public ExternalSyncPointsWindow(IExternalSyncPointsViewModel viewModel, bool deletedSyncPoints)
        {
            if (viewModel == null)
            {
                throw new ArgumentNullException(nameof(viewModel));
            }

            InitializeComponent();
            // The view model is put into its mode before it becomes the DataContext, so the
            // bindings read the chosen list from the start.
            viewModel.IsDeleteSyncpointsWindow = deletedSyncPoints;
            // The deleted list and the current list are both held by the view model; this only
            // picks which one the window shows.
            viewModel.SyncPointsListToBeDisplayed = deletedSyncPoints
                ? viewModel.DeletedSyncpointsListOnExternalDrives
                : viewModel.SyncpointsListOnExternalDrives;
            DataContext = viewModel;
        }

        private void OnCloseClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
