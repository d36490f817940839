/*
 * Sixth tutorial slide: Done reports TutorialStep6 through Next and Back reports it through
 * Previous; unlike the earlier slides, no skip handler is wired here.
 */
using System.Windows;
using System.Windows.Controls;
using Dordalor.Client.UI.WPF.ViewModel;

namespace Dordalor.Client.UI.WPF.View.Setup
{
    /// <summary>
    /// Interaction logic for TutorialSlide6.xaml
    /// </summary>
    public partial class TutorialSlide6 : UserControl
    {
        public TutorialSlide6(IRegisterViewModel registerViewModel)
        {
            InitializeComponent();

            btnDone.Click += (sender, e) => registerViewModel.Next(RegistrationStep.TutorialStep6);
            btnBack.Click += (sender, e) => registerViewModel.Previous(RegistrationStep.TutorialStep6);
        }
    }
}
