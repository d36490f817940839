/*
 * Code-behind for an email entry control with two bindable properties, a message string and a flag
 * for showing contacts. Both bind two-way by default and push to their source on every change. The
 * control hides its email button when it is built. Its contact-list handler opens a modal contact
 * window over the same data context, then returns focus to the embedded token textbox.
 */
using System.Windows;
using System.Windows.Controls;
using Dordalor.Client.UI.WPF.View.SharedLink.Windows;
using Dordalor.Client.UI.WPF.ViewModel;

namespace Dordalor.Client.UI.WPF.View.SharedLink.UserControls
{
    /// <summary>
    /// Interaction logic for EmailControl.xaml
    /// </summary>
    public partial class EmailControl
    {
        public static readonly DependencyProperty EmailMessageProperty =
            DependencyProperty.Register("EmailMessage", typeof (string), typeof (EmailControl),
                new FrameworkPropertyMetadata
                    {
                        BindsTwoWayByDefault = true,
                        DefaultUpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged
                    });


        public static readonly DependencyProperty CanDisplayContactsProperty =
            DependencyProperty.Register("CanDisplayContacts", typeof (bool), typeof (EmailControl),
                new FrameworkPropertyMetadata
                    {
                        BindsTwoWayByDefault = true,
                        DefaultUpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged
                    });

        public EmailControl()
        {
            InitializeComponent();
            // Starts hidden when the control is built, before any binding has applied.
            EmailButton.Visibility = Visibility.Collapsed;
        }


        public string EmailMessage
        {
            get { return (string) GetValue(EmailMessageProperty); }
            set { SetValue(EmailMessageProperty, value); }
        }

        public bool CanDisplayContacts
        {
            get { return (bool) GetValue(CanDisplayContactsProperty); }
            set { SetValue(CanDisplayContactsProperty, value); }
        }

        private void DisplayContactList(object sender, RoutedEventArgs e)
        {
            // The window receives null when the data context does not implement
            // IEmailTokensSource.
            var view = new ContactListWindow(DataContext as IEmailTokensSource);
            view.ShowDialog();
            // Runs only after the contact window closes, because ShowDialog blocks until then.
            EmailTokenControl.TokenizedTextbox.SetFocus();
        }
    }
}
