/*
 * Hosts the folder-to-sync-drive view model in a draggable window whose lifetime brackets the view
 * model's: Initialize and the CloseWindow subscription run on initialization, and both are undone
 * on close.
 */
using System;
using System.Windows.Input;
using Dordalor.Client.UI.WPF.ViewModel;

namespace Dordalor.Client.UI.WPF.View
{
	/// <summary>
	/// Interaction logic for ConvertFolderToSyncDriveWindow.xaml
	/// </summary>
	public partial class ConvertFolderToSyncDriveWindow
	{
		private readonly ConvertFolderToSyncDriveViewModel viewModel;

		public ConvertFolderToSyncDriveWindow(ConvertFolderToSyncDriveViewModel viewModel)
		{
			if (viewModel == null)
				throw new ArgumentNullException("viewModel");
			this.viewModel = viewModel;

			this.InitializeComponent();
			this.DataContext = viewModel;
		}

		/// <summary>
		/// A left-button press that reaches the window starts dragging it.
		/// </summary>
		private void Window_MouseDown(object sender, MouseButtonEventArgs e)
		{
			if (e.ChangedButton == MouseButton.Left)
				DragMove();
		}

		protected override void OnInitialized(EventArgs e)
		{
			base.OnInitialized(e);
			this.viewModel.Initialize();
			viewModel.CloseWindow += Close;
		}

		protected override void OnClosed(EventArgs e)
		{
			// Unsubscribing before Uninitialize stops the view model from closing this already
			// closed window.
			viewModel.CloseWindow -= Close;
			viewModel.Uninitialize();
			base.OnClosed(e);
		}
	}
}
