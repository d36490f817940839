// ReSharper disable InconsistentNaming
namespace Dordalor.Client.Threading
{
    using System;
    using System.Collections.Concurrent;
    using System.Diagnostics;
    using System.Runtime.Serialization;
    using System.Threading;
    using System.Threading.Tasks;
    using log4net;
    using Retlang.Core;
    using Retlang.Fibers;

    /// <summary>
    /// Wraps a fiber so each queued action is tagged with a logging message, tracked as the running
    /// action, and warned about when it waits or runs too long; LockAndRun lets other threads run
    /// work on the fiber synchronously.
    /// </summary>
    public class StateFiberWrapper : IDisposable, IStateFiberWrapper
    {
        /// <summary>
        /// Thrown by ThrowIfNotBlock when a thread inside DoNotBlock tries to block on the fiber.
        /// </summary>
        [Serializable]
        private class DoNotBlockThisThreadException : Exception
        {
            public DoNotBlockThisThreadException()
                : base(Constants.Threading.YouAreNotAllowedToPerformThisActionHere)
            {
            }

            public DoNotBlockThisThreadException(string message)
                : base(message)
            {
            }

            public DoNotBlockThisThreadException(string message, Exception innerException)
                : base(message, innerException)
            {
            }

            protected DoNotBlockThisThreadException(SerializationInfo info, StreamingContext context)
                : base(info, context)
            {
            }
        }

        /// <summary>
        /// Fiber view returned by WithMessage that routes every enqueued or scheduled action
        /// through the owning wrapper with a fixed logging message; it shares the underlying fiber.
        /// </summary>
        private class FiberWrapperWithMessage : IFiber
        {
            public FiberWrapperWithMessage(StateFiberWrapper stateFiberWrapper, string userLoggingMessage, IFiber fiber)
            {
                this.userLoggingMessage = userLoggingMessage;
                this.stateFiberWrapper = stateFiberWrapper;
                this.fiber = fiber;
            }

            public int DisposableCount => this.fiber.DisposableCount;

            public void Add(IDisposable toAdd)
            {
                this.fiber.Add(toAdd);
            }

            /// <summary>
            /// Disposing this view leaves the shared fiber untouched; the owning wrapper's Dispose
            /// releases it.
            /// </summary>
            public void Dispose()
            {
            }

            public void Enqueue(Action action)
            {
                this.stateFiberWrapper.Enqueue(this.userLoggingMessage, action);
            }

            public void EnqueueAll(params Action[] actions)
            {
                foreach (var action in actions)
                {
                    this.Enqueue(action);
                }
            }

            public bool Remove(IDisposable victim)
            {
                return this.fiber.Remove(victim);
            }

            public ITimerControl Schedule(Action action, long timeTilEnqueueInMs)
            {
                // Scheduled actions go through RunAction for tracking and the long-run warning,
                // but get no wait warning of the kind Enqueue adds.
                return this.fiber.Schedule(() => { this.stateFiberWrapper.RunAction(this.userLoggingMessage, action); }, timeTilEnqueueInMs);
            }

            public ITimerControl ScheduleOnInterval(Action action, long firstInMs, long regularInMs)
            {
                return this.fiber.ScheduleOnInterval(() => { this.stateFiberWrapper.RunAction(this.userLoggingMessage, action); }, firstInMs, regularInMs);
            }

            /// <summary>
            /// Starting is done through the owning wrapper's Start.
            /// </summary>
            public void Start()
            {
            }

            private readonly string userLoggingMessage;

            private readonly StateFiberWrapper stateFiberWrapper;

            private readonly IFiber fiber;
        }

        /// <summary>
        /// Enqueue warns if an action has not started after LOCKANDRUN_WAIT_LOG_DELAY; RunAction
        /// warns every DEADLOCK_TIMEOUT while one is still running.
        /// </summary>
        private static readonly TimeSpan LOCKANDRUN_WAIT_LOG_DELAY = TimeSpan.FromSeconds(15);
        private static TimeSpan DEADLOCK_TIMEOUT = TimeSpan.FromMinutes(3);

        /// <summary>
        /// Ids of threads currently inside DoNotBlock; several threads can register concurrently.
        /// </summary>
        private readonly ConcurrentDictionary<int, Thread> doNotBlockThreads =
            new ConcurrentDictionary<int, Thread>();

        private readonly ILog log;

        /// <summary>
        /// Set only while RunAction executes an action; null between actions.
        /// </summary>
        private Thread currentThread = null;

        public StateFiberWrapper(IFiber wrappedFiber, string loggingName)
        {
            this.WrappedFiber = wrappedFiber;
            this.log = LogManager.GetLogger(loggingName);
        }

        public string CurrentUserLoggingMessage { get; private set; }

        public bool IsRunningOnCurrentFiber
        {
            get
            {
                var thread = this.currentThread;

                if (thread == null)
                {
                    return false;
                }

                // Compares by managed thread id, so code calling from inside a running fiber
                // action gets true.
                return Thread.CurrentThread.ManagedThreadId == thread.ManagedThreadId;
            }
        }

        public IFiber WrappedFiber { get; }

        public IFiber WithMessage(string userLoggingMessage)
        {
            return new FiberWrapperWithMessage(this, userLoggingMessage, this.WrappedFiber);
        }

