// Stand-in for the Retlang library (namespace Retlang.Fibers): a small working replacement written
// from this program's calls, not the library's code. A fiber runs its queued actions one after
// another, in the order queued, through a thread adapter: the pool (PoolFiber), its own thread
// (ThreadFiber), the caller (StubFiber) or the adapter handed in (BaseFiber, e.g. a dispatcher).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using Retlang.Core;

namespace Retlang.Fibers
{
    public interface IFiber : IDisposingExecutor, IScheduler, IDisposable
    {
        void Start();
    }

    /// <summary>Hands a flush of the fiber's queue to some thread.</summary>
    public interface IThreadAdapter
    {
        void Invoke(Action action);
    }

    /// <summary>
    /// Actions queued before Start wait for it. At most one flush is handed to the adapter at a
    /// time, so actions never run side by side and keep their order.
    /// </summary>
    public class BaseFiber : IFiber
    {
        private readonly object sync = new object();
        private readonly IThreadAdapter adapter;
        private readonly IBatchAndSingleExecutor executor;
        private readonly List<Action> queue = new List<Action>();
        private readonly List<IDisposable> disposables = new List<IDisposable>();
        private bool started;
        private bool disposed;
        private bool flushPending;

        public BaseFiber(IThreadAdapter adapter, IBatchAndSingleExecutor executor)
        {
            this.adapter = adapter;
            this.executor = executor;
        }

        public virtual void Start()
        {
            lock (sync)
            {
                if (started || disposed)
                {
                    return;
                }
                started = true;
            }
            FlushIfNeeded();
        }

        public void Enqueue(Action action)
        {
            lock (sync)
            {
                if (disposed)
                {
                    return;
                }
                queue.Add(action);
            }
            FlushIfNeeded();
        }

        public void EnqueueAll(params Action[] actions)
        {
            lock (sync)
            {
                if (disposed)
                {
                    return;
                }
                queue.AddRange(actions);
            }
            FlushIfNeeded();
        }

        public void Add(IDisposable toAdd)
        {
            lock (sync)
            {
                disposables.Add(toAdd);
            }
        }

        public bool Remove(IDisposable victim)
        {
            lock (sync)
            {
                return disposables.Remove(victim);
            }
        }

        public int DisposableCount
        {
            get
            {
                lock (sync)
                {
                    return disposables.Count;
                }
            }
        }

        public ITimerControl Schedule(Action action, long timeTilEnqueueInMs)
        {
            return new TimerControl(this, action, timeTilEnqueueInMs, Timeout.Infinite);
        }

        public ITimerControl ScheduleOnInterval(Action action, long firstInMs, long regularInMs)
        {
            return new TimerControl(this, action, firstInMs, regularInMs);
        }

        /// <summary>Drops what is queued and disposes the subscriptions and timers it holds.</summary>
        public virtual void Dispose()
        {
            IDisposable[] toDispose;
            lock (sync)
            {
                if (disposed)
                {
                    return;
                }
                disposed = true;
                queue.Clear();
                toDispose = disposables.ToArray();
                disposables.Clear();
            }
            foreach (var disposable in toDispose)
            {
                disposable.Dispose();
            }
        }

        // The adapter is called outside the lock, so an adapter that runs the flush at once
        // (StubFiber) does not run actions while holding it.
        private void FlushIfNeeded()
        {
            lock (sync)
            {
                if (!started || disposed || flushPending || queue.Count == 0)
                {
                    return;
                }
                flushPending = true;
            }
            adapter.Invoke(Flush);
        }

        private void Flush()
        {
            Action[] batch;
            lock (sync)
            {
                batch = queue.ToArray();
                queue.Clear();
            }
            try
            {
                executor.ExecuteAll(batch);
            }
            finally
            {
                lock (sync)
                {
                    flushPending = false;
                }
                FlushIfNeeded();
            }
        }

