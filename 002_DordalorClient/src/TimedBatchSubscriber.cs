/*
 * Collects published messages by the key from keyFunction and keeps only the latest value for each
 * key. It hands them to receive on the fiber in lists of at most size. Producer threads add new
 * keys to a pending batch, and a full batch moves to a queue. The first new key while idle starts
 * a repeating fiber timer, which flushes one list per tick and stops once nothing is left. All
 * shared state is guarded by sync, and CountChanged reports how many keys await delivery.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Retlang.Channels;
using Retlang.Core;
using Retlang.Fibers;

namespace Dordalor.Client
{
    public class TimedBatchSubscriber<T, TKey> : BaseSubscription<T>, IFlushable, IHasCount<int>
    {
        readonly object sync = new object();
        readonly IFiber fiber;
        readonly Action<IList<T>> receive;
        readonly int size;
        readonly TimeSpan nagleDelay;
        readonly TimeSpan interval;
        /// <summary>
        /// Batches that filled up, oldest first, waiting to be sent ahead of the pending batch.
        /// </summary>
        readonly Queue<IList<TKey>> queue = new Queue<IList<TKey>>();
        /// <summary>
        /// Latest message for each key; a key is present exactly while it sits in the queue or the
        /// pending batch.
        /// </summary>
        readonly IDictionary<TKey, T> uniqueMessages = new Dictionary<TKey, T>();
        readonly Func<T, TKey> keyFunction;
        ITimerControl timer;
        IList<TKey> batch;
        /// <summary>
        /// Earliest moment a newly started timer may first fire, set when the timer stops so a new
        /// burst still respects interval since the last flush.
        /// </summary>
        DateTime soonestBatchTime = DateTime.MinValue;
        public event EventHandler<EventArgs<int>> CountChanged;

        public TimedBatchSubscriber(IFiber fiber,
                                    Action<IList<T>> receive,
                                    Func<T, TKey> keyFunction,
                                    int size,
                                    TimeSpan nagleDelay,
                                    TimeSpan interval)
        {
            this.fiber = fiber;
            this.receive = receive;
            this.keyFunction = keyFunction;
            this.size = size;
            this.nagleDelay = nagleDelay;
            this.interval = interval;
            batch = new List<TKey>(this.size);
        }

        public void Flush()
        {
            fiber.Enqueue(InternalFlush);
        }

        public int GetCount()
        {
            lock (sync)
            {
                return uniqueMessages.Count;
            }
        }

        /// <summary>
        /// Identity projection so SelectMany flattens the queued key lists into one ordered
        /// sequence.
        /// </summary>
        static readonly Func<IList<TKey>, IEnumerable<TKey>> Ammend = b => b;
        protected override void OnMessageOnProducerThread(T msg)
        {
            int count;
            lock (sync)
            {
                TKey key = keyFunction(msg);
                // A repeat key only replaces the stored message: it keeps its place in its batch,
                // the count is unchanged and no event is raised.
                if (uniqueMessages.ContainsKey(key))
                {
                    uniqueMessages[key] = msg;
                    return;
                }
                uniqueMessages[key] = msg;
                if (timer == null)
                {
                    TimeSpan startWaitTime;
                    // E.g. nagleDelay 100 ms and soonestBatchTime 1 s after the timer stopped: a
                    // key at 0.2 s waits 0.8 s, while a key at 2 s waits the full 100 ms.
                    if (DateTime.UtcNow + nagleDelay > soonestBatchTime)
                    {
                        startWaitTime = nagleDelay;
                    }
                    else
                    {
                        startWaitTime = soonestBatchTime - DateTime.UtcNow;
                    }
                    try
                    {
                        // Convert.ToInt32 throws OverflowException when the milliseconds fall
                        // outside int range, so the catch rethrows with the values involved.
                        timer = fiber.ScheduleOnInterval(InternalFlush,
                                                         Convert.ToInt32(startWaitTime.TotalMilliseconds),
                                                         Convert.ToInt32(interval.TotalMilliseconds));
                    }
                    catch (OverflowException)
                    {
                        throw new OverflowException(string.Format("DateTime.UtcNow: {0}\r\n" +
                                                                  "this.nagleDelay.TotalMilliseconds: {1}\r\n" +
                                                                  "this.soonestBatchTime: {2}\r\n" +
                                                                  "startWaitTime.TotalMilliseconds: {3}",
                                                                  DateTime.UtcNow.ToLongTimeString(),
                                                                  this.nagleDelay.TotalMilliseconds,
                                                                  this.soonestBatchTime.ToLongTimeString(),
                                                                  startWaitTime.TotalMilliseconds));
                    }
                }
                batch.Add(key);
                // With size 3, keys a, b, c move to the queue as one batch, and d starts a new
                // pending batch.
                if (batch.Count >= size)
                {
                    queue.Enqueue(batch);
                    batch = new List<TKey>(size);
                }
                count = uniqueMessages.Count;
            }
            // Raised after leaving the lock so handlers never run while sync is held.
            FireCountChanged(count);
        }

        /// <summary>
        /// Runs on the fiber, from a timer tick or Flush. It delivers the oldest queued batch, or
        /// else the pending one, so each call sends at most one list.
        /// </summary>
        void InternalFlush()
        {
            IList<T> sendBatch = null;
            IList<TKey> currentBatch;
            int count;
            lock (sync)
            {
                currentBatch = null;
                if (queue.Count > 0)
                {
                    currentBatch = queue.Dequeue();
                }
                else if (batch.Count > 0)
                {
                    currentBatch = batch;
                    batch = new List<TKey>(size);
                }
                if (currentBatch != null)
                {
                    sendBatch = new List<T>(currentBatch.Count);
                    foreach (TKey key in currentBatch)
                    {
                        sendBatch.Add(uniqueMessages[key]);
                        uniqueMessages.Remove(key);
                    }
                }
            }
            // receive runs outside the lock so producers are not blocked. The finally still
            // updates the timer state and the count even if receive throws.
            try
            {
                if (sendBatch != null)
                {
                    receive(sendBatch);
                }
            }
            finally
            {
                lock (sync)
                {
                    count = uniqueMessages.Count;
                    // The timer stops only when no keys remain to send, and the next start is
                    // pushed out by interval.
                    if (queue.Count == 0 && timer != null && batch.Count == 0)
                    {
                        timer.Cancel();
                        timer = null;
                        soonestBatchTime = DateTime.UtcNow + interval;
                    }
                }
                // An empty flush changed nothing, so no event is raised.
                if (sendBatch != null)
                {
                    FireCountChanged(count);
                }
            }
        }

        void FireCountChanged(int count)
        {
            EventHandler<EventArgs<int>> local = CountChanged;
            if (local != null)
            {
                local(this, new EventArgs<int>(count));
            }
        }

        /// <summary>
        /// Drops every stored message matching predicate, then rebuilds the batches so no removed
        /// key is left behind.
        /// </summary>
        public void RemoveWhere(Func<T, bool> predicate)
        {
            lock (sync)
            {
                bool anyWereRemoved = false;
                foreach (var pair in uniqueMessages.ToArray())
                {
                    TKey key = pair.Key;
                    T value = pair.Value;
                    if (predicate(value))
                    {
                        uniqueMessages.Remove(key);
                        anyWereRemoved = true;
                    }
                }
                if (anyWereRemoved)
                {
                    // Regroups the surviving keys in their original order into full lists of size.
                    // E.g. with size 2, queued [a,b], pending [c] and b removed, the result is
                    // queued [a,c] and pending empty.
                    var batchKeys = queue.Append(batch).SelectMany(Ammend).Where(uniqueMessages.ContainsKey).ToArray();
                    queue.Clear();
                    batch.Clear();
                    foreach (var batchKey in batchKeys)
                    {
                        batch.Add(batchKey);
                        if (batch.Count >= size)
                        {
                            queue.Enqueue(batch);
                            batch = new List<TKey>(size);
                        }
                    }
                    FireCountChanged(uniqueMessages.Count);
                }
            }
        }
    }
}
