/*
 * Adds an AutoTooltip attached property that makes a TextBlock show its full text as a tooltip
 * only while the text is cut off. Setting it to true computes the tooltip at once and subscribes
 * to SizeChanged and TargetUpdated so it is recomputed on layout or bound-value changes; setting
 * it to false unsubscribes both.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Dordalor.Client.UI.WPF.Helpers
{
    public class TextBlockHelper
    {
        #region AutoTooltip

        public static readonly DependencyProperty AutoTooltipProperty =
            DependencyProperty.RegisterAttached("AutoTooltip", typeof(bool), typeof(TextBlockHelper),
                new PropertyMetadata(false, OnAutoTooltipPropertyChanged));

        public static void SetAutoTooltip(DependencyObject obj, bool value)
        {
            obj.SetValue(AutoTooltipProperty, value);
        }

        public static bool GetAutoTooltip(DependencyObject obj)
        {
            return (bool)obj.GetValue(AutoTooltipProperty);
        }

        private static void OnAutoTooltipPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is TextBlock c)
            {
                // The callback runs only when the value actually changes, so repeated true
                // settings don't subscribe twice; non-TextBlock targets are ignored.
                if (e.NewValue.Equals(true))
                {
                    ComputeAutoTooltip(c);
                    c.SizeChanged += TextBlock_SizeChanged;
                    // TargetUpdated is raised only for bindings with NotifyOnTargetUpdated set;
                    // other text changes are recomputed only through SizeChanged.
                    c.TargetUpdated += TextBlock_TargetUpdated;
                }
                else
                {
                    c.SizeChanged -= TextBlock_SizeChanged;
                    c.TargetUpdated -= TextBlock_TargetUpdated;
                }
            }
        }

        private static void TextBlock_TargetUpdated(object sender, DataTransferEventArgs e)
        {
            if (sender is TextBlock textBlock)
            {
                ComputeAutoTooltip(textBlock);
            }
        }

        private static void TextBlock_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (sender is TextBlock textBlock)
            {
                ComputeAutoTooltip(textBlock);
            }
        }

        private static void ComputeAutoTooltip(TextBlock textBlock)
        {
            // Measuring with unbounded space makes DesiredSize the full text width plus margin,
            // hence the margin subtraction; an ActualWidth of 0 means not yet laid out and leaves
            // no tooltip.
            textBlock.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            double margin = textBlock.Margin.Left + textBlock.Margin.Right;
            if ((textBlock.ActualWidth != 0) && (textBlock.ActualWidth < textBlock.DesiredSize.Width - margin))
            {
                ToolTipService.SetToolTip(textBlock, textBlock.Text);
            }
            else
            {
                ToolTipService.SetToolTip(textBlock, null);
            }
        }

        #endregion AutoTooltip
    }
}
