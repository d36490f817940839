/*
 * Shows an error string inside the errorText element, converted into inlines by InlinesHelper
 * together with the Launcher. Errors and Launcher are dependency properties, and each one's change
 * callback rebuilds the inlines, so they may be set in either order. Content appears only when
 * Errors is non-empty and Launcher is set.
 */
using Dordalor.Client.UI.WPF.Helpers;
using System.Windows;
using System.Windows.Controls;

namespace Dordalor.Client.UI.WPF.View.Setup
{
    public partial class ErrorMessageWithLinksControl : UserControl
    {
        /// <summary>
        /// The default is an empty string, so ErrorsChanged does not run until a different value is
        /// assigned.
        /// </summary>
        public static readonly DependencyProperty ErrorsProperty = DependencyProperty.Register(
             "Errors", typeof(string), typeof(ErrorMessageWithLinksControl), new PropertyMetadata("", ErrorsChanged));

        public static readonly DependencyProperty LauncherProperty = DependencyProperty.Register(
             "Launcher", typeof(ILauncher), typeof(ErrorMessageWithLinksControl), new PropertyMetadata(null, LauncherChanged));

        public ErrorMessageWithLinksControl()
        {
            InitializeComponent();
        }

        public string Errors
        {
            get { return (string)GetValue(ErrorsProperty); }
            set { SetValue(ErrorsProperty, value); }
        }

        public ILauncher Launcher
        {
            get { return (ILauncher)GetValue(LauncherProperty); }
            set { SetValue(LauncherProperty, value); }
        }

        /// <summary>
        /// Rebuilds when the launcher arrives after the text, since conversion needs both values.
        /// </summary>
        private static void LauncherChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ErrorMessageWithLinksControl errorMessageWithLinksControl)
                errorMessageWithLinksControl.SetInlines();
        }

        private static void ErrorsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ErrorMessageWithLinksControl errorMessageWithLinksControl)
            {
                // The tooltip shows the raw text even while no inlines are built, for example
                // while Launcher is still null.
                errorMessageWithLinksControl.errorText.ToolTip = e.NewValue?.ToString();
                errorMessageWithLinksControl.SetInlines();
            }
        }

        private void SetInlines()
        {
            // Clearing first removes old content when the text becomes empty or the launcher is
            // null, and stops repeated changes from appending duplicates.
            errorText.Inlines.Clear();
            if(!string.IsNullOrEmpty(Errors) && Launcher != null)
            {
                var inlines = InlinesHelper.ConvertToInlines(Errors, Launcher);
                errorText.Inlines.AddRange(inlines);
            }
        }
    }
}
