/*
 * Limits how many calls may pass within a rolling time window. Each permitted call uses one of
 * Occurrences slots and records when that slot frees, at now plus TimeWindow. ShouldThrottle
 * either grants a slot and returns false, or returns true with the time until the stored next
 * check; SessionThrottler sleeps that long and asks again. Expired slots are reclaimed lazily, and
 * all state changes under one lock.
 */
using System;
using System.Collections.Generic;

namespace Dordalor.Client.Sync.Throttling
{
    public sealed class RollingWindowThrottlingStrategy : IThrottlingStrategy
    {
        private readonly object syncRoot = new object();
        private readonly ServiceLocator serviceLocator;
        /// <summary>
        /// Free slots: every decrement pairs with an enqueue and every increment with a dequeue, so
        /// this plus the queue count always equals Occurrences.
        /// </summary>
        private int remainingOccurrences;
        private readonly Queue<DateTime> expirationTimeStampsQueue;
        /// <summary>
        /// Defaults to DateTime.MinValue, so the first call always runs the refresh.
        /// </summary>
        private DateTime nextCheckTime;

        public RollingWindowThrottlingStrategy(ServiceLocator serviceLocator, int occurrences, TimeSpan timeWindow)
        {
            if (occurrences <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(occurrences), "Occurences must be greater than zero");
            }

            Occurrences = occurrences;
            TimeWindow = timeWindow;
            this.serviceLocator = serviceLocator;
            remainingOccurrences = occurrences;
            expirationTimeStampsQueue = new Queue<DateTime>();
        }

        public int Occurrences { get; }

        public TimeSpan TimeWindow { get; }

        public int AvailableOccurrences
        {
            get
            {
                lock (syncRoot)
                {
                    return remainingOccurrences;
                }
            }
        }

        public bool ShouldThrottle(out TimeSpan waitTime)
        {
            var currentUTCTime = serviceLocator.GetUtcNow();
            lock (syncRoot)
            {
                // Example with 2 occurrences and a 1 s window: calls at 0 s and 0.2 s pass and
                // queue 1.0 and 1.2, and the first call sets the check time to 1.0. A call at 0.5
                // s skips this refresh and waits 0.5 s; at 1.0 s one slot returns.
                if (nextCheckTime <= currentUTCTime)
                {
                    while (expirationTimeStampsQueue.Count > 0 &&
                           expirationTimeStampsQueue.Peek() <= serviceLocator.GetUtcNow())
                    {
                        expirationTimeStampsQueue.Dequeue();
                        remainingOccurrences++;
                    }

                    if (expirationTimeStampsQueue.Count > 0)
                    {
                        var expirationTimeStamp = expirationTimeStampsQueue.Peek();
                        nextCheckTime = expirationTimeStamp;
                    }
                    else
                    {
                        nextCheckTime = currentUTCTime.Add(TimeWindow);
                    }
                }

                if (remainingOccurrences - 1 >= 0)
                {
                    remainingOccurrences--;
                    waitTime = TimeSpan.Zero;

                    var expiration = currentUTCTime + TimeWindow;
                    expirationTimeStampsQueue.Enqueue(expiration);

                    return false;
                }

                // Wait lasts from now until the stored check time, when the earliest queued slot
                // can be reclaimed.
                waitTime = nextCheckTime - currentUTCTime;
            }

            return true;
        }
    }
}
