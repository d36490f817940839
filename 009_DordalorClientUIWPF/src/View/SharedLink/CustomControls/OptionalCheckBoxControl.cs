/*
 * Partial WPF control extending OptionalCheckBox; its constructor loads the XAML-defined content.
 */
namespace Dordalor.Client.UI.WPF.View.SharedLink.CustomControls
{
    public partial class OptionalCheckBoxControl : OptionalCheckBox
    {
        public OptionalCheckBoxControl()
        {
            InitializeComponent();
        }
    }
}
