/*
 * A TextBlock whose own Text property passes through shortening and formatting before reaching the
 * displayed text. When Text changes, an over-long value is cut to MaxFileLength by a converter,
 * the full value goes into the tooltip, and an optional Format string wraps the result. Once
 * loaded, the control caps its height at NumberLines lines of its current font.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Dordalor.Client.UI.WPF.Helpers;

namespace Dordalor.Client.UI.WPF.View
{
	/// <summary>
	/// Interaction logic for FolderTextBlockControl.xaml
	/// </summary>
	public partial class FolderTextBlockControl : TextBlock
	{
		public FolderTextBlockControl()
		{
            InitializeComponent();
			// Two lines is the limit unless the markup sets another value; the value is read only
			// once, in the Loaded handler.
			this.NumberLines = 2;
			this.Loaded += this.FolderTextBlock_Loaded;
		}

		private void FolderTextBlock_Loaded(object sender, RoutedEventArgs e)
		{
			// One line's height is measured with a sample string in the first typeface of the font
			// family; with a 16-pixel line and two lines, MaxHeight becomes 32. Later font changes
			// don't re-measure.
			var formattedString = new FormattedText("Test", System.Globalization.CultureInfo.CurrentUICulture, this.FlowDirection, FontFamily.GetTypefaces().First(), this.FontSize, this.Foreground);
			this.MaxHeight = formattedString.Height * NumberLines;            
		}

		public new string Text
		{
			get
			{
				return (string)this.GetValue(TextProperty);
			}
			set
			{
				this.SetValue(TextProperty, value);
			}
		}

        /// <summary>
        /// Hides TextBlock.Text with a separate property so callers set the raw value and
        /// OnTextChanged decides what is shown.
        /// </summary>
        public static readonly new DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(FolderTextBlockControl), new UIPropertyMetadata(string.Empty, OnTextChanged));

		private static void OnTextChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			var control = o as FolderTextBlockControl;
			if (control != null)
			{
				// check if we were set up with a format string
				var format = o.GetValue(FormatProperty) as string;

				var text = e.NewValue as string ?? string.Empty;

				// set tooltip to null in case we are not using it this time
				var maxFileLength = (int)o.GetValue(MaxFileLengthProperty);
                control.ToolTip = null;

				// set tooltip with the full text if needed
				if (maxFileLength > 0 && text.Length > maxFileLength)
				{
					// With MaxFileLength 10 and a 25-character name, the tooltip keeps all 25
					// characters and the converter gets 10 as its parameter. A MaxFileLength of 0,
					// the default, turns trimming off.
					control.ToolTip = text;

					// trim the string to be less than maxFileLength using a converter
					text = new SyncPointNameTrimmingConverter().Convert(text, typeof(string), maxFileLength, System.Globalization.CultureInfo.CurrentUICulture) as string;   
				}

				// Format is applied after trimming, so its literal text doesn't count toward the
				// length limit; only a Text change re-runs this, not a later Format change.
				if (!string.IsNullOrEmpty(format))
				{
					// apply the format
					text = string.Format(format, text);
				}

                ((TextBlock) control).Text = text;

				var formattedString = new FormattedText(text, System.Globalization.CultureInfo.CurrentUICulture, control.FlowDirection, control.FontFamily.GetTypefaces().First(), control.FontSize, control.Foreground);
			}
		}

		public string Format
		{
			get
			{
				return (string)this.GetValue(FormatProperty);
			}
			set
			{
				this.SetValue(FormatProperty, value);
			}
		}

		public static readonly DependencyProperty FormatProperty =
			DependencyProperty.Register("Format", typeof(string), typeof(FolderTextBlockControl), new FrameworkPropertyMetadata(null));

		public int NumberLines
		{
			get
			{
				return (int)this.GetValue(NumberLinesProperty);
			}
			set
			{
				this.SetValue(NumberLinesProperty, value);
			}
		}

		public static readonly DependencyProperty NumberLinesProperty =
			DependencyProperty.Register("NumberLines", typeof(object), typeof(FolderTextBlockControl), new FrameworkPropertyMetadata(null));

		public int MaxFileLength
		{
			get
			{
				return (int)this.GetValue(MaxFileLengthProperty);
			}
			set
			{
				this.SetValue(MaxFileLengthProperty, value);
			}
		}

		public static readonly DependencyProperty MaxFileLengthProperty =
			DependencyProperty.Register("MaxFileLength", typeof(int), typeof(FolderTextBlockControl), new UIPropertyMetadata(0));
	}
}
