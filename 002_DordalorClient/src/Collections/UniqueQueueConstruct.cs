/*
 * Non-generic helper whose Construct builds a UniqueQueue for IHasId items, passing each item's Id
 * as the key selector.
 */
using System.Collections.Concurrent;
using Dordalor.Client.Properties;

namespace Dordalor.Client.Collections
{
    public class UniqueQueue
    {
        public static UniqueQueue<TKey, T> Construct<T, TKey>()
            where T : IHasId<TKey>
        {
            return new UniqueQueue<TKey, T>(v => v.Id);
        }
    }
}
