/*
 * Adapts the standard generic queue to IQueue; Enqueue adds the item and always reports success
 * with true.
 */
namespace Dordalor.Client
{
    public class Queue<T> : System.Collections.Generic.Queue<T>, IQueue<T>
    {
        T IQueue<T>.Peek()
        {
            return Peek();
        }

        T IQueue<T>.Dequeue()
        {
            return Dequeue();
        }

        public bool Enqueue(T item)
        {
            base.Enqueue(item);
            return (true);
        }
    }
}
