/*
 * Error dialog view model that also exposes a boolean confirmation result.
 */
namespace Dordalor.Client.UI.WPF.ViewModel
{
    public interface IConfirmationViewModel : IErrorDialogViewModel
    {
        bool ConfirmationResult { get; }
    }
}
