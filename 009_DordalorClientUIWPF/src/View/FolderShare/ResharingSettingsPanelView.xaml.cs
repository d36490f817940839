/*
 * A user control for resharing settings that picks the root panel's layout direction from the
 * current UI culture.
 */
using System;
using System.Globalization;
using System.Windows.Controls;

namespace Dordalor.Client.UI.WPF.View.FolderShare
{
    public partial class ResharingSettingsPanelView : UserControl
    {
        public ResharingSettingsPanelView()
        {
            InitializeComponent();

            // The check is case-insensitive, so "en-US" gives a horizontal row, while any other
            // culture, such as "en-GB", stacks the panel vertically.
            stackPanelRoot.Orientation = string.Equals(CultureInfo.CurrentCulture.Name, "en-us", StringComparison.OrdinalIgnoreCase) ? Orientation.Horizontal : Orientation.Vertical;
        }
    }
}
