/*
 * Extends IDialogWindow with a ShowDialog that takes an owner window and start location, applied
 * when the implementation is a WPF Window.
 */
using System.Windows;
using Dordalor.Client.UI.WPF.Windows;

namespace Dordalor.Client.UI.WPF.View
{
	public static class DialogWindowExtensions
	{
		#region Methods
		/// <summary>
		///     Shows this window.
		/// </summary>
		public static bool? ShowDialog(this IDialogWindow dialogWindow, Window parentWindow,
		                               WindowStartupLocation startLocation = WindowStartupLocation.CenterOwner)
		{
			var window = dialogWindow as Window;
			// Other implementations fall back to their parameterless ShowDialog, ignoring
			// parentWindow and startLocation.
			return window != null ? window.ShowDialog(parentWindow, startLocation) : dialogWindow.ShowDialog();
		}
		#endregion
	}
}
