/*
 * Routed event arguments that carry one typed payload alongside the routed event, which handlers
 * along the route can read or replace.
 */
using System.Windows;

namespace Dordalor.Client.UI.WPF.View.SharedLink
{
    public class RoutedEventArgs<T> : RoutedEventArgs
    {
        private T _templatedObject;

        public RoutedEventArgs(T arg, RoutedEvent e) : base(e)
        {
            _templatedObject = arg;
        }

        public T TemplatedObject
        {
            get { return _templatedObject; }
            set { _templatedObject = value; }
        }
    }
}
