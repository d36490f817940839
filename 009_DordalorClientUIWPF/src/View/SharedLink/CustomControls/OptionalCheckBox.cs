/*
 * A CheckBox that only adds two dependency properties: ReadOnly (default false) and ReadOnlyText
 * (default empty string).
 */
using System.Windows;
using System.Windows.Controls;

namespace Dordalor.Client.UI.WPF.View.SharedLink.CustomControls
{
    public class OptionalCheckBox : CheckBox
    {
        /// <summary>
        /// Nothing in this class reads ReadOnly, so by itself it doesn't stop the box from being
        /// checked.
        /// </summary>
        public static readonly DependencyProperty ReadOnlyProperty = DependencyProperty.Register("ReadOnly", typeof(bool), typeof(OptionalCheckBox), new UIPropertyMetadata(false));

        public bool ReadOnly
        {
            get { return (bool)GetValue(ReadOnlyProperty); }
            set { SetValue(ReadOnlyProperty, value); }
        }

        public static readonly DependencyProperty ReadOnlyTextProperty = DependencyProperty.Register("ReadOnlyText", typeof(string), typeof(OptionalCheckBox), new UIPropertyMetadata(string.Empty));

        public string ReadOnlyText
        {
            get { return (string)GetValue(ReadOnlyTextProperty); }
            set { SetValue(ReadOnlyTextProperty, value); }
        }
    }
}
