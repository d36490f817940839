namespace Dordalor.Client.Threading
{
    using System;
    using System.Collections.Generic;
    using System.Threading;

    /// <summary>
    /// Copy-on-write updates of shared fields. Readers take the field as it is, without a lock;
    /// a writer changes a copy and publishes it only when no other writer replaced the field
    /// meanwhile, otherwise it starts over on the newer value.
    /// </summary>
    public static class ThreadEx
    {
        /// <summary>
        /// Replaces field by modify's result for the current value (for immutable collections,
        /// whose methods return the changed copy).
        /// </summary>
        public static void CopyModify<T>(ref T field, Func<T, T> modify) where T : class
        {
            T original;
            T modified;
            do
            {
                original = Volatile.Read(ref field);
                modified = modify(original);
            }
            while (Interlocked.CompareExchange(ref field, modified, original) != original);
        }

        /// <summary>
        /// Runs modify on a copy of the dictionary (same key comparer) and publishes the copy.
        /// </summary>
        public static void CopyModify<TKey, TValue>(ref Dictionary<TKey, TValue> field, Action<Dictionary<TKey, TValue>> modify)
        {
            CopyModify(ref field, original =>
            {
                var copy = new Dictionary<TKey, TValue>(original, original.Comparer);
                modify(copy);
                return copy;
            });
        }

        /// <summary>
        /// Runs modify on a copy of the list and publishes the copy.
        /// </summary>
        public static void CopyModify<T>(ref List<T> field, Action<List<T>> modify)
        {
            CopyModify(ref field, original =>
            {
                var copy = new List<T>(original);
                modify(copy);
                return copy;
            });
        }
    }
}
