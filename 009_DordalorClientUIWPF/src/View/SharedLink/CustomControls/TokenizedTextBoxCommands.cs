/*
 * Shared routed Delete command; it has no handler of its own, so elements act on it through
 * command bindings.
 */
using System.Windows.Input;

namespace Dordalor.Client.UI.WPF.View.SharedLink.CustomControls
{
    public static class TokenizedTextBoxCommands
    {
        private static RoutedCommand deleteCommand = new RoutedCommand();

        public static RoutedCommand Delete
        {
            get { return deleteCommand; }
        }
    }
}
