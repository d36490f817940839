/*
 * Disposable source of log messages delivered as string events, with a Start method.
 */
using System;

namespace Dordalor.Client.UI.WPF.ViewModel
{
    public interface ITraceViewModel : IDisposable
    {
        event EventHandler<EventArgs<string>> LogMessageReceived;
        void Start();
    }
}
