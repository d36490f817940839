/*
 * Shows a list of lookup contacts whose size limit, MaxLookupContacts, is a dependency property
 * passed on to the shared link view model, and selects the row under the mouse pointer. The base
 * class holds the view model. Its property callback forwards a new limit only once that view model
 * exists. The Loaded handler reads the view model from DataContext, clears the selection and
 * copies the current limit, so a value set before loading still reaches it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Effects;
using Dordalor.Client.UI.WPF.ViewModel;
using System.Windows.Threading;
using Dordalor.Client.UI.WPF.UIExtensions;

namespace Dordalor.Client.UI.WPF.View
{
    public class EmailLookupUserControl : UserControl
    {
        protected ISharedLinkVM viewModel;

        /// <summary>
        /// The default limit is 10 contacts, and OnMaxLookupContactsChanged runs on every change.
        /// </summary>
        public static readonly DependencyProperty MaxLookupContactsProperty = DependencyProperty.Register("MaxLookupContacts", typeof(int), typeof(EmailLookup), new UIPropertyMetadata(10, OnMaxLookupContactsChanged));


       public int MaxLookupContacts
        {
            get { return (int)GetValue(MaxLookupContactsProperty); }
            set { SetValue(MaxLookupContactsProperty, value); }
        }
       private static void OnMaxLookupContactsChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
       {
           EmailLookupUserControl emailLookupUserControl = o as EmailLookupUserControl;
           // Before Loaded the view model is still null, so the value stays only in the property
           // until the Loaded handler copies it.
           if (emailLookupUserControl.viewModel != null)
           {
               emailLookupUserControl.viewModel.MaxLookupContacts = (int)e.NewValue;
           }
       }

    }

    /// <summary>
    /// Interaction logic for LookupEmailControl.xaml
    /// </summary>
    public partial class EmailLookup : EmailLookupUserControl
    {

        public EmailLookup()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(EmailTokenControl_Loaded);
        }
        void EmailTokenControl_Loaded(object sender, RoutedEventArgs e)
        {
            viewModel = this.DataContext as ISharedLinkVM;
            // Clearing the selection means no contact starts out preselected.
            ContactList.SelectedItem = null;
            viewModel.MaxLookupContacts = MaxLookupContacts;
        }

        /// <summary>
        /// Hit-tests the pointer against ContactList and focuses and selects the row under it, so
        /// the selection follows the mouse; an already selected row returns early and is not
        /// refocused on every move.
        /// </summary>
        private void Border_MouseMouse(object sender, MouseEventArgs e)
        {
            Point pt = e.GetPosition((UIElement)ContactList);
            ListViewItem listViewItem = ContactList.GetContainerAtPoint<ListViewItem>(pt);
            if (listViewItem != null)
            {
                if (listViewItem.IsSelected) return;

                listViewItem.Focus();
                listViewItem.IsSelected = true;
            }
        }


    }
}
