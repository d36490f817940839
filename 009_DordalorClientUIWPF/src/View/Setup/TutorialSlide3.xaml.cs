/*
 * Wires the third tutorial slide's buttons to the registration view model: Next and Back pass
 * TutorialStep3 so the view model moves forward or back from that step, and Skip passes
 * TutorialStep7 to Next to jump past the remaining slides.
 */
using System.Diagnostics.CodeAnalysis;
using Dordalor.Client.UI.WPF.ViewModel;

namespace Dordalor.Client.UI.WPF.View.Setup
{
    /// <summary>
    /// Interaction logic for TutorialSlide3.xaml
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Reviewed. Suppression is OK here.")]
    public partial class TutorialSlide3
    {
        public TutorialSlide3(IRegisterViewModel registerViewModel)
        {
            InitializeComponent();
            btnNext.Click += (sender, e) => registerViewModel.Next(RegistrationStep.TutorialStep3);
            btnBack.Click += (sender, e) => registerViewModel.Previous(RegistrationStep.TutorialStep3);
            skipTutorial.Click += (sender, e) => registerViewModel.Next(RegistrationStep.TutorialStep7);
        }
    }
}
