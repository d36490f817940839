/*
 * Enumerable queue contract with count, peek and dequeue; Enqueue returns a bool.
 */
using System.Collections;
using System.Collections.Generic;

namespace Dordalor.Client
{
    public interface IQueue<T> : IEnumerable<T> {
        int Count { get; }

        bool Enqueue(T item);

        T Peek();

        T Dequeue();
    }
}
