/*
 * Generic delegate for handlers that receive the sender and a RoutedEventArgs typed by T.
 */
using System.Windows;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    public delegate void RoutedEventHandler<T>(object sender, RoutedEventArgs<T> e);
}
