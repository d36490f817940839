/*
 * Turns a read-only name into an edit box when the user left-clicks it, but only while the
 * EditEnabled dependency property is true.
 */
using System.Windows;
using System.Windows.Controls;

namespace Dordalor.Client.UI.WPF.View.Controls
{
    public partial class EditableSyncPointName
    {
        /// <summary>
        /// The property is registered without metadata, so EditEnabled starts as false and a click
        /// has no effect until a binding or caller sets it.
        /// </summary>
        public static DependencyProperty EditEnabledProperty = DependencyProperty.Register(nameof(EditEnabled), typeof(bool), typeof(EditableSyncPointName));

        public EditableSyncPointName()
        {
            InitializeComponent();

            this.showTextBlock.MouseLeftButtonDown += (_sender, _e) =>
            {
                // A click while editing is disabled leaves both elements as they are.
                if (this.EditEnabled)
                {
                    this.showTextBlock.Visibility = Visibility.Collapsed;
                    this.editTextBox.Visibility = Visibility.Visible;
                }
            };
        }

        public bool EditEnabled
        {
            get => (bool)this.GetValue(EditableSyncPointName.EditEnabledProperty);
            set => this.SetValue(EditableSyncPointName.EditEnabledProperty, value);
        }
    }
}
