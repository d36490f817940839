using System;
using System.Windows;
using Dordalor.Client.UI.WPF.ViewModel;

namespace Dordalor.Client.UI.WPF.View
{
    /// <summary>
    /// Asks what to exclude from syncing for a file: the file itself, every file of that name or
    /// every file of that type.
    /// </summary>
    public partial class ExcludeFileWindow : Window, IExcludeFileWindow
    {
        private readonly IExcludeFileViewModel viewModel;

        public ExcludeFileWindow(IExcludeFileViewModel viewModel)
        {
            this.viewModel = viewModel ?? throw new ArgumentNullException(nameof(viewModel));
            InitializeComponent();
            DataContext = viewModel;
            switch (viewModel.ExcludeFileType)
            {
                case ExcludeFileType.FileName:
                    fileNameRadioButton.IsChecked = true;
                    break;
                case ExcludeFileType.FileType:
                    fileTypeRadioButton.IsChecked = true;
                    break;
                default:
                    fileOnlyRadioButton.IsChecked = true;
                    break;
            }
        }

        private void OnTypeChecked(object sender, RoutedEventArgs e)
        {
            // Checked fires while InitializeComponent runs, before the view model is set.
            if (viewModel == null)
            {
                return;
            }

            viewModel.ExcludeFileType = sender == fileNameRadioButton ? ExcludeFileType.FileName
                : sender == fileTypeRadioButton ? ExcludeFileType.FileType
                : ExcludeFileType.FileOnly;
        }

        private void OnExcludeClick(object sender, RoutedEventArgs e)
        {
            viewModel.Exclude();
            Close();
        }
    }
}
