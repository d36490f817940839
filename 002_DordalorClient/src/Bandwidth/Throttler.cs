using System;
using Dordalor.Client.Startup;

namespace Dordalor.Client.Bandwidth
{
    public class Throttler : IThrottler, IInitializable
    {
        private readonly object sync = new object();

        private ServiceLocator serviceLocator;

        private class ThrottleCall
        {
            public DateTime callTime;
            public int sentBytes;
            public ThrottleCall next;
        }

        // This attribute should be out of the history time from one hand
        // and big enough to handle AppRequest retries to eliminate reusability
        // of the same call history object by differenc chunks
        private static readonly TimeSpan MAX_CALL_HISTORY_AGE = TimeSpan.FromSeconds(5);

        private ThrottleCall callHistory;

        private ThrottleCall newestThrottleCall;

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
        }

        public Func<double> BytesPerSecondCallback { get; set; }

        /// <summary>
        /// Holds the lock during the sleep, so concurrent callers are served one at a time.
        /// </summary>
        public void Throttle(int bytesToSend)
        {
            lock (sync)
            {
                var bytesPerSecond = BytesPerSecondCallback();

                // An infinite rate means no limit, so the history is discarded and the next
                // limited call starts fresh.
                if (double.IsPositiveInfinity(bytesPerSecond))
                {
                    callHistory = null;
                    newestThrottleCall = null;
                    return;
                }

                // Drops calls older than the history age from the head; the list stays
                // oldest-first because new calls are always appended at the tail.
                while (callHistory != null && callHistory.callTime + MAX_CALL_HISTORY_AGE < serviceLocator.GetUtcNow())
                {
                    callHistory = callHistory.next;
                }

                // Once the history empties, the tail must be cleared too, so that
                // newestThrottleCall.next is only set while a history exists.
                if (callHistory == null)
                    newestThrottleCall = null;

                var currentTime = serviceLocator.GetUtcNow();
                var thisCall = new ThrottleCall { sentBytes = bytesToSend, callTime = currentTime };

                if (callHistory != null)
                {
                    TimeSpan delay = serviceLocator.GetUtcNow() - callHistory.callTime;

                    var totalSentBytes = 0;
                    var call = callHistory;
                    do
                    {
                        totalSentBytes += call.sentBytes;
                        call = call.next;
                    }
                    while (call != null);

                    // Wait = (bytes already in history + this chunk) / rate, minus the time since
                    // the oldest kept call. Example: 150000 bytes kept, 50000 to send, 100000 B/s,
                    // oldest 1.5 s ago gives 2.0 - 1.5 = 0.5 s.
                    var secondsToWait = (Convert.ToDouble(totalSentBytes + bytesToSend) / bytesPerSecond) - delay.TotalSeconds;
                    if (secondsToWait > 0)
                    {
                        var delayTime = TimeSpan.FromSeconds(secondsToWait);
                        // Because we are in lock we post kind of priority inversion. The new calls
                        // so, do not need to wait for all previous calls to leave this lock and queue the
                        // call information. So the max delay should be even smaller than MAX-CALL_HISTORY_AGE
                        // in order to remove and release all but most recent call records from the chain.
                        if (delayTime.TotalSeconds > 2)
                        {
                            delayTime = TimeSpan.FromSeconds(2);
                        }
                        serviceLocator.Threading.Sleeper.Sleep(delayTime);
                    }

                    // The call is appended only after sleeping, so its timestamp is taken before
                    // the wait.
                    newestThrottleCall.next = thisCall;
                }
                else
                {
                    callHistory = thisCall;
                }

                newestThrottleCall = thisCall;
            }
        }
    }
}
