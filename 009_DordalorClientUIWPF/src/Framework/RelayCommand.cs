using System;
using System.Windows.Input;

namespace Dordalor.Client.UI.WPF.Framework
{
    /// <summary>
    /// Untyped implementation of ICommand. Example of commonly used "object oriented" implementation.
    /// Accepts and expects any parameter type.
    /// </summary>      
    public sealed class RelayCommand : RelayCommand<object>
    {
        public RelayCommand(Action<object> action) : base(action)
        {
            
        }

        public RelayCommand(Action<object> action, Predicate<object> predicate) : base(action, predicate)
        {
            
        }
    }
}
