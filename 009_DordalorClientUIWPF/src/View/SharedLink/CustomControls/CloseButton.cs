/*
 * A button that closes whichever window contains it when clicked, finding that window with
 * Window.GetWindow.
 */
using System.Windows;
using System.Windows.Controls;

namespace Dordalor.Client.UI.WPF.View.SharedLink.CustomControls
{
	public class CloseButton : Button
	{
		public CloseButton()
		{
			this.Click += CloseButton_Click;
		}

		void CloseButton_Click(object sender, System.Windows.RoutedEventArgs e)
		{
			var window = Window.GetWindow(this);
			window.Close();
		}
	}
}
