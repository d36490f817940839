/*
 * Exposes an attached boolean property whose changes switch the element it is set on between two
 * named visual states, without transitions.
 */
using System.Windows;

namespace Dordalor.Client.UI.WPF.View
{
    internal class StateHelper
    {
        internal const string ANIMATED_STATE_NAME = "AnimatedState";
        internal const string NORMAL_STATE_NAME = "NormalState";

        /// <summary>
        /// The default is false, so the callback runs only when the value actually changes, and
        /// setting false on an untouched element does nothing.
        /// </summary>
        public static readonly DependencyProperty IsAnimatedStateProperty = DependencyProperty.RegisterAttached("IsAnimatedState", typeof
    (bool), typeof(StateHelper), new UIPropertyMetadata(false, IsAnimatedStateChanged));

        public static void SetIsAnimatedState(UIElement element, bool value)
        {
            element.SetValue(IsAnimatedStateProperty, value);
        }

        public static bool GetIsAnimatedState(UIElement element)
        {
            return (bool)element.GetValue(IsAnimatedStateProperty);
        }

        internal static void IsAnimatedStateChanged(DependencyObject target, DependencyPropertyChangedEventArgs args)
        {
            if (args.NewValue is bool)
            {
                var value = (bool)args.NewValue;
                // True selects the animated state and false selects the normal one; the final
                // false applies the state immediately instead of playing transitions.
                VisualStateManager.GoToElementState((FrameworkElement)target, value ? ANIMATED_STATE_NAME : NORMAL_STATE_NAME, false);
            }
        }
    }
}
