using System.Windows;

namespace Dordalor.Client.UI.Components
{
    /// <summary>
    /// Attached properties for setting window's size relative to DPI.
    /// </summary>
    internal static class AdaptiveWindowSize
    {
        /// <summary>
        /// Gets the value of the property "DesiredWidth".
        /// </summary>
        public static double? GetDesiredWidth(Window window)
        {
            // The stored value is a nullable double, so null means no desired width was set and
            // the cast yields null rather than throwing.
            return (double?)window.GetValue(DesiredWidthProperty);
        }

        /// <summary>
        /// Gets the value of the property "DesiredHeight".
        /// </summary>
        public static double? GetDesiredHeight(Window window)
        {
            // Returns null when no desired height was attached, since the property is registered
            // as a nullable double with no default.
            return (double?)window.GetValue(DesiredHeightProperty);
        }

        /// <summary>
        /// Gets the value of the property "DesiredMinWidth".
        /// </summary>
        public static double? GetDesiredMinWidth(Window window)
        {
            // Null means no desired minimum width applies; callers must handle the null case
            // before using the value.
            return (double?)window.GetValue(DesiredMinWidthProperty);
        }

        /// <summary>
        /// Gets the value of the property "DesiredMinHeight".
        /// </summary>
        public static double? GetDesiredMinHeight(Window window)
        {
            // Null means no desired minimum height applies; the cast keeps the nullable result.
            return (double?)window.GetValue(DesiredMinHeightProperty);
        }

        /// <summary>
        /// Sets the value of the property "DesiredWidth".
        /// </summary>
        public static void SetDesiredWidth(Window window, double? value)
        {
            // Passing null clears the desired width back to the unset state.
            window.SetValue(DesiredWidthProperty, value);
        }

        /// <summary>
        /// Sets the value of the property "DesiredHeight".
        /// </summary>
        public static void SetDesiredHeight(Window window, double? value)
        {
            // Passing null clears the desired height back to the unset state.
            window.SetValue(DesiredHeightProperty, value);
        }

        /// <summary>
        /// Sets the value of the property "DesiredMinWidth".
        /// </summary>
        public static void SetDesiredMinWidth(Window window, double? value)
        {
            // Passing null leaves the window with no desired minimum width.
            window.SetValue(DesiredMinWidthProperty, value);
        }

        /// <summary>
        /// Sets the value of the property "DesiredMinHeight".
        /// </summary>
        public static void SetDesiredMinHeight(Window window, double? value)
        {
            // Passing null leaves the window with no desired minimum height.
            window.SetValue(DesiredMinHeightProperty, value);
        }

        /// <summary>
        /// Identifies the attached property "DesiredWidthProperty".
        /// </summary>
        public static readonly DependencyProperty DesiredWidthProperty =
            DependencyProperty.RegisterAttached("DesiredWidth", typeof(double?), typeof(AdaptiveWindowSize));

        /// <summary>
        /// Identifies the attached property "DesiredHeightProperty".
        /// </summary>
        public static readonly DependencyProperty DesiredHeightProperty =
            DependencyProperty.RegisterAttached("DesiredHeight", typeof(double?), typeof(AdaptiveWindowSize));

        /// <summary>
        /// Identifies the attached property "DesiredMinWidthProperty".
        /// </summary>
        public static readonly DependencyProperty DesiredMinWidthProperty =
            DependencyProperty.RegisterAttached("DesiredMinWidth", typeof(double?), typeof(AdaptiveWindowSize));

        /// <summary>
        /// Identifies the attached property "DesiredMinHeightProperty".
        /// </summary>
        public static readonly DependencyProperty DesiredMinHeightProperty =
            DependencyProperty.RegisterAttached("DesiredMinHeight", typeof(double?), typeof(AdaptiveWindowSize));
    }
}
