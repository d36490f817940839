using System;

namespace Dordalor.Client.Threading
{
    /// <summary>The monitor the program runs with: System.Threading.Monitor itself.</summary>
    public class ThreadMonitor : IMonitor
    {
        /// <summary>
        /// Every method requires the caller to hold obj's lock. Otherwise Monitor throws
        /// SynchronizationLockException.
        /// </summary>
        public bool Wait(object obj) => System.Threading.Monitor.Wait(obj);

        public bool Wait(object obj, TimeSpan timeout) => System.Threading.Monitor.Wait(obj, timeout);

        public void PulseAll(object obj) => System.Threading.Monitor.PulseAll(obj);

        public void Pulse(object obj) => System.Threading.Monitor.Pulse(obj);
    }
}
