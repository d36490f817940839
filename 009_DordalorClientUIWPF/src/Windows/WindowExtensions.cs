/*
 * Extension methods that show, raise, swap and modally open WPF windows. They use brief Topmost
 * toggles to get a window in front of others and Activate to give it focus. WindowsManager uses
 * ShowAndActivate for new windows, BringWindowToTop for existing ones and ShowDialogActivated for
 * modal ones.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;

namespace Dordalor.Client.UI.WPF.Windows
{
    public static class WindowExtensions
    {
        internal static void ShowAndActivate(this Window window)
        {
           var checkIfWindowsSeven = Environment.OSVersion.Version >= new Version(6, 1); // Windows 7 and above
            if (checkIfWindowsSeven)
            {
                // Being topmost while Show runs puts the window in front; clearing it right after
                // lets other windows cover it again.
                window.Topmost = true;
            }

            window.Show();

            if (checkIfWindowsSeven)
            {
                window.Topmost = false;
            }

            window.Activate();
        }

        /// <summary>
        /// Trick to force a window to front - with BM-WIN-7-BUG not able to bring a window to top
        /// </summary>       
        public static void BringWindowToTop(this Window window)
        {
            if (window == null)
            {
                throw new ArgumentNullException(nameof(window));
            }

            // Setting and then clearing Topmost raises the window above others and leaves it an
            // ordinary window afterwards.
            window.Topmost = true;
            window.Topmost = false;
        }

        public static void ToggleWindows(this Window oldWindow, Window newWindow, bool closeBeforeShowing = true)
        {
            if (oldWindow == null)
            {
                throw new ArgumentNullException(nameof(oldWindow));
            }

            if (newWindow == null)
            {
                throw new ArgumentNullException(nameof(newWindow));
            }

            // Modeless swap: the new window takes the old one's top-left position, and the old one
            // closes before the new one appears.
            if (closeBeforeShowing)
            {
                newWindow.WindowStartupLocation = WindowStartupLocation.Manual;
                newWindow.Left = oldWindow.Left;
                newWindow.Top = oldWindow.Top;
                oldWindow.Close();
                newWindow.Show();
            }
            else
            {
                // Modal swap: the new window is centered on the old one as its owner, and the old
                // one closes only after the dialog returns.
                newWindow.Owner = oldWindow;
                newWindow.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                newWindow.ShowDialog();
                oldWindow.Close();
            }
        }

        public static bool? ShowDialog(this Window dialogWindow, Window parentWindow, WindowStartupLocation startLocation = WindowStartupLocation.CenterOwner)
        {
            if (dialogWindow == null)
            {
                throw new ArgumentNullException(nameof(dialogWindow));
            }

            dialogWindow.Owner = parentWindow ?? throw new ArgumentNullException(nameof(parentWindow));
            dialogWindow.WindowStartupLocation = startLocation;
            // While the dialog is open, activating the parent passes focus back to the dialog; the
            // finally removes the handler even if ShowDialog throws, so it never outlives the
            // call.
            EventHandler activateDialog = (sender, e) => dialogWindow.Activate();
            parentWindow.Activated += activateDialog;

            try
            {
                return dialogWindow.ShowDialog();
            }
            finally
            {
                parentWindow.Activated -= activateDialog;
            }
        }
        
        public static bool? ShowDialogActivated(this Window dialogWindow)
        {
            if (dialogWindow == null)
            {
                throw new ArgumentNullException(nameof(dialogWindow));
            }

            dialogWindow.Loaded += DialogWindowLoaded;
            return dialogWindow.ShowDialog();
        }

        private static void DialogWindowLoaded(object sender, RoutedEventArgs e)
        {
            var dialogWindow = (Window)sender;
            dialogWindow.BringWindowToTop();
            // Unsubscribing by the same static method means a later Loaded does not raise the
            // window again.
            dialogWindow.Loaded -= DialogWindowLoaded;
        }
    }
}
