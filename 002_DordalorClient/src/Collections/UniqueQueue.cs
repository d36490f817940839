/*
 * First-in, first-out queue that holds at most one item per key, where getKey computes the key.
 * The key order lives in the queue field and the latest item for each key lives in the dictionary,
 * so every queued key must have a dictionary entry. Enqueuing an item whose key is already queued
 * replaces the stored item but keeps its place in line. Peek, Dequeue and enumeration read items
 * through the key order. RemoveWhere drops matching items and then rebuilds the order without
 * their keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dordalor.Client.Collections
{
    public class UniqueQueue<TKey, T> : IQueue<T>
    {
        private readonly Func<T, TKey> getKey;
        private readonly Dictionary<TKey, T> queuedItems = new Dictionary<TKey, T>();
        private readonly Queue<TKey> queue = new Queue<TKey>();

        public UniqueQueue(Func<T, TKey> getKey)
        {
            this.getKey = getKey;
        }

        /// <returns><code>false</code> if the value was overwritten, <code>true</code> otherwise.</returns>
        public bool Enqueue(T item)
        {
            TKey key = getKey(item);
            var notExists = !queuedItems.ContainsKey(key);
            if (notExists)
            {
                // Only a new key joins the line; for example, enqueuing A1, then B, then A2 (A1
                // and A2 share a key) dequeues A2 and then B.
                queue.Enqueue(key);
            }
            queuedItems[key] = item;
            return notExists;
        }

        public T Peek()
        {
            // On an empty queue, Queue.Peek throws InvalidOperationException.
            return queuedItems[queue.Peek()];
        }

        public T Dequeue()
        {
            TKey key = queue.Dequeue();
            T result = queuedItems[key];
            queuedItems.Remove(key);
            return result;
        }

        public int Count
        {
            // Keys in the line are unique and each has one entry, so this equals the dictionary's
            // count.
            get { return queue.Count; }
        }

        private IEnumerable<T> Enumerate()
        {
            foreach (var key in queue)
            {
                yield return queuedItems[key];
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return Enumerate().GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return Enumerate().GetEnumerator();
        }

        public void RemoveWhere(Func<T, bool> predicate)
        {
            bool someElementRemoved = false;
            // A snapshot is iterated, so removing entries does not change the dictionary during
            // its own enumeration.
            foreach (KeyValuePair<TKey, T> pair in queuedItems.ToArray())
            {
                var key = pair.Key;
                var value = pair.Value;
                if (predicate(value))
                {
                    queuedItems.Remove(key);
                    someElementRemoved = true;
                }
            }
            if (someElementRemoved)
            {
                // The line is rebuilt in its old order, keeping only keys whose items survived, so
                // the queue and the dictionary stay in step.
                var dequeueCandidates = queue.ToArray();
                queue.Clear();
                foreach (var key in dequeueCandidates)
                {
                    if (queuedItems.ContainsKey(key))
                    {
                        queue.Enqueue(key);
                    }
                }
            }
        }
    }
}
