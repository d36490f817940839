/*
 * Rate limiter for outgoing bytes: Throttle sleeps the caller so that the bytes sent within a
 * rolling window of about five seconds stay under the rate returned by BytesPerSecondCallback.
 * Past calls form a singly linked list from callHistory, the oldest, to newestThrottleCall, the
 * tail, and one lock guards it. Initialize and the callback must both be set before Throttle is
 * called.
 */
using System;

namespace Dordalor.Client.Threading
{
    public class Throttler : IThrottler
    {
        private ServiceLocator serviceLocator;

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
        }

        private readonly object sync = new object();

        public Func<double> BytesPerSecondCallback { get; set; }

        public void Throttle(int bytesToSend)
        {
            double maxBytesPerSecond;

            lock (sync)
            {
                maxBytesPerSecond = BytesPerSecondCallback();
                // An infinite limit turns throttling off and discards the history, so a later
                // finite limit starts from an empty window.
                if (Double.IsPositiveInfinity(maxBytesPerSecond))
                {
                    // No throttling needed.
                    callHistory = null;
                    newestThrottleCall = null;
                    return;
                }

                // Drops calls older than MAX_CALL_HISTORY_AGE from the head; the list is in time
                // order, so stopping at the first recent call is enough.
                while (null != callHistory && callHistory.callTime + MAX_CALL_HISTORY_AGE < serviceLocator.GetUtcNow())
                {
                    callHistory = callHistory.next;
                }

                if(null == callHistory)
                {
                    newestThrottleCall = null;
                }

                var currentCall = new ThrottleCall()
                {
                    sentBytes = bytesToSend,
                    callTime = serviceLocator.GetUtcNow()
                };

                if (null != callHistory)
                {
                    var timeElapsedSinceThrottleCall = serviceLocator.GetUtcNow() - callHistory.callTime;

                    var totalBytesSentPreviously = 0;

                    var oldPtr = callHistory;
                    do
                    {
                        totalBytesSentPreviously += oldPtr.sentBytes;
                        oldPtr = oldPtr.next;
                    } while( null != oldPtr);

                    var totalBytesSent = totalBytesSentPreviously + bytesToSend;

                    // The sleep is the time the window's bytes should take at the limit, minus the
                    // time since the oldest kept call. For example, 3000 bytes in history plus
                    // 1000 new at 1000 B/s, with the oldest call 1.5 s ago, gives 4 − 1.5 = 2.5 s,
                    // which is capped to 2 s.
                    var secondsToSleep = Convert.ToDouble(totalBytesSent) / maxBytesPerSecond - timeElapsedSinceThrottleCall.TotalSeconds;

                    if (secondsToSleep > 0)
                    {
                        var sleepCappedTimeSpan = TimeSpan.FromSeconds(secondsToSleep);
                        if (sleepCappedTimeSpan.TotalSeconds > 2)
                        {
                            // Cap sleep time at 2 seconds in case of potential bug in which we can end up asking to 
                            // sleep very large amount of time.
                            sleepCappedTimeSpan = TimeSpan.FromSeconds(2);
                        }

                        serviceLocator.Threading.Sleeper.Sleep(sleepCappedTimeSpan);
                    }

                    // Appends after the current tail; the new call becomes the tail just below.
                    newestThrottleCall.next = currentCall;
                }
                else
                {
                    callHistory = currentCall;
                }

                newestThrottleCall = currentCall;
            }
        } 

        private class ThrottleCall
        {
            public DateTime callTime;
            public int sentBytes;
            public ThrottleCall next = null;
        }

        private static readonly TimeSpan MAX_CALL_HISTORY_AGE = TimeSpan.FromSeconds(5);

        private ThrottleCall callHistory = null;

        private ThrottleCall newestThrottleCall = null;
    }
}
