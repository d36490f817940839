/*
 * Code-behind for the shared link password view, which holds only the bindable AllowEmailButton
 * flag. The flag is true unless it is set otherwise.
 */
using System.Windows;
using System.Windows.Controls;

namespace Dordalor.Client.UI.WPF.View.SharedLink.UserControls
{
    /// <summary>
    /// Interaction logic for SharedLinkPasswordControl.xaml
    /// </summary>
    public partial class SharedLinkPasswordControl : UserControl
    {
        /// <summary>
        /// Registered under this control's own type, so its value is kept apart from the property
        /// of the same name on GeneratedFileLinkControl.
        /// </summary>
        public static readonly DependencyProperty AllowEmailButtonProperty =
            DependencyProperty.Register("AllowEmailButton",typeof(bool), typeof(SharedLinkPasswordControl),
                new PropertyMetadata(true));
        public SharedLinkPasswordControl()
        {
            InitializeComponent();
        }
        public bool AllowEmailButton
        {
            get { return (bool) GetValue(AllowEmailButtonProperty); }
            set { SetValue(AllowEmailButtonProperty, value); }
        }
    }
}
