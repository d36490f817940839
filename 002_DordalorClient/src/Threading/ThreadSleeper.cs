using System;
using System.Threading;

namespace Dordalor.Client.Threading
{
    /// <summary>The sleeper the program runs with: the calling thread waits out the timeout.</summary>
    public class ThreadSleeper : ISleeper
    {
        public void Sleep(TimeSpan timeout)
        {
            Thread.Sleep(timeout);
        }
    }
}
