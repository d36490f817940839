/*
 * Hosts a generated file link. Clicking its hyperlink starts a process with the link's absolute
 * URI, and AllowEmailButton is a bindable flag that defaults to true.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace Dordalor.Client.UI.WPF.View.SharedLink.UserControls
{
    /// <summary>
    /// Interaction logic for GeneratedFileLinkControl.xaml
    /// </summary>
    public partial class GeneratedFileLinkControl : UserControl
    {
        public static readonly DependencyProperty AllowEmailButtonProperty =
                DependencyProperty.Register("AllowEmailButton", typeof(bool), typeof(GeneratedFileLinkControl),
                new PropertyMetadata(true));

        public GeneratedFileLinkControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Marks the event handled after the process starts, so the hyperlink does not also try to
        /// navigate by itself.
        /// </summary>
        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }

        public bool AllowEmailButton
        {
            get { return (bool)GetValue(AllowEmailButtonProperty); }
            set { SetValue(AllowEmailButtonProperty, value); }
        }

    }
}
