/*
 * An event source over SystemEventArgs types that can be enabled, disabled and disposed, and
 * raises EventRaised.
 */
using System;
using Dordalor.Client.Drive.Interop;

namespace Dordalor.Client.Input
{
    public interface IEventSource<T> : IDisposable where T : SystemEventArgs
    {
        void Enable();

        void Disable();

        bool IsEnabled { get; }

        event EventHandler<T> EventRaised;
    }
}
