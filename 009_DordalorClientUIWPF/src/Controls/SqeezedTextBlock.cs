using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Dordalor.Client.UI.WPF.Formatters;

namespace Dordalor.Client.UI.WPF.Controls
{
    /// <summary>
    /// Represents TextBlock that truncates text and applies ellipsis if text doesn't fit block width
    /// <para>
    /// Usually WPF truncates such text with <see cref="TextBlock.TextTrimming"/> dependency property, but 
    /// <b>TextTrimming</b> doesn't work with inlined <see cref="TextBlock"/>s and doesn't apply ellipsis at the end.
    /// In this control <see cref="SourceText"/> stays intact and text that is displayed is trimmed inside.
    /// </para>
    /// </summary>
    /// <example>
    /// Example 1, displaying "hello..." instead of "hello world".
    /// 
    /// <code>
    ///&lt;Controls:SqeezedTextBlock
    ///    Margin="50,0,0,0"
    ///    Padding="5"
    ///    SourceText="hello world" /&gt;
    /// </code>
    /// </example>
    /// <example>
    /// Example 2, 
    /// <para>Suppose we have "Attr1" TextBlock, we want to display "Attr2" whenever "Attr2" is not empty and "Attr1" doesn't fit to its own display.</para>
    /// <para> Sample text: Attr1="La La La La La La La La La La La" Attr2="La La La"</para>
    /// <para> Result: Attr1="La La La La L...", Attr2="La La La"</para>
    ///
    /// <code>
    ///&lt;Grid Width="200" HorizontalAlignment="Left"&gt;
    ///    &lt;Grid.ColumnDefinitions&gt;
    ///        &lt;ColumnDefinition Width="*" /&gt;
    ///        &lt;ColumnDefinition Width="1.8*" /&gt;
    ///        &lt;ColumnDefinition Width="*" /&gt;
    ///    &lt;/Grid.ColumnDefinitions&gt;
    ///    &lt;TextBlock
    ///        Grid.ColumnSpan="2"
    ///        TextTrimming="CharacterEllipsis"
    ///        TextWrapping="NoWrap">
    ///        &lt;Run Text="{Binding Attr1}" /&gt;
    ///    &lt;/TextBlock&gt;
    ///    &lt;TextBlock Grid.Column="1"
    ///        Grid.ColumnSpan="2"
    ///        TextTrimming="CharacterEllipsis"
    ///        TextWrapping="NoWrap"
    ///        Visibility="{Binding
    ///            Path=ActualWidth,
    ///            ElementName=visibilityLookup,
    ///            Converter={Converter:WidthToVisibility Width={Binding Attr2}}}">
    ///        &lt;Run Text="{Binding Attr2}" /&gt;
    ///    &lt;/TextBlock&gt;
    ///&lt;/Grid&gt;
    /// </code>
    ///
    /// <code>
    ///&lt;Grid Width="200" HorizontalAlignment="Left"&gt;
    ///    &lt;Grid.ColumnDefinitions&gt;
    ///        &lt;ColumnDefinition Width="*" /&gt;
    ///        &lt;ColumnDefinition Width="1.8*" /&gt;
    ///        &lt;ColumnDefinition Width="*" /&gt;
    ///    &lt;/Grid.ColumnDefinitions&gt;
    ///    &lt;Controls:SqeezedTextBlock
    ///        SourceText="{Binding Attr1}"
    ///        Grid.ColumnSpan="2" /&gt;
    ///    &lt;Controls:SqeezedTextBlock Grid.Column="1"
    ///        Grid.ColumnSpan="2"
    ///        Visibility="{Binding
    ///            Path=ActualWidth,
    ///            ElementName=visibilityLookup,
    ///            Converter={Converter:WidthToVisibility Width={Binding Attr2}}}"
    ///        SourceText="{Binding Attr2}" /&gt;
    ///&lt;/Grid&gt;
    /// </code>
    /// </example>
    internal sealed class SqeezedTextBlock : TextBlock
    {
        /// <summary>
        /// The display text is derived from SourceText on every change, so SourceText always keeps
        /// the full, untrimmed value.
        /// </summary>
        public static readonly DependencyProperty SourceTextProperty = DependencyProperty.Register(
            nameof(SourceText),
            typeof(string),
            typeof(SqeezedTextBlock),
            new PropertyMetadata(OnSourceTextChanged));

