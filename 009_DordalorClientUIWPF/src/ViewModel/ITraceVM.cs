/*
 * Disposable trace view model contract with a Start method and a string-typed log message event.
 */
using System;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    public interface ITraceVM : IDisposable
    {
        event EventHandler<EventArgs<string>> LogMessageReceived;
      void Start();
    }
}