        /// <summary>A System.Threading.Timer whose ticks queue the action on the fiber.</summary>
        private sealed class TimerControl : ITimerControl, IDisposable
        {
            private readonly BaseFiber fiber;
            private readonly Action action;
            private readonly bool once;
            private Timer timer;
            private volatile bool cancelled;

            public TimerControl(BaseFiber fiber, Action action, long firstInMs, long regularInMs)
            {
                this.fiber = fiber;
                this.action = action;
                this.once = regularInMs == Timeout.Infinite;
                fiber.Add(this);
                lock (this)
                {
                    timer = new Timer(OnTick, null, firstInMs, regularInMs);
                }
            }

            public void Cancel()
            {
                cancelled = true;
                lock (this)
                {
                    timer?.Dispose();
                    timer = null;
                }
                fiber.Remove(this);
            }

            public void Dispose()
            {
                Cancel();
            }

            private void OnTick(object state)
            {
                if (cancelled)
                {
                    return;
                }
                if (once)
                {
                    lock (this)
                    {
                        timer?.Dispose();
                        timer = null;
                    }
                    fiber.Remove(this);
                }
                fiber.Enqueue(() =>
                {
                    if (!cancelled)
                    {
                        action();
                    }
                });
            }
        }
    }

    /// <summary>Runs its actions on pool threads, one flush at a time.</summary>
    public class PoolFiber : BaseFiber
    {
        public PoolFiber()
            : this(new ActionExecutor())
        {
        }

        public PoolFiber(IBatchAndSingleExecutor executor)
            : base(new PoolAdapter(), executor)
        {
        }

        private sealed class PoolAdapter : IThreadAdapter
        {
            public void Invoke(Action action)
            {
                ThreadPool.QueueUserWorkItem(_ => action());
            }
        }
    }

    /// <summary>Runs its actions on a thread of its own, started by Start and ended by Dispose.</summary>
    public class ThreadFiber : BaseFiber
    {
        private readonly OwnThreadAdapter ownThread;

        public ThreadFiber(IBatchAndSingleExecutor executor, string threadName, bool isBackground, ThreadPriority priority)
            : this(new OwnThreadAdapter(threadName, isBackground, priority), executor)
        {
        }

        private ThreadFiber(OwnThreadAdapter ownThread, IBatchAndSingleExecutor executor)
            : base(ownThread, executor)
        {
            this.ownThread = ownThread;
        }

        public override void Start()
        {
            ownThread.Start();
            base.Start();
        }

        public override void Dispose()
        {
            base.Dispose();
            ownThread.Stop();
        }

        private sealed class OwnThreadAdapter : IThreadAdapter
        {
            private readonly BlockingCollection<Action> actions = new BlockingCollection<Action>();
            private readonly Thread thread;

            public OwnThreadAdapter(string name, bool isBackground, ThreadPriority priority)
            {
                thread = new Thread(Run) { Name = name, IsBackground = isBackground, Priority = priority };
            }

            public void Invoke(Action action)
            {
                try
                {
                    actions.Add(action);
                }
                catch (InvalidOperationException)
                {
                    // Stopped: the fiber is disposed and drops its work.
                }
            }

            public void Start()
            {
                if (thread.ThreadState.HasFlag(ThreadState.Unstarted))
                {
                    thread.Start();
                }
            }

            public void Stop()
            {
                actions.CompleteAdding();
            }

            private void Run()
            {
                foreach (var action in actions.GetConsumingEnumerable())
                {
                    action();
                }
            }
        }
    }

    /// <summary>Runs each action at once on the thread that queues it (or whose timer fires).</summary>
    public class StubFiber : BaseFiber
    {
        public StubFiber()
            : base(new CallerAdapter(), new ActionExecutor())
        {
        }

        private sealed class CallerAdapter : IThreadAdapter
        {
            public void Invoke(Action action)
            {
                action();
            }
        }
    }
}
