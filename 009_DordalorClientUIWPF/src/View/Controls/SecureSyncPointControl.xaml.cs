/*
 * Exposes a SyncPointViewModel as a dependency property so XAML can bind a sync point into the
 * control.
 */
using System.Windows;
using Dordalor.Client.UI.WPF.ViewModel;
using Dordalor.Client.UI.WPF.ViewModel.Common;

namespace Dordalor.Client.UI.WPF.View.Controls
{
    /// <summary>
    /// Interaction logic for SecureSyncPointControl.xaml
    /// </summary>
    public partial class SecureSyncPointControl
    {
        public SecureSyncPointControl()
        {
            this.InitializeComponent();
        }

        public static DependencyProperty SyncPointProperty = DependencyProperty.Register(nameof(SyncPoint), typeof(SyncPointViewModel), typeof(SecureSyncPointControl));

        public SyncPointViewModel SyncPoint
        {
            // The as cast makes a value of any other type read back as null rather than throwing.
            get { return this.GetValue(SyncPointProperty) as SyncPointViewModel; }
            set { this.SetValue(SyncPointProperty, value); }
        }
    }
}
