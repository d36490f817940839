/*
 * Command that hands Execute and CanExecute to delegates given at construction, casting the
 * parameter object to T. Without a predicate CanExecute returns true. CanExecuteChanged fires only
 * when RaiseCanExecuteChanged is called, so callers must call it after state the predicate reads
 * has changed.
 */
using System.Windows.Input;

namespace Dordalor.Client.UI.WPF.Framework
{
    public class RelayCommand<T> : IRelayCommand, ICommand
    {
        private readonly System.Action<T> execute;
        private readonly System.Predicate<T> canExecute;

        public RelayCommand(System.Action<T> execute) : this(execute, null)
        { }

        public RelayCommand(System.Action<T> execute, System.Predicate<T> canExecute = null)
        {
            this.execute = execute ?? throw new System.ArgumentNullException("execute");
            this.canExecute = canExecute;
        }

        [System.Diagnostics.DebuggerStepThrough]
        public bool CanExecute(object parameter)
        {
            // The parameter must be a T, or null when T is a reference type; otherwise the cast
            // throws.
            return canExecute == null ? true : canExecute((T)parameter);
        }

        public event System.EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            execute((T)parameter);
        }

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, System.EventArgs.Empty);
        }
    }
}
