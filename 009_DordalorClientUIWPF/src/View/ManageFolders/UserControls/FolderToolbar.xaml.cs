/*
 * Code-behind for a toolbar whose actions go through the manage-folders view model in its
 * DataContext: reset clears its filter options, and the search box gets the model's UI locator.
 */
using System.Windows;
using System.Windows.Controls;
namespace Dordalor.Client.UI.WPF.View.ManageFolders.UserControls
{
    public partial class FolderToolbar : UserControl
    {
        public FolderToolbar()
        {
            InitializeComponent();
            this.DataContextChanged += OnDataContextChanged;
        }

        private void OnResetClick(object sender, RoutedEventArgs e)
        {
            (this.DataContext as ViewModel.ManageFolders.IManageFoldersViewModel)?.ResetFilterOptions();
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A DataContext of any other type sets the locator to null.
            this.SearchTextBox.uiLocator = (this.DataContext as ViewModel.ManageFolders.IManageFoldersViewModel)?.UiLocator;
        }
    }
}