        /// <summary>
        /// Passed to every FormattedText measurement. It is refreshed when the block gets a new
        /// parent and when the DPI changes, so widths are measured at the current scale.
        /// </summary>
        private double pixelsPerDip;

        public string SourceText
        {
            get => (string) GetValue(SourceTextProperty);
            set => SetValue(SourceTextProperty, value);
        }

        /// <summary>
        /// The static callback only forwards to the instance, so the trimming logic can use
        /// instance state.
        /// </summary>
        private static void OnSourceTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((SqeezedTextBlock) d).OnSourceTextChanged(e);
        }

        /// <summary>
        /// Uses the width of the slot the parent gives this block, minus its own margins, as the space available.
        /// Height-only changes are ignored because they do not affect trimming.
        /// </summary>
        private void OnParentSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (e.WidthChanged)
            {
                UpdateText(LayoutInformation.GetLayoutSlot(this).Width - Margin.Left - Margin.Right);
            }
        }

        /// <summary>
        /// Reuses the current laid-out width. Before the first layout this is 0, so the text is cut
        /// back until the parent's first resize recomputes it.
        /// </summary>
        private void OnSourceTextChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateText(ActualWidth);
        }

        /// <summary>
        /// targetWidth comes in including padding and is reduced to the content width first. The
        /// full text is measured once and kept as-is if it fits.
        /// </summary>
        private void UpdateText(double targetWidth)
        {
            targetWidth -= Padding.Left + Padding.Right;

            var sourceText = SourceText ?? string.Empty;
            var text = sourceText;
            var originalLength = text.Length;
            var typeface = new Typeface(
                FontFamily,
                FontStyle,
                FontWeight,
                FontStretch);
            var textFormattingMode = TextOptions.GetTextFormattingMode(this);
            FormattedText formattedText = new FormattedText(
                sourceText,
                CultureInfo.CurrentCulture,
                FlowDirection,
                typeface,
                FontSize,
                Foreground,
                null,
                textFormattingMode,
                pixelsPerDip);

            // Each pass asks for a version limited to originalLength, one less every time. The
            // first pass uses the full length, so the suffix already applies there. The loop stops
            // when the text fits or the length reaches 0. Empty source text never shrinks. If
            // nothing fits, the last attempt is still shown.
            while (formattedText.Width > targetWidth)
            {
                if (originalLength == 0)
                {
                    break;
                }

                text = TextFormatter.Sqeeze(sourceText, originalLength, "...");
                formattedText = new FormattedText(
                    text,
                    CultureInfo.CurrentCulture,
                    FlowDirection,
                    typeface,
                    FontSize,
                    Foreground,
                    null,
                    textFormattingMode,
                    pixelsPerDip);

                originalLength -= 1;
            }

            Text = text;
        }

        protected override void OnVisualParentChanged(DependencyObject oldParent)
        {
            // Detach from the old parent before attaching to the new one, so a moved or removed
            // block stops reacting to its former parent's resizes.
            if (oldParent is FrameworkElement element)
            {
                element.SizeChanged -= OnParentSizeChanged;
            }

            base.OnVisualParentChanged(oldParent);

            // Read after the base call, when the block sits in its new tree.
            pixelsPerDip = VisualTreeHelper.GetDpi(this).PixelsPerDip;

            if (VisualTreeHelper.GetParent(this) is FrameworkElement frameworkElement)
            {
                frameworkElement.SizeChanged += OnParentSizeChanged;
            }
        }

        protected override void OnDpiChanged(DpiScale oldDpi, DpiScale newDpi)
        {
            base.OnDpiChanged(oldDpi, newDpi);
            // Store the new scale before recomputing, since the measurement depends on it.
            pixelsPerDip = newDpi.PixelsPerDip;
            UpdateText(ActualWidth);
        }
    }
}
