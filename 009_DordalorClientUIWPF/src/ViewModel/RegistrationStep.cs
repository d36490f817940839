/*
 * Setup steps in declared order, from Login and MapMachine through seven tutorial steps to Done.
 */
namespace Dordalor.Client.UI.WPF.ViewModel
{
    public enum RegistrationStep
    {
        Login,
        MapMachine,
        SpecialSyncPoints,
        CustomSyncPoints,
        TutorialStep1,
        TutorialStep2,
        TutorialStep3,
        TutorialStep4,
        TutorialStep5,
        TutorialStep6,
        TutorialStep7,
        Done
    }
}
