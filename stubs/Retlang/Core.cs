// Stand-in for the Retlang library (namespace Retlang.Core): a small working replacement written
// from this program's calls, not the library's code. Executors run actions; the scheduler and
// disposing-executor interfaces are what fibers offer to channels and timers.
using System;

namespace Retlang.Core
{
    /// <summary>Runs actions, one at a time or a batch in order.</summary>
    public interface IBatchAndSingleExecutor
    {
        void Execute(Action action);

        void ExecuteAll(Action[] actions);
    }

    /// <summary>Runs each action on the calling thread; an exception goes to the caller.</summary>
    public class ActionExecutor : IBatchAndSingleExecutor
    {
        public void Execute(Action action)
        {
            action();
        }

        public void ExecuteAll(Action[] actions)
        {
            foreach (var action in actions)
            {
                action();
            }
        }
    }

    /// <summary>Queues actions and holds disposables (subscriptions, timers) that end with it.</summary>
    public interface IDisposingExecutor
    {
        void Enqueue(Action action);

        void EnqueueAll(params Action[] actions);

        void Add(IDisposable toAdd);

        bool Remove(IDisposable victim);

        int DisposableCount { get; }
    }

    /// <summary>Queues actions after a delay, once or repeatedly.</summary>
    public interface IScheduler
    {
        ITimerControl Schedule(Action action, long timeTilEnqueueInMs);

        ITimerControl ScheduleOnInterval(Action action, long firstInMs, long regularInMs);
    }

    /// <summary>A scheduled action; Cancel stops it from being queued again.</summary>
    public interface ITimerControl
    {
        void Cancel();
    }

    /// <summary>An executor as 002's Hash/Hasher.cs names it in a using alias; nothing calls it.</summary>
    public interface IExecutor : IBatchAndSingleExecutor
    {
    }

    /// <summary>A subscription; Dispose ends it.</summary>
    public interface IUnsubscriber : IDisposable
    {
    }
}
