/*
 * First tutorial slide: Next reports TutorialStep1 to the register view model, which picks the
 * following step, and skip reports TutorialStep7, the same step the last slide's Done reports.
 */
using System.Windows;
using System.Windows.Controls;
using Dordalor.Client.UI.WPF.ViewModel;

namespace Dordalor.Client.UI.WPF.View.Setup
{
    /// <summary>
    /// Interaction logic for TutorialSlide1.xaml
    /// </summary>
    public partial class TutorialSlide1 : UserControl
    {
        public TutorialSlide1(IRegisterViewModel registerViewModel)
        {
            this.InitializeComponent();

            this.btnNext.Click += (sender, e) => registerViewModel.Next(RegistrationStep.TutorialStep1);

            this.skipTutorial.Click += (sender, e) => registerViewModel.Next(RegistrationStep.TutorialStep7);
        }
    }
}
