using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Xaml.Behaviors;

namespace Dordalor.Client.UI.WPF.Behaviors
{
    public class AutoSetToolTipBehavior : Behavior<TextBlock>
    {
        protected override void OnAttached()
        {
            base.OnAttached();

            AssociatedObject.Loaded += OnTextBlockLoaded;
            // SizeChangedEventArgs derives from RoutedEventArgs, so the Loaded handler also serves
            // size changes.
            AssociatedObject.SizeChanged += OnTextBlockLoaded;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            AssociatedObject.Loaded -= OnTextBlockLoaded;
            AssociatedObject.SizeChanged -= OnTextBlockLoaded;
        }

        private void OnTextBlockLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            ValidateTextTrimming();
        }

        private void OnTextBlockSizeChanged(object sender, RoutedEventArgs routedEventArgs)
        {
            ValidateTextTrimming();
        }

        private void ValidateTextTrimming()
        {
            var textBlock = AssociatedObject;
            // Only blocks with trimming enabled get a tooltip. It shows the full text when trimmed
            // and is cleared otherwise.
            if (textBlock.TextTrimming != TextTrimming.None)
            {
                var isTextTrimmed = CalculateIsTextTrimmed(textBlock);
                textBlock.ToolTip = isTextTrimmed ? textBlock.Text : null;
            }
        }

        private bool CalculateIsTextTrimmed(TextBlock textBlock)
        {
            var typeface = new Typeface(
                textBlock.FontFamily,
                textBlock.FontStyle,
                textBlock.FontWeight,
                textBlock.FontStretch);

            // MaxTextWidth makes the measured text wrap at the block's width.
            FormattedText formattedText = new FormattedText(
                textBlock.Text,
                Thread.CurrentThread.CurrentCulture,
                textBlock.FlowDirection,
                typeface,
                textBlock.FontSize,
                textBlock.Foreground,
                VisualTreeHelper.GetDpi(textBlock).PixelsPerDip)
                {
                    MaxTextWidth = textBlock.ActualWidth
                };

            // The text counts as trimmed if the wrapped text is taller than the block, or a single
            // word is wider than the block.
            return formattedText.Height > textBlock.ActualHeight
                   || formattedText.MinWidth > formattedText.MaxTextWidth;
        }
    }
}
