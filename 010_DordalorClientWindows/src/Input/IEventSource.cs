/*
 * Disposable source of typed system events, with an on/off switch whose current state IsEnabled
 * reports.
 */
using System;
using Dordalor.Client.Windows.Interop;

namespace Dordalor.Client.Windows.Input
{
    public interface IEventSource<T>
        : IDisposable
        where T : SystemEventArgs
    {
        void Enable();
        void Disable();
        bool IsEnabled { get; }
        event EventHandler<T> EventRaised;
    }
}
