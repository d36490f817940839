/*
 * Fifth tutorial slide, which, unlike the first two, also uses the register view model as its
 * DataContext. Next and Back pass the slide's own step, TutorialStep5, and skip jumps ahead by
 * passing TutorialStep7.
 */
using System.Windows;
using System.Windows.Controls;
using Dordalor.Client.UI.WPF.ViewModel;

namespace Dordalor.Client.UI.WPF.View.Setup
{
    /// <summary>
    /// Interaction logic for TutorialSlide5.xaml
    /// </summary>
    public partial class TutorialSlide5 : UserControl
    {
        public TutorialSlide5(IRegisterViewModel registerViewModel)
        {
            InitializeComponent();
            DataContext = registerViewModel;
            btnNext.Click += (sender, e) => registerViewModel.Next(RegistrationStep.TutorialStep5);
            btnBack.Click += (sender, e) => registerViewModel.Previous(RegistrationStep.TutorialStep5);
            skipTutorial.Click += (sender, e) => registerViewModel.Next(RegistrationStep.TutorialStep7);
        }
    }
}
