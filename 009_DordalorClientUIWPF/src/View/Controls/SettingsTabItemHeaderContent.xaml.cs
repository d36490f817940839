using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Dordalor.Client.UI.WPF.View.Controls
{
    /// <summary>
    /// Interaction logic for SettingsTabItemHeaderContent.xaml
    /// </summary>
    public partial class SettingsTabItemHeaderContent
    {
        /// <summary>
        /// Both icon properties keep their values in this control's Resources under these keys
        /// instead of fields; the keys must stay distinct or one icon overwrites the other.
        /// </summary>
        const string ICON_IMAGESOURCE_KEY = "iconImageSource";
        const string SELECTED_ICON_IMAGESOURCE_KEY = "selectedIconImageSource";

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsTabItemHeaderContent" /> class.
        /// </summary>
        public SettingsTabItemHeaderContent()
        {
            // Must run first: it creates headerTextBlock, which Text reads and writes directly.
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>The text.</value>
        public string Text
        {
            get
            {
                return headerTextBlock.Text;
            }
            set
            {
                headerTextBlock.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets the icon image source.
        /// </summary>
        /// <value>The icon image source.</value>
        public ImageSource IconImageSource
        {
            get
            {
                // Null when nothing is stored under the key or the stored value is not an
                // ImageSource.
                return Resources[ICON_IMAGESOURCE_KEY] as ImageSource;
            }
            set
            {
                // Assigning null stores null under the key; it does not remove the entry.
                Resources[ICON_IMAGESOURCE_KEY] = value;
            }
        }

        /// <summary>
        /// Gets or sets the selected icon image source.
        /// </summary>
        /// <value>The selected icon image source.</value>
        public ImageSource SelectedIconImageSource
        {
            get
            {
                return Resources[SELECTED_ICON_IMAGESOURCE_KEY] as ImageSource;
            }
            set
            {
                Resources[SELECTED_ICON_IMAGESOURCE_KEY] = value;
            }
        }
    }
}
