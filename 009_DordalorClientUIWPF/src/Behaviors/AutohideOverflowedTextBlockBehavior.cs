using System.Windows;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;

namespace Dordalor.Client.UI.WPF.Behaviors
{
    internal sealed class AutohideOverflowedTextBlockBehavior : Behavior<TextBlock>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.SizeChanged += OnSizeChanged;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.SizeChanged -= OnSizeChanged;
            base.OnDetaching();
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs args)
        {
            // Measuring with unbounded space yields the text's natural width. The block is
            // hidden when its laid-out width is narrower than that.
            AssociatedObject.Measure(new Size(double.MaxValue, double.MaxValue));
            AssociatedObject.Visibility = AssociatedObject.ActualWidth < AssociatedObject.DesiredSize.Width
                ? Visibility.Hidden
                : Visibility.Visible;
        }
    }
}
