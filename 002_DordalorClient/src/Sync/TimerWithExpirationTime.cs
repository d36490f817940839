/*
 * Schedules an action once on a fiber and records when it is due to fire. Dispose cancels it.
 */
using System;
using Retlang.Core;
using Retlang.Fibers;
using Dordalor.Client;
using Dordalor.Client.Sync;

namespace Dordalor.Client.Sync
{
    public class TimerWithExpirationTime : IDisposable
    {
        public DateTime ExpiresAt { get; }
        private readonly ITimerControl timer;

        public TimerWithExpirationTime(IFiber fiber, Action action, TimeSpan interval, DateTime utcNow)
        {
            timer = fiber.Schedule(action, interval);
            // The expiry comes from the caller's time rather than the clock, so due time equals
            // the passed time plus the interval.
            ExpiresAt = utcNow + interval;
        }

        public void Dispose()
        {
            timer.Cancel();
        }
    }
}
