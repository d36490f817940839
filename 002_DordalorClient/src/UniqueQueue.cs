/*
 * FIFO queue that holds at most one item per key. A Queue keeps each key's first arrival order,
 * while a Dictionary holds the latest item for each key. Every operation keeps the two holding the
 * same set of keys. UniqueQueue.Construct builds a queue keyed by IHasId.Id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Dordalor.Client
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

        /// <summary>
        /// A repeated key replaces the stored item but keeps its place. For example, enqueuing A
        /// under key 1 and B under key 2, then C under key 1, returns true, true, false and leaves
        /// C, B.
        /// </summary>
        public bool Enqueue(T item)
        {
            var key = getKey(item);

            var addedNew = !queuedItems.ContainsKey(key);
            if (addedNew)
            {
                queue.Enqueue(key);
            }

            queuedItems[key] = item;
            return addedNew;
        }

        public T Peek() { return queuedItems[queue.Peek()]; }

        /// <summary>
        /// On an empty queue, Queue.Dequeue throws InvalidOperationException before the dictionary
        /// is touched.
        /// </summary>
        public T Dequeue()
        {
            var key = queue.Dequeue();
            var item = queuedItems[key];
            queuedItems.Remove(key);
            return item;
        }

        public int Count
        {
            get { return queue.Count; }
        }

        IEnumerable<T> Enumerate()
        {
            foreach (var key in queue)
                yield return queuedItems[key];
        }

        public IEnumerator<T> GetEnumerator()
        {
            return Enumerate().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return Enumerate().GetEnumerator();
        }

        /// <summary>
        /// Matches are collected from a snapshot so that the dictionary is not changed while it is
        /// being enumerated. The key queue is rebuilt in its old order only when something was
        /// removed.
        /// </summary>
        public void RemoveWhere(Func<T, bool> predicate)
        {
            bool anyRemoved = false;
            foreach (var pair in queuedItems.ToArray())
            {
                TKey key = pair.Key;
                T value = pair.Value;
                if (predicate(value))
                {
                    queuedItems.Remove(key);
                    anyRemoved = true;
                }
            }
            if (anyRemoved)
            {
                TKey[] keys = queue.ToArray();
                queue.Clear();
                foreach (var key in keys)
                    if (queuedItems.ContainsKey(key))
                        queue.Enqueue(key);
            }
        }
    }

    public class UniqueQueue
    {
        public static UniqueQueue<TKey, T> Construct<T, TKey>() where T : IHasId<TKey>
        {
            return new UniqueQueue<TKey, T>(v => v.Id);
        }
    }
}
