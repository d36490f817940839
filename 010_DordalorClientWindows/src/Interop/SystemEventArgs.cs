/*
 * Abstract base for system event data, holding an integer timestamp set once at construction.
 */
using System;

namespace Dordalor.Client.Windows.Interop
{
    public abstract class SystemEventArgs : EventArgs
    {        
        private readonly int timestamp;

        protected SystemEventArgs(int timestamp)
        {
            this.timestamp = timestamp;
        }

        public int Timestamp
        {
            get { return this.timestamp; }
        }
    }
}
