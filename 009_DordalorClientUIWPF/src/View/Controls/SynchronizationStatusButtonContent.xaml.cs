using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Dordalor.Client.UI.WPF.View.Controls
{
    /// <summary>
    /// Interaction logic for SynchronizationStatusButtonContent.xaml
    /// </summary>
    public partial class SynchronizationStatusButtonContent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SynchronizationStatusButtonContent" /> class.
        /// </summary>
        public SynchronizationStatusButtonContent()
        {
            // Creates the image and text elements that Image and Text forward to; both are null
            // until this runs.
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the Image source.
        /// </summary>
        /// <value>The image source.</value>
        public ImageSource Image
        {
            get
            {
                // No copy is kept here; the value lives only on the Image element.
                return image.Source;
            }
            set
            {
                image.Source = value;
            }
        }

        /// <summary>
        /// Gets or sets the text of dordalor status.
        /// </summary>
        /// <value>The text.</value>
        public string Text
        {
            get
            {
                return text.Text;
            }
            set
            {
                text.Text = value;
            }
        }
    }
}
