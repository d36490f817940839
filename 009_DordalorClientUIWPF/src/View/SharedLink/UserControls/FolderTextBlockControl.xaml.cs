/*
 * Shows a folder or file name in a TextBlock and limits the block's height to a set number of
 * lines once it is loaded. Each change of Text reads the current Format and MaxFileLength,
 * shortens a name that is too long, puts the full name in the tooltip and writes the result to the
 * inherited TextBlock.Text. The Loaded handler measures one line in the current font and
 * multiplies that height by NumberLines.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Dordalor.Client.UI.WPF.Converters;

namespace Dordalor.Client.UI.WPF.View.SharedLink.UserControls
{
    /// <summary>
    /// Interaction logic for FolderTextBlockControl.xaml
    /// </summary>
    public partial class FolderTextBlockControl : TextBlock
    {
        public FolderTextBlockControl()
        {
            InitializeComponent();
            // Sets the default cap of two lines, because NumberLines is registered with a null
            // default.
            NumberLines = 2;

            this.Loaded += FolderTextBlock_Loaded;
        }

        private void FolderTextBlock_Loaded(object sender, RoutedEventArgs e)
        {
            // Measures the height of one line of sample text in the first typeface of the current
            // font, at the control's DPI. For example, a 16-unit line with NumberLines 2 gives a
            // MaxHeight of 32.
            FormattedText formattedText = new FormattedText("Test", 
                System.Globalization.CultureInfo.CurrentUICulture, this.FlowDirection,FontFamily.GetTypefaces().First(),FontSize,Foreground,VisualTreeHelper.GetDpi(this).PixelsPerDip);

            this.MaxHeight = formattedText.Height*NumberLines;

        }

        public static readonly DependencyProperty TextProperty =
        DependencyProperty.Register("Text", typeof(string), typeof(FolderTextBlockControl),
            new UIPropertyMetadata(string.Empty, OnTextChanged));

         public string Text
         {
             get { return (string) GetValue(TextProperty); }
             set { SetValue(TextProperty, value); }
         }
        
        /// <summary>
        /// Runs only when Text changes, so a later change to Format or MaxFileLength shows only at
        /// the next Text change.
        /// </summary>
        private static void OnTextChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
        {
            var thumbTextWithWrap = o as FolderTextBlockControl;
            if (thumbTextWithWrap != null)
            {
                var format = (string) o.GetValue(FormatProperty);
                var text = e.NewValue as string;
                if (text == null)
                {
                    return;
                }
                var maxFileLength = (int) o.GetValue(MaxFileLengthProperty);
                // Clears the tooltip on each change, so a tooltip left by a long name does not
                // stay on a short one.
                thumbTextWithWrap.ToolTip = null;
                // A limit of zero or less turns trimming off. With a limit of 10, a 15-character
                // name is trimmed and its full form goes to the tooltip.
                if (maxFileLength > 0 && text.Length > maxFileLength)
                {
                    thumbTextWithWrap.ToolTip = text;
                    text = new EndTrimmingConverter().Convert(text,maxFileLength, System.Globalization.CultureInfo.CurrentUICulture);
                }
                
                // The trimmed name fills {0} in Format. The cast then writes the inherited
                // TextBlock.Text, because this class's Text hides it and setting that would raise
                // this handler again.
                if (!string.IsNullOrEmpty(format))
                    text = string.Format(format, text);
                ((TextBlock)thumbTextWithWrap).Text = text;
            }
        }

        public static readonly DependencyProperty FormatProperty =
        DependencyProperty.Register("Format", typeof(string), typeof(FolderTextBlockControl), new FrameworkPropertyMetadata(null));
        
        public string Format
        {
            get { return (string)GetValue(FormatProperty); }
            set { SetValue(FormatProperty, value); }
        }

        public static readonly DependencyProperty NumberLinesProperty =
        DependencyProperty.Register("NumberLines", typeof(object), typeof(FolderTextBlockControl), new FrameworkPropertyMetadata(null));
        
        public int NumberLines
        {
            get { return (int)GetValue(NumberLinesProperty); }
            set { SetValue(NumberLinesProperty, value); }
        }

        public static readonly DependencyProperty MaxFileLengthProperty =
        DependencyProperty.Register("MaxFileLength", typeof(int), typeof(FolderTextBlockControl),
            new UIPropertyMetadata(0));

        public int MaxFileLength
        {
            get { return (int)GetValue(MaxFileLengthProperty); }
            set { SetValue(MaxFileLengthProperty, value); }
        }
    }
}
