/*
 * Event arguments holding a list of threads that starts empty, never null.
 */
namespace Dordalor.Client.Events
{
    using System;
    using System.Collections.Generic;
    using System.Threading;

    public class ExitEventArgs : EventArgs
    {
        public List<Thread> Threads { get; } = new List<Thread>();
    }
}
