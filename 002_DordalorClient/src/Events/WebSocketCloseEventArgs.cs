/*
 * Carries whether a WebSocket connection closed cleanly to handlers of a close event.
 */
using System;

namespace Dordalor.Client.Events
{
    public sealed class WebSocketCloseEventArgs : EventArgs
    {
        public WebSocketCloseEventArgs(bool wasClean)
        {
            WasClean = wasClean;
        }

        public bool WasClean { get; private set; }
    }
}
