/*
 * Second tutorial slide: Next and Back both pass the slide's own step, TutorialStep2, and the view
 * model works out the target from it and the direction; skip passes TutorialStep7, as the final
 * slide's Done does.
 */
using System.Windows;
using System.Windows.Controls;
using Dordalor.Client.UI.WPF.ViewModel;

namespace Dordalor.Client.UI.WPF.View.Setup
{
    /// <summary>
    /// Interaction logic for TutorialSlide2.xaml
    /// </summary>
    public partial class TutorialSlide2 : UserControl
    {
        public TutorialSlide2(IRegisterViewModel registerViewModel)
        {
            this.InitializeComponent();
            this.btnNext.Click += (sender, e) => registerViewModel.Next(RegistrationStep.TutorialStep2);
            this.btnBack.Click += (sender, e) => registerViewModel.Previous(RegistrationStep.TutorialStep2);
            this.skipTutorial.Click += (sender, e) => registerViewModel.Next(RegistrationStep.TutorialStep7);
        }
    }
}
