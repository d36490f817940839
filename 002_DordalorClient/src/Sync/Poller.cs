/*
 * Runs a subclass's Poll repeatedly on a fiber. Start queues the first poll; each poll waits out
 * any pause, lets Poll's positive result replace Interval, then sets up a new timer. Initialize
 * must run before Start.
 */
using System;
using Retlang.Core;
using Retlang.Fibers;
using Dordalor.Client.Threading;

namespace Dordalor.Client.Sync
{
    public abstract class Poller : IDisposable
    {
        protected ISession session;
        protected IFiber fiber;
        protected IPauser pauser;

        private ITimerControl timer;

        #region interval

        public TimeSpan Interval { get; set; }

        #endregion

        #region public methods

        public virtual void Initialize(ServiceLocator serviceLocator, IFiber fiber)
        {
            this.fiber = fiber;
            session = serviceLocator.Sync.Session;
            pauser = serviceLocator.Threading.Pauser;
        }

        #endregion

        #region Class Implementation

        protected void Start()
        {
            fiber.Enqueue(() =>
            {
                // Cancels any pending timer so that a manual start does not leave two schedules
                // running.
                CancelTimer();
                BasePoll();
            });
        }

        protected abstract TimeSpan Poll();

        private void Schedule()
        {
            CancelTimer();
            {
                // An Interval of TimeSpan.MaxValue stops polling, leaving timer null.
                timer = Interval < TimeSpan.MaxValue
                    ? fiber.ScheduleOnInterval(BasePoll, Convert.ToInt32(Interval.TotalMilliseconds),
                        Convert.ToInt32(Interval.TotalMilliseconds))
                    : null;
            }
        }

        public void CancelTimer()
        {
            if (timer != null)
            {
                timer.Cancel();
            }
        }

        private void BasePoll()
        {
            try
            {
                pauser.BlockWhilePaused();
                var interval = Poll();
                // Zero or a negative result keeps the old Interval; for example, TimeSpan.Zero
                // polls again after the current interval.
                if (interval > TimeSpan.Zero)
                {
                    Interval = interval;
                }
            }
            finally
            {
                // Rescheduling in finally keeps polling going even when Poll throws.
                Schedule();
            }
        }

        #endregion

        public void Dispose()
        {
            CancelTimer();
        }
    }
}
