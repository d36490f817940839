/*
 * Runs an action over and over on a fiber with a growing delay. The first run comes after the
 * initial interval, each later delay doubles, and the delay is capped at the maximum; disposing
 * ends the schedule.
 */
using Retlang.Core;
using Retlang.Fibers;
using System;

namespace Dordalor.Client.Drive
{
    public class DelayActionExecutor : IDisposable
    {
        private readonly Action action;
        private readonly IFiber fiber;
        private TimeSpan currentInterval;
        private readonly TimeSpan maxInterval;

        public DelayActionExecutor(Action action, TimeSpan initialInterval, TimeSpan maxInterval, IFiber fiber = null)
        {
            this.action = action;
            this.currentInterval = initialInterval;
            this.maxInterval = maxInterval;
            // Without a supplied fiber, a new PoolFiber is created and started before the first
            // run is scheduled.
            if (fiber != null)
            {
                this.fiber = fiber;
            }
            else
            {
                this.fiber = new PoolFiber();
                this.fiber.Start();
            }

            this.fiber.Schedule(this.TimerAction, Convert.ToInt64(this.currentInterval.TotalMilliseconds));
        }

        public DelayActionExecutor(Action action, TimeSpan initialInterval, TimeSpan maxInterval)
            : this(action, initialInterval, maxInterval, null)
        {
        }

        private void TimerAction()
        {
            // The interval doubles before each run. With an initial interval of 1 s and a maximum
            // of 5 s, runs happen after 1, 2, 4, 5, 5… seconds.
            this.currentInterval = this.currentInterval.Add(this.currentInterval);
            if (this.currentInterval > this.maxInterval)
            {
                this.currentInterval = this.maxInterval;
            }

            this.action.Invoke();
            this.fiber.Schedule(this.TimerAction, Convert.ToInt64(this.currentInterval.TotalMilliseconds));
        }

        /// <summary>
        /// Disposes the fiber whether it was created here or passed in by the caller.
        /// </summary>
        public void Dispose()
        {
            // ReSharper disable once SuspiciousTypeConversion.Global
            (this.fiber as IDisposable)?.Dispose();
        }
    }
}
