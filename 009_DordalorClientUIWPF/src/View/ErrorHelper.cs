/*
 * Extension methods that show a MessageEventArgs or ErrorEventArgs in an OK-only message box
 * titled with the shared-link window title, using an error icon for errors and an information icon
 * for messages. The Handled flag makes each event args be shown at most once, however many
 * handlers pass it here.
 */
using System.Windows;
using Dordalor.Client.UI.WPF.Helpers;
using Dordalor.Client.UI.WPF.Resources;
using Dordalor.Client.UI.WPF.ViewModel;
using ErrorEventArgs = Dordalor.Client.UI.WPF.ViewModel.ErrorEventArgs;

namespace Dordalor.Client.UI.WPF.View
{
    public static class ErrorHelper
    {
        public static void DisplayErrorToUser(this ErrorEventArgs errorEventArgs, Window owner)
        {
            if (errorEventArgs.Handled)
            {
                return;
            }
            
            // Marked before the box is shown, so a second call with the same args returns at once.
            errorEventArgs.Handled = true;
            DisplayMessageBox(errorEventArgs, owner, MessageBoxImage.Hand);
           
        }

        public static void DisplayMessageToUser(this MessageEventArgs msgEventArgs, Window owner)
        {
            if (msgEventArgs.Handled)
            {
                return;
            }

            msgEventArgs.Handled = true;
            DisplayMessageBox(msgEventArgs, owner, MessageBoxImage.Asterisk);
        }

        private static void DisplayMessageBox(MessageEventArgs errorEventArgs, Window owner, MessageBoxImage image)
        {
            // Without an owner the standard MessageBox is used; otherwise MessageBoxEx receives
            // the owner window.
            if (owner == null)
            {
                MessageBox.Show(
                    errorEventArgs.Message,
                    Messages.WindowTitle_SharedLink,
                    MessageBoxButton.OK,
                    image);
            }
            else
            {
                MessageBoxEx.Show(
                    owner,
                    errorEventArgs.Message,
                    Messages.WindowTitle_SharedLink,
                    MessageBoxButton.OK,
                    image);   
            }
        }
    }
}
