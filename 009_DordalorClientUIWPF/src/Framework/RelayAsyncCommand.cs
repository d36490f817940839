/*
 * Command whose work is an async delegate that takes a T. CanExecute runs the optional predicate,
 * Execute starts the task without handing it back, and ExecuteAsync returns the task to callers
 * that await it.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows.Input;
using Dordalor.Client.UI.WPF.Helpers;

namespace Dordalor.Client.UI.WPF.Framework
{
    /// <summary>
    /// Async, reference type oriented implementation of IAsyncCommand
    /// </summary>
    public sealed class RelayAsyncCommand<T> : IAsyncCommand, IRelayCommand, ICommand
    {
        private readonly Predicate<T> canExecute;
        private readonly Func<T, Task> asyncExecute;

        public RelayAsyncCommand(Func<T, Task> asyncExecute, Predicate<T> canExecute = null)
        {
            this.asyncExecute = asyncExecute ?? throw new ArgumentNullException("asyncExecute");
            this.canExecute = canExecute;
        }

        public Task ExecuteAsync(object parameter)
        {
            return ExecuteAsync((T)parameter);
        }

        [DebuggerStepThrough]
        public bool CanExecute(object parameter)
        {
            // With no predicate the command can always run; otherwise the parameter is cast to T,
            // so it must be a T or null.
            return canExecute == null || canExecute((T)parameter);
        }

        public event EventHandler CanExecuteChanged;

        public void RaiseCanExecuteChanged()
        {
            // The handler is copied to a local before the null check, so an unsubscribe in between
            // cannot lead to a call on null.
            var handler = CanExecuteChanged; if (handler != null) handler(this, EventArgs.Empty);
        }

        public async void Execute(object parameter)
        {
            await ExecuteAsync((T)parameter);
        }

        private Task ExecuteAsync(T parameter)
        {
            return asyncExecute(parameter);
        }
    }
}
