/*
 * Binds a low-free-space warning window to its view model, closing it when the view model raises
 * RequestClosePresenter or Cancel is clicked.
 */
using System;
using Dordalor.Client.UI.WPF.ViewModel;

namespace Dordalor.Client.UI.WPF.View
{
	public partial class LowFreeSpaceOnFavoriteWindow
	{
		public LowFreeSpaceOnFavoriteWindow(ILowFreeSpaceOnFavoriteViewModel viewModel)
		{
			if (viewModel == null)
				throw new ArgumentNullException("viewModel");

			this.InitializeComponent();
			this.DataContext = viewModel;
			viewModel.RequestClosePresenter += () => this.Close();
		}

		private void Cancel_Click(object sender, System.Windows.RoutedEventArgs e) => this.Close();
	}
}
