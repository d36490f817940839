using System;
using System.Windows;
using Dordalor.Client.UI.WPF.ViewModel;

namespace Dordalor.Client.UI.WPF.View
{
    /// <summary>
    /// Lists the nested sync points to migrate; OK saves the choice and closes with true when the
    /// view model could save it.
    /// </summary>
    public partial class MigrateNestedSyncPointsWindow : Window, IMigrateNestedSyncPointsWindow
    {
        private readonly IMigrateNestedSyncPointsViewModel viewModel;

        public MigrateNestedSyncPointsWindow(UILocator uiLocator, IMigrateNestedSyncPointsViewModel viewModel)
        {
            this.viewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
            InitializeComponent();
            DataContext = viewModel;
        }

        private void OnSaveClick(object sender, RoutedEventArgs e)
        {
            if (viewModel.Save())
            {
                DialogResult = true;
            }
        }
    }
}
