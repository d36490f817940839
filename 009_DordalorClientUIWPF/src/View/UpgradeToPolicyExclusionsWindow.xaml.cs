using System.Windows;
using Dordalor.Client.UI.WPF.ViewModel;

namespace Dordalor.Client.UI.WPF.View
{
    /// <summary>
    /// Tells the user the file type exclusions now come from the company's policy; either button
    /// closes it through the view model's CloseCallback.
    /// </summary>
    public partial class UpgradeToPolicyExclusionsWindow : Window, IUpgradeToPolicyExclusionsWindow
    {
        public UpgradeToPolicyExclusionsWindow(IUpgradeToPolicyExclusionsViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            viewModel.CloseCallback = Close;
        }
    }
}
