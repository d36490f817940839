/*
 * A single entry point that takes an AlertMessage to display.
 */
namespace Dordalor.Client.UI.WPF.ViewModel
{
    public interface IAlertManager
    {
        void DisplayAlert(AlertMessage alertMessage);
    }
}
