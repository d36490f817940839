/*
 * Opens the contact list on a given IEmailTokensSource: it becomes the data context, and its
 * UiLocator goes to the search box.
 */
namespace Dordalor.Client.UI.WPF.View.SharedLink.Windows
{
    using System.Windows;

    using Dordalor.Client.UI.WPF.ViewModel;

    /// <summary>
    /// Interaction logic for ContactListWindow.xaml
    /// </summary>
    public partial class ContactListWindow
    {
        public ContactListWindow(IEmailTokensSource shareLinkViewModel)
        {
            this.InitializeComponent();
            this.DataContext = shareLinkViewModel;
            this.SearchTextBox.uiLocator = shareLinkViewModel.UiLocator;
            // Makes the add-emails command re-evaluate whether it can run, now that the view model
            // is bound.
            shareLinkViewModel.AddEmailsCommand.RaiseCanExecuteChanged();
        }
    }
}
