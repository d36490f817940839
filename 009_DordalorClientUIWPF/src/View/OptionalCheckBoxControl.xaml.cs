namespace Dordalor.Client.UI.WPF.View
{
    /// <summary>
    /// Interaction logic for OptionalCheckBoxControl.xaml
    /// </summary>
    public partial class OptionalCheckBoxControl : OptionalCheckBox
    {
        /// <summary>
        /// Builds the XAML content defined for this control on top of OptionalCheckBox.
        /// </summary>
        public OptionalCheckBoxControl()
        {
            InitializeComponent();
        }
    }
}
