using System;
using Dordalor.Client.Sync;

namespace Dordalor.Client
{
    /// <summary>
    /// A poller whose poll is a callback: it runs the callback on the fiber at Start and then
    /// every Interval (24 hours for the backup folders), keeping the interval it was given.
    /// </summary>
    public class LongIntervalCallbackPoller : Poller
    {
        private readonly Action callback;

        public LongIntervalCallbackPoller(Action callback)
        {
            this.callback = callback;
        }

        public new void Start()
        {
            base.Start();
        }

        protected override TimeSpan Poll()
        {
            this.callback();
            return TimeSpan.Zero;
        }
    }
}
