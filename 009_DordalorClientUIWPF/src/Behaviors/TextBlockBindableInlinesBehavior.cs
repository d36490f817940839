/*
 * Lets a binding fill a TextBlock's Inlines collection, which is not a dependency property and so
 * cannot be bound directly. Setting the attached BindableInlines property swaps the block's
 * contents for the new sequence.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;

namespace Dordalor.Client.UI.WPF.Behaviors
{
    internal static class TextBlockBindableInlinesBehavior
    {
        public static readonly DependencyProperty BindableInlinesProperty =
            DependencyProperty.RegisterAttached("BindableInlines", typeof (IEnumerable<Inline>),
                typeof (TextBlockBindableInlinesBehavior), new PropertyMetadata(null, OnBindableInlinesChanged));

        public static IEnumerable<Inline> GetBindableInlines(DependencyObject obj)
        {
            return (IEnumerable<Inline>) obj?.GetValue(BindableInlinesProperty);
        }

        public static void SetBindableInlines(DependencyObject obj, IEnumerable<Inline> value)
        {
            obj?.SetValue(BindableInlinesProperty, value);
        }

        /// <summary>
        /// Runs on every value change, so each new sequence fully replaces the old inlines and is
        /// never appended to them.
        /// </summary>
        private static void OnBindableInlinesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Targets that are not TextBlocks are silently ignored.
            var textBlock = d as System.Windows.Controls.TextBlock;
            if (textBlock != null)
            {
                textBlock.Inlines.Clear();
                // A null value falls back to an empty array, so clearing the binding leaves the
                // block blank instead of failing inside AddRange.
                textBlock.Inlines.AddRange((IEnumerable<Inline>) e.NewValue ?? new Inline[0]);
            }
        }
    }
}
