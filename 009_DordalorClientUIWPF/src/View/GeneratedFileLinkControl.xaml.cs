/*
 * A user control that shows a link, passes the clicked URI to Process.Start, and lets its owner
 * show or collapse the email and copy buttons.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace Dordalor.Client.UI.WPF.View
{
	/// <summary>
	/// Interaction logic for GeneratedFileLinkControl.xaml
	/// </summary>
	public partial class GeneratedFileLinkControl : UserControl
	{
		public GeneratedFileLinkControl()
		{
			InitializeComponent();
		}

		// Sends a navigation request to the given URI. 
		private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
		{
			Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
			// Marking the request handled stops it from routing further.
			e.Handled = true;
		}

		public bool AllowEmailButton
		{
			get
			{
				return (bool)GetValue(AllowEmailButtonProperty);
			}
			set
			{
				SetValue(AllowEmailButtonProperty, value);
			}
		}

		/// <summary>
		/// Defaults to true, and the default doesn't fire the callback, so EmailButton stays as the
		/// markup declares until the value changes.
		/// </summary>
		public static readonly DependencyProperty AllowEmailButtonProperty =
			DependencyProperty.Register("AllowEmailButton", typeof(bool), typeof(GeneratedFileLinkControl), new UIPropertyMetadata(true, OnAllowEmailButtonChanged));

		static void OnAllowEmailButtonChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			var control = o as GeneratedFileLinkControl;
			SetVisibility((bool)e.NewValue, control.EmailButton);
		}

		/// <summary>
		/// Write-only and not a dependency property, so it can be set as a plain value but not
		/// bound.
		/// </summary>
		public bool AllowCopyButton
		{
			set
			{
				SetVisibility(value, this.CopyButton);
			}
		}

		static void SetVisibility(bool value, Control control)
		{
		    if (control == null)
		    {
		        return;
		    }

		    if (value)
            {
                control.Visibility = Visibility.Visible;
            }
            else
            {
                // Collapsed rather than hidden, so a switched-off button takes no layout space.
                control.Visibility = Visibility.Collapsed;
            }
        }
	}
}
