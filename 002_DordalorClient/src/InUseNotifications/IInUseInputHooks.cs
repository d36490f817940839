/*
 * Disposable input hooks whose mouse and keyboard events are switched on and off separately.
 */
using System;

namespace Dordalor.Client.InUseNotifications
{
    public interface IInUseInputHooks : IDisposable
    {
        void EnableMouseInputEvents();

        void EnableKeyboardInputEvents();

        void DisableMouseInputEvents();

        void DisableKeyboardInputEvents();
    }
}
