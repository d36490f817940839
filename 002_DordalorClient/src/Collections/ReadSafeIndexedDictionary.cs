using System.Collections.Generic;
using System.Threading;

namespace Dordalor.Client.Collections
{
    /// <summary>
    /// An indexed dictionary that any number of threads may read while one writes. Reads see the
    /// last committed state; changes are made through a mutator and become visible all at once
    /// when it commits.
    /// </summary>
    public class ReadSafeIndexedDictionary<TValue, TKey> : ReadableIndexedDictionaryBase<TValue, TKey>
        where TValue : class
    {
        private readonly object commitLock = new object();
        private IndexedDictionarySnapshot<TValue, TKey> current;

        public ReadSafeIndexedDictionary(PropertyFromValueDelegate<TValue, TKey> keyFromValue,
                                         IEnumerable<ManyPropertyIndex<TValue, TKey>> manyPropertyIndexes,
                                         IEnumerable<UniquePropertyIndex<TValue, TKey>> uniquePropertyIndexes)
        {
            this.current = new IndexedDictionarySnapshot<TValue, TKey>(keyFromValue, manyPropertyIndexes, uniquePropertyIndexes);
        }

        internal override IndexedDictionarySnapshot<TValue, TKey> Current
        {
            get { return Volatile.Read(ref this.current); }
        }

        public ReadSafeIndexedDictionaryMutator<TValue, TKey> GetMutator()
        {
            return new ReadSafeIndexedDictionaryMutator<TValue, TKey>(this);
        }

        /// <summary>
        /// Applies the mutator's changes, in order, to the state committed now, so changes
        /// committed by another mutator in the meantime are kept.
        /// </summary>
        internal void Apply(IEnumerable<KeyValuePair<TKey, TValue>> changes)
        {
            lock (this.commitLock)
            {
                var state = this.current;
                foreach (var change in changes)
                {
                    state = change.Value == null ? state.Remove(change.Key) : state.SetItem(change.Value);
                }
                Volatile.Write(ref this.current, state);
            }
        }
    }
}
