/*
 * Immutable data for one keyboard input event. The timestamp goes to SystemEventArgs, while the
 * input type and the WPF Key are kept in read-only fields. The internal constructor lets only this
 * assembly create instances.
 */
using System.Windows.Input;
using Dordalor.Client.Drive.Interop;
using Dordalor.Client.Input;

namespace Dordalor.Client.Windows.Input
{
    public sealed class KeyboardInputEventArgs : SystemEventArgs
    {
        private readonly Key key;
        private readonly KeyboardInputType type;

        internal KeyboardInputEventArgs(int timestamp, KeyboardInputType type, Key key)
            : base(timestamp)
        {
            this.type = type;
            this.key = key;
        }

        public Key Key
        {
            get { return key; }
        }

        public KeyboardInputType Type
        {
            get { return type; }
        }
    }
}
