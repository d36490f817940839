/*
 * A CheckBox that adds two dependency properties, ReadOnly (default false) and ReadOnlyText
 * (default empty), for styles or templates to bind to; nothing in this class reads them, so they
 * change no behavior by themselves.
 */
using System.Windows;
using System.Windows.Controls;

namespace Dordalor.Client.UI.WPF.View
{
    public class OptionalCheckBox : CheckBox
    {
        public bool ReadOnly
        {
            get { return (bool)GetValue(ReadOnlyProperty); }
            set { SetValue(ReadOnlyProperty, value); }
        }

        public string ReadOnlyText
        {
            get { return (string)GetValue(ReadOnlyTextProperty); }
            set { SetValue(ReadOnlyTextProperty, value); }
        }

        public static readonly DependencyProperty ReadOnlyProperty =
            DependencyProperty.Register("ReadOnly", typeof(bool), typeof(OptionalCheckBox), new UIPropertyMetadata(false));

        public static readonly DependencyProperty ReadOnlyTextProperty =
            DependencyProperty.Register("ReadOnlyText", typeof(string), typeof(OptionalCheckBox), new UIPropertyMetadata(string.Empty));
    }
}
