using System.Windows;

namespace Dordalor.Client.UI.WPF.Components
{
    /// <summary>
    /// Being a Freezable lets it live in Resources and still take part in bindings. Elements
    /// outside the visual tree can then reach Data through a StaticResource.
    /// </summary>
    public class BindingProxy : Freezable
    {
        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register("Data", typeof(object), typeof(BindingProxy));

        /// <summary>
        /// Freezable requires this to create clones of the proxy.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new BindingProxy();
        }

        public object Data
        {
            get => GetValue(DataProperty);
            set => SetValue(DataProperty, value);
        }
    }
}
