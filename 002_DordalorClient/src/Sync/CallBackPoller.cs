using System;

namespace Dordalor.Client.Sync
{
    /// <summary>
    /// A poller whose poll is a callback: it returns the next interval, or zero to keep the
    /// current one.
    /// </summary>
    public class CallBackPoller : Poller
    {
        private readonly Func<TimeSpan> callBack;

        public CallBackPoller(Func<TimeSpan> callBack)
        {
            if (callBack == null)
                throw new ArgumentNullException("callBack");
            this.callBack = callBack;
        }

        /// <summary>
        /// Polls at once on the poller's fiber, then on the interval.
        /// </summary>
        public void StartPolling()
        {
            Start();
        }

        protected override TimeSpan Poll()
        {
            return callBack();
        }
    }
}
