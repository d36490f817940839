/*
 * Shows the include-file view model in a window that closes whenever the view model raises
 * RequestCloseWindow, and throws on a null view model.
 */
using System;
using System.Windows;
using Dordalor.Client.UI.WPF.ViewModel;

namespace Dordalor.Client.UI.WPF.View
{
	/// <summary>
	/// Interaction logic for IncludeFileWindow.xaml
	/// </summary>
	public partial class IncludeFileWindow
	{
		public IncludeFileWindow(IncludeFileViewModel includeFileViewModel)
		{
			if (includeFileViewModel == null)
				throw new ArgumentNullException("includeFileViewModel");

			InitializeComponent();

			includeFileViewModel.RequestCloseWindow += (sender, e) => Close();
			DataContext = includeFileViewModel;
		}
	}
}
