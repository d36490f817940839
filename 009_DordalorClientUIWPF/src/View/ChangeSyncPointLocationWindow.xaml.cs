/*
 * Shows a dialog bound to the given sync-point location view model, where only the OK button makes
 * ShowDialog return true.
 */
using System.ComponentModel;
using System.Windows;
using Dordalor.Client.UI.WPF.ViewModel;

namespace Dordalor.Client.UI.WPF.View
{
	/// <summary>
	/// Interaction logic for ChangeSyncPointLocationWindow.xaml
	/// </summary>
	public partial class ChangeSyncPointLocationWindow
	{
		public ChangeSyncPointLocationWindow(ChangeSyncPointLocationViewModel syncPointViewToMapViewModel)
		{
			InitializeComponent();
			DataContext = syncPointViewToMapViewModel;

			if (DesignerProperties.GetIsInDesignMode(this))
				return;

			this.cancelButton.Click += (sender, e) => Close();
			this.okButton.Click += (s, e) =>
			{
				// Set before Close so ShowDialog reports true; Cancel leaves it unset, so
				// ShowDialog returns false.
				this.DialogResult = true;
				Close();
			};
		}
	}
}
