/*
 * Keeps the email lookup list's selection in step with its data context and the mouse. When the
 * data context changes, the view model is re-read and the selection cleared. When the pointer
 * moves over the border, the list item under it is focused and selected.
 */
namespace Dordalor.Client.UI.WPF.View.SharedLink.UserControls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Dordalor.Client.UI.WPF.UIExtensions;
    using Dordalor.Client.UI.WPF.ViewModel;

    /// <summary>
    /// Interaction logic for EmailLookup.xaml
    /// </summary>
    public partial class EmailLookup
    {
        protected IEmailTokensSource viewModel;

        public EmailLookup()
        {
            this.InitializeComponent();
            this.DataContextChanged += this.EmailTokenControl_DataContextChanged;
        }

        private void EmailTokenControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The as-cast leaves viewModel null when the new data context does not implement
            // IEmailTokensSource.
            this.viewModel = this.DataContext as IEmailTokensSource;
            // Clears any item selected under the previous data context.
            this.ContactList.SelectedItem = null;
        }

        private void Border_MouseMouse(object sender, MouseEventArgs e)
        {
            Point position = e.GetPosition(this.ContactList);
            ListViewItem item = this.ContactList.GetContainerAtPoint<ListViewItem>(position);
            if (item != null)
            {
                // Returning early for an item that is already selected avoids re-focusing it on
                // every mouse event.
                if (item.IsSelected)
                {
                    return;
                }

                item.Focus();
                item.IsSelected = true;
            }
        }
    }
}
