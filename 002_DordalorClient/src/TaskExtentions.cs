/*
 * Races a task against a delay. If the task finishes first, it returns the task's result or
 * rethrows its exception. Otherwise it cancels the given token source, if one was passed, and
 * throws TimeoutException.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Dordalor.Client
{
    public static class TaskExtentions
    {
        public async static Task<T> TimeoutAfter<T>(this Task<T> task, TimeSpan timeout, CancellationTokenSource cancellationTokenSource = null)
        {
            // Losing the race does not stop the task; it keeps running unless its own code
            // observes a token from the cancelled source.
            if (task == await Task.WhenAny(task, Task.Delay(timeout))) return await task;
            if (cancellationTokenSource != null)
            {
                cancellationTokenSource.Cancel();
            }
            throw new TimeoutException();
        }

        public async static Task TimeoutAfter(this Task task, TimeSpan timeout, CancellationTokenSource cancellationTokenSource = null)
        {
            if (task == await Task.WhenAny(task, Task.Delay(timeout)))
            {
                await task;
            }
            else
            {
                if (cancellationTokenSource != null)
                {
                    cancellationTokenSource.Cancel();
                }
                throw new TimeoutException();
            }
        }
    }
}
