/*
 * Final tutorial slide: Done passes TutorialStep7 to Next, the same call the skip buttons on
 * slides 1, 2 and 5 make, and Back passes it to Previous.
 */
using System.Windows;
using System.Windows.Controls;
using Dordalor.Client.UI.WPF.ViewModel;

namespace Dordalor.Client.UI.WPF.View.Setup
{
    /// <summary>
    /// Interaction logic for TutorialSlide7.xaml
    /// </summary>
    public partial class TutorialSlide7 : UserControl
    {
        public TutorialSlide7(IRegisterViewModel registerViewModel)
        {
            InitializeComponent();

            this.btnDone.Click += (sender, e) => registerViewModel.Next(RegistrationStep.TutorialStep7);
            this.btnBack.Click += (sender, e) => registerViewModel.Previous(RegistrationStep.TutorialStep7);
        }
    }
}
