/*
 * An ICommand that also exposes its execution as an awaitable Task.
 */
using System.Threading.Tasks;
using System.Windows.Input;

namespace Dordalor.Client.UI.WPF.Helpers
{
    public interface IAsyncCommand : ICommand
    {
        Task ExecuteAsync(object parameter);
    }
}
