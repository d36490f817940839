using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Dordalor.Client.UI.WPF.Helpers
{
    /// <summary>
    /// Marks a field invalid, or valid again, by hand (for fields such as password boxes that have
    /// no binding to validate), so WPF shows its error template on it.
    /// </summary>
    internal static class ValidationHelper
    {
        public static void ValidateField(Control field, bool isValid)
        {
            var binding = BindingOperations.GetBindingExpressionBase(field, FrameworkElement.TagProperty);
            if (isValid)
            {
                if (binding != null)
                {
                    Validation.ClearInvalid(binding);
                }
                return;
            }

            if (binding == null)
            {
                binding = BindingOperations.SetBinding(field, FrameworkElement.TagProperty, new Binding());
            }
            Validation.MarkInvalid(binding, new ValidationError(new ExceptionValidationRule(), binding));
        }
    }
}