        public void Enqueue(string userLoggingMessage, Action action)
        {
            Timer timer = null;
            timer = new Timer(_ =>
            {
                // Exchange hands the timer to whichever of this callback and the fiber action runs
                // first, so it is disposed once and, if the action starts in time, no warning is
                // logged.
                Interlocked.Exchange(ref timer, null)?.Dispose();

                // Example: an action queued behind a 20-second job is logged at 15 seconds,
                // together with the message of the job then running.
                this.log.Warn(Constants.Threading.WaitedTooLongForFiberExecution_Arg1 + userLoggingMessage + Constants.Threading.PreviousBlockingOperation_Arg2 + (this.CurrentUserLoggingMessage ?? string.Empty));
            }, null, LOCKANDRUN_WAIT_LOG_DELAY, TimeSpan.Zero);
            this.WrappedFiber.Enqueue(() =>
            {
                Interlocked.Exchange(ref timer, null)?.Dispose();

                this.RunAction(userLoggingMessage, action);
            });
        }

        public void LockAndRun(string userLoggingMessage, Action action)
        {
            // Already on the fiber: enqueueing and waiting would deadlock, because the fiber
            // cannot run the queued action until this one returns.
            if (this.IsRunningOnCurrentFiber)
            {
                action.Invoke();
                return;
            }

            this.ThrowIfNotBlock();

            // A StubFiber is run inline here rather than through the queue.
            if (this.WrappedFiber is StubFiber)
            {
                action.Invoke();
                return;
            }

            var pulser = new object();
            // The caller holds pulser before enqueueing, so the fiber action cannot pulse until
            // Monitor.Wait has released the lock, and no signal is lost.
            lock (pulser)
            {
                Exception innerException = null;
                this.Enqueue(userLoggingMessage, () =>
                {
                    lock (pulser)
                    {
                        try
                        {
                            action.Invoke();
                        }
                        catch (Exception exception)
                        {
                            this.log.Warn(Constants.Threading.ExceptionDuringFiberExecution_Args1, exception);
                            innerException = exception;
                        }
                        finally
                        {
                            Monitor.Pulse(pulser);
                        }
                    }
                });

                // Blocks with no timeout until the fiber has run the action.
                Monitor.Wait(pulser);

                if (innerException != null)
                {
                    // An exception from the action is logged on the fiber and rethrown on the
                    // calling thread.
                    throw innerException;
                }
            }
        }

        public async Task LockAndRunAsync(string userLoggingMessage, Action action)
        {
            if (this.IsRunningOnCurrentFiber)
            {
                action.Invoke();
                return;
            }

            // Unlike LockAndRun, no DoNotBlock check is made; the caller awaits a task that
            // completes, or faults with the action's exception, once the fiber runs it.
            if (this.WrappedFiber is StubFiber)
            {
                action.Invoke();
                return;
            }

            var taskCompletionSource = new TaskCompletionSource<object>();
            this.Enqueue(userLoggingMessage, () =>
                                             {
                                                 try
                                                 {
                                                     action.Invoke();
                                                     taskCompletionSource.SetResult(null);
                                                 }
                                                 catch (Exception exception)
                                                 {
                                                     this.log.Warn(Constants.Threading.ExceptionDuringFiberExecution_Args1, exception);
                                                     taskCompletionSource.SetException(exception);
                                                 }
                                             });

            await taskCompletionSource.Task;
        }

        public void Start()
        {
            this.WrappedFiber.Start();
        }

        ~StateFiberWrapper()
        {
            // Dispose also disposes the wrapped fiber.
            this.Dispose();
        }

        public void Dispose()
        {
            this.WrappedFiber.Dispose();
            GC.SuppressFinalize(this);
        }

        public void DoNotBlock(Action action)
        {
            // A nested call runs the action without registering again, so only the outermost
            // call's finally removes the thread's mark.
            if (this.doNotBlockThreads.ContainsKey(Thread.CurrentThread.ManagedThreadId))
            {
                action.Invoke();
                return;
            }

            this.doNotBlockThreads[Thread.CurrentThread.ManagedThreadId] = Thread.CurrentThread;

            try
            {
                action.Invoke();
            }
            finally
            {
                this.doNotBlockThreads.TryRemove(Thread.CurrentThread.ManagedThreadId, out _);
            }
        }

        public void ThrowIfNotBlock()
        {
            if (this.doNotBlockThreads.ContainsKey(Thread.CurrentThread.ManagedThreadId))
            {
                // Breaks into an attached debugger before throwing, so the blocking call stack can
                // be inspected.
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }
                throw new DoNotBlockThisThreadException();
            }
        }

        private void RunAction(string userLoggingMessage, Action action)
        {
            // Recorded before running so that IsRunningOnCurrentFiber and Enqueue's wait warnings
            // can identify the current action.
            this.CurrentUserLoggingMessage = userLoggingMessage;
            this.currentThread = Thread.CurrentThread;

            try
            {
                // The repeating timer logs a warning each DEADLOCK_TIMEOUT the action keeps
                // running, at 3 and 6 minutes for a 7-minute action; disposing it stops the
                // warnings.
                using (new Timer(_ =>
                    {
                        this.log.WarnFormat(Constants.Threading.FiberInvocationIsTakingTooLong_Arg1, userLoggingMessage);
                    }, null, StateFiberWrapper.DEADLOCK_TIMEOUT, StateFiberWrapper.DEADLOCK_TIMEOUT))
                {
                    action.Invoke();
                }
            }
            finally
            {
                // Cleared even if the action throws; the exception still propagates to the fiber.
                this.CurrentUserLoggingMessage = null;
                this.currentThread = null;
            }
        }
    }
}
