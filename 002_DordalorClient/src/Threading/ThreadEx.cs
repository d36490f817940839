namespace Dordalor.Client.Threading
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Immutable;
    using System.Threading;

    /// <summary>
    /// Copy-on-write updates of collections that readers use without a lock: the change is made
    /// on a copy, and the field is swapped to the copy only if no other thread replaced it in the
    /// meantime (otherwise the change is made again on the newer collection). Readers therefore
    /// always see a whole collection, either before or after the change.
    /// </summary>
    public static class ThreadEx
    {
        public static void CopyModify<TKey, TValue>(ref Dictionary<TKey, TValue> dictionary, Action<Dictionary<TKey, TValue>> modify)
        {
            CopyModify(ref dictionary, d => new Dictionary<TKey, TValue>(d, d.Comparer), modify);
        }

        public static void CopyModify<T>(ref List<T> list, Action<List<T>> modify)
        {
            CopyModify(ref list, l => new List<T>(l), modify);
        }

        public static void CopyModify<TKey, TValue>(ref ImmutableDictionary<TKey, TValue> dictionary, Func<ImmutableDictionary<TKey, TValue>, ImmutableDictionary<TKey, TValue>> modify)
        {
            ImmutableInterlocked.Update(ref dictionary, modify);
        }

        private static void CopyModify<T>(ref T collection, Func<T, T> copy, Action<T> modify) where T : class
        {
            while (true)
            {
                T original = Volatile.Read(ref collection);
                T modified = copy(original);
                modify(modified);
                if (ReferenceEquals(Interlocked.CompareExchange(ref collection, modified, original), original))
                {
                    return;
                }
            }
        }
    }
}
