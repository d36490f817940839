/*
 * Message and error event args carry a Handled flag, and extension methods show the message in a
 * dialog titled for shared links through the given UI locator and owner window. The flag limits
 * display to the first caller per args object.
 */
using System;
using System.Windows;
using Dordalor.Client.Resources;
using Dordalor.Client.UI.WPF.ViewModel;

namespace Dordalor.Client.UI.WPF.View.SharedLink.ErrorHandling
{
	public class ErrorEventArgs : MessageEventArgs
	{
		public Exception Exception { get; set; }
	}

	public class MessageEventArgs : EventArgs
	{
		public string Message { get; set; }
		public bool Handled { get; set; }
	}

	public static class ErrorHelper
	{

		public static void DisplayErrorToUser(this ErrorEventArgs errorEventArgs, UILocator uiLocator, Window owner)
		{
			if(errorEventArgs.Handled)
				return;

			// Marked before display so that a later handler given the same args shows nothing.
			errorEventArgs.Handled = true;

			DisplayMessageBox(errorEventArgs, uiLocator, owner);
		}

		public static void DisplayMessageToUser(this MessageEventArgs msgEventArgs, UILocator uiLocator, Window owner)
		{
			if (msgEventArgs.Handled)
				return;

			msgEventArgs.Handled = true;

			DisplayMessageBox(msgEventArgs, uiLocator, owner);
		}

		private static void DisplayMessageBox(MessageEventArgs errorEventArgs, UILocator uiLocator, Window owner)
		{
			uiLocator.ShowDialogMessageWindow(new MessageWindowOptions(errorEventArgs.Message,
				TitleMessages.WindowTitle_SharedLink, owner: owner));
		}
	}
}
