/*
 * Coordinates a pause shared by all callers: Pause installs a lock object, threads calling
 * BlockWhilePaused wait on it, and Resume clears it and wakes them all. The lock object also
 * records why the pause began, and a user pause can only be lifted by a user resume. Initialize
 * must run first, since Pause, Resume and BlockWhilePaused reach the monitor and channels through
 * the stored service locator.
 */
namespace Dordalor.Client.Threading
{
    using System;
    using System.Threading;
    using log4net;
    using Dordalor.Client.Startup;

    public class Pauser : IPauser, IInitializable
    {
        private class PauserLock
        {
            public PauseReason Reason;
            public PauserLock(PauseReason reason)
            {
                this.Reason = reason;
            }
        }

        /// <summary>
        /// Per-thread flag set by DoNotBlockWhilePaused; while true, BlockWhilePaused returns at
        /// once on that thread.
        /// </summary>
        private readonly ThreadLocal<bool> isDoNotBlockWhilePausedEnabled = new ThreadLocal<bool>(() => false);

        private static readonly ILog log = LogManager.GetLogger(typeof(Pauser));
        private ServiceLocator serviceLocator;
        /// <summary>
        /// Non-null while paused; volatile so threads reading it see Pause and Resume promptly.
        /// </summary>
        private volatile PauserLock sync;

        public void Initialize(ServiceLocator serviceLocator)
        {
            this.serviceLocator = serviceLocator;
        }

        public void BlockWhilePaused(TimeSpan? maximumBlockingTime = null)
        {
            if (this.isDoNotBlockWhilePausedEnabled.Value) return;

            var testSync = sync;
            if (testSync == null) return;
            lock (testSync)
            {
                // Resume may clear sync between the read and the lock; its PulseAll would then
                // already be spent, so waiting on the stale object could never end.
                if (!ReferenceEquals(testSync, sync)) return;

                if (maximumBlockingTime == null)
                {
                    this.serviceLocator.Threading.Monitor.Wait(testSync);
                }
                else if(!this.serviceLocator.Threading.Monitor.Wait(testSync, maximumBlockingTime.Value))
                {
                    // With a limit, a wait that times out while still paused throws
                    // PausedException rather than returning normally.
                    throw new PausedException();
                }
            }
        }

        public void Pause(PauseReason reason = PauseReason.ByUser)
        {
            log.Info($"Pausing by {reason}");
            var inst = new PauserLock(reason);
            // Installs the new lock only if none exists, so concurrent Pause calls publish Paused
            // only once.
            var existing = Interlocked.CompareExchange(ref this.sync, inst, null);
            if(existing != null)
            {
                lock (existing)
                {
                    // If a non-user pause is active and a user pause arrives, the reason becomes
                    // ByUser; an existing ByUser reason is never overwritten.
                    if (existing.Reason != PauseReason.ByUser)
                        existing.Reason = inst.Reason;
                }
                log.Warn(Constants.Diagnostics.UnableToPausePausedAlreadyExist);
            }
            else
            {
                this.serviceLocator.Threading.Paused.Publish(this);
            }
        }

        public void Resume(PauseReason reason = PauseReason.ByUser)
        {
            log.Info(Constants.Diagnostics.Resuming);
            var inst = this.sync;
            if (inst == null)
            {
                log.Warn(Constants.Diagnostics.UnableToResumeIsNotPaused);
                return;
            }

            lock (inst)
            {
                // Example: while paused ByUser, a Resume with any other reason is ignored; while
                // paused for another reason, any Resume clears the pause.
                if (inst.Reason == PauseReason.ByUser && reason != inst.Reason)
                {
                    log.Info($"Ignored attempt to resume by {reason}; already paused in {nameof(PauseReason.ByUser)}");
                    return;
                }
                this.sync = null;
                this.serviceLocator.Threading.Monitor.PulseAll(inst);
            }
            // Published after leaving the lock, once the waiters have been signalled.
            this.serviceLocator.Threading.Resumed.Publish(this);
        }

        public bool Paused => this.sync != null;

        public void LoopWhilePaused(ILog log, string message, Action action)
        {
            while (true)
            {
                this.BlockWhilePaused();
                try
                {
                    // A PausedException from the action means it hit a pause, so the loop blocks
                    // again and retries; any other exception propagates.
                    action.Invoke();
                }
                catch(PausedException)
                {
                    log.Info(message);
                    //Recheck if still paused and continue while loop.
                    continue;
                }
                break;
            }
        }

        [Obsolete("This function is now useless and needs to be removed", false)]
        public void DoNotBlockWhilePaused(Action action)
        {
            var isAllowedOldValue = isDoNotBlockWhilePausedEnabled.Value;
            isDoNotBlockWhilePausedEnabled.Value = true;
            try
            {
                action.Invoke();
            }
            finally
            {
                // Restoring the previous value keeps nested calls from clearing an outer call's
                // flag.
                isDoNotBlockWhilePausedEnabled.Value = isAllowedOldValue;
            }
        }
    }
}
