/*
 * Dialog window contract that adds Show and exposes its new-sync-point view model.
 */
using Dordalor.Client.UI.WPF.ViewModel;

namespace Dordalor.Client.UI.WPF.View
{
    public interface INewSyncPointWindow : IDialogWindow
    {
          void Show();

          INewSyncPointViewModel ViewModel { get; }
    }
}
