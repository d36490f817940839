using System.Windows.Input;

namespace Dordalor.Client.UI.WPF.Framework
{
    /// <summary>
    /// A command whose owner tells the view when its CanExecute result may have changed.
    /// </summary>
    public interface IRelayCommand : ICommand
    {
        void RaiseCanExecuteChanged();
    }
}
