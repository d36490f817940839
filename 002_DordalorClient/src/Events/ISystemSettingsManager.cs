/*
 * A disposable component that attaches to an event source passed as a plain object.
 */
using System;

namespace Dordalor.Client.Events
{
    public interface ISystemSettingsManager : IDisposable
    {
        void AttachToEventSource(object eventSource);
    }
}
