/*
 * Gives async mutual exclusion per key: LockAsync waits until no one else holds the same key and
 * returns an Unlocker whose Dispose releases it. One semaphore guards a map from each held key to
 * a FIFO queue of waiters. A key is in the map only while someone holds it or is waiting for it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using log4net;

namespace Dordalor.Client.Drive
{
    public class KeyLocker<TKey> : IDisposable
    {
        public static readonly ILog log = LogManager.GetLogger(typeof(KeyLocker<TKey>));

        public void Dispose()
        {
            semaphore.Dispose();
        }

        public async Task<Unlocker> LockAsync(TKey key)
        {
            TaskCompletionSource<object> taskCompletionSource = null;
            using (await SemaphoreSlimEx.LockAsync(semaphore))
            {
                Queue<TaskCompletionSource<object>> waitingQueue;
                // If the key is already held, a completion source is queued and awaited after the
                // semaphore is released, so callers using other keys are not blocked.
                if (lockedKeys.TryGetValue(key, out waitingQueue))
                {
                    taskCompletionSource = new TaskCompletionSource<object>();
                    waitingQueue.Enqueue(taskCompletionSource);
                }
                else
                {
                    // An empty queue marks the key as held by this caller, with no waiters.
                    lockedKeys[key] = new Queue<TaskCompletionSource<object>>();
                }
            }

            if (taskCompletionSource != null)
            {
                await taskCompletionSource.Task;
            }

            return new Unlocker(this, key);
        }

        private async Task UnlockAsync(TKey key)
        {
            using (await SemaphoreSlimEx.LockAsync(semaphore))
            {
                Queue<TaskCompletionSource<object>> waitingQueue;
                if (lockedKeys.TryGetValue(key, out waitingQueue))
                {
                    if (waitingQueue.Count > 0)
                    {
                        // Completing the oldest waiter hands it the lock directly while the key
                        // stays in the map, so a new caller cannot take the lock in between.
                        waitingQueue.Dequeue().SetResult(null);
                    }
                    else
                    {
                        // The last holder with no waiters removes the key, so the next LockAsync
                        // acquires it at once.
                        lockedKeys.Remove(key);
                    }
                }
            }
        }

        private readonly SemaphoreSlim semaphore = new SemaphoreSlim(1, 1);
        private readonly Dictionary<TKey, Queue<TaskCompletionSource<object>>> lockedKeys = new Dictionary<TKey, Queue<TaskCompletionSource<object>>>();

        public struct Unlocker : IDisposable
        {
            private readonly KeyLocker<TKey> keyLocker;
            private readonly TKey key;

            public Unlocker(KeyLocker<TKey> keyLocker, TKey key)
            {
                this.keyLocker = keyLocker;
                this.key = key;
            }

            public void Dispose()
            {
                TKey _key = this.key;
                // Dispose cannot await, so the release runs in the background and only failures
                // are logged.
                keyLocker.UnlockAsync(this.key).ContinueWith(t =>
                {
                    KeyLocker<TKey>.log.Error($"Unlocker.Dispose key:{_key}", t.Exception.InnerException);
                }, TaskContinuationOptions.OnlyOnFaulted);
            }
        }
    }
}
