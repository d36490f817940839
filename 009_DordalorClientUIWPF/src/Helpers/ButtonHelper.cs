/*
 * Registers an attached CornerRadius property that XAML can set on any Button. No metadata is
 * given, so a button that never sets it reads a zero radius.
 */
namespace Dordalor.Client.UI.WPF.Helpers
{
	using System.Windows;
	using System.Windows.Controls;

	public class ButtonHelper
	{
		public static readonly DependencyProperty CornerRadiusProperty =
			DependencyProperty.RegisterAttached(
				"CornerRadius", typeof (CornerRadius), typeof (ButtonHelper));

		public static CornerRadius GetCornerRadius(Button target)
		{
			return (CornerRadius)target.GetValue(CornerRadiusProperty);
		}

		public static void SetCornerRadius(Button target, CornerRadius value)
		{
			target.SetValue(CornerRadiusProperty, value);
		}

		public ButtonHelper() { }
	}
}
