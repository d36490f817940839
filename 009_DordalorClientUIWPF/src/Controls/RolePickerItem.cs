using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Dordalor.Client.UI.WPF.Controls
{
    /// <summary>
    /// The container RolePicker wraps each of its items in; RolePicker keeps IsSelected in step
    /// with its selection.
    /// </summary>
    internal sealed class RolePickerItem : ContentControl
    {
        public static readonly DependencyProperty IsSelectedProperty =
            Selector.IsSelectedProperty.AddOwner(typeof(RolePickerItem));

        public bool IsSelected
        {
            get => (bool)this.GetValue(IsSelectedProperty);
            set => this.SetValue(IsSelectedProperty, value);
        }
    }
}
