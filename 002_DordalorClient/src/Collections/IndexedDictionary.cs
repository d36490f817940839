using System.Collections.Generic;

namespace Dordalor.Client.Collections
{
    /// <summary>
    /// An indexed dictionary changed in place, for use by one thread.
    /// </summary>
    public class IndexedDictionary<TValue, TKey> : ReadableIndexedDictionaryBase<TValue, TKey>
    {
        /// <summary>
        /// This field is replaced and never changed in place. A reader that took Current earlier
        /// keeps a consistent state.
        /// </summary>
        private IndexedDictionarySnapshot<TValue, TKey> current;

        public IndexedDictionary(PropertyFromValueDelegate<TValue, TKey> keyFromValue,
                                 IEnumerable<ManyPropertyIndex<TValue, TKey>> manyPropertyIndexes,
                                 IEnumerable<UniquePropertyIndex<TValue, TKey>> uniquePropertyIndexes)
        {
            this.current = new IndexedDictionarySnapshot<TValue, TKey>(keyFromValue, manyPropertyIndexes, uniquePropertyIndexes);
        }

        internal override IndexedDictionarySnapshot<TValue, TKey> Current
        {
            get { return this.current; }
        }

        public void AddOrUpdate(TValue value)
        {
            this.current = this.current.SetItem(value);
        }

        public bool Remove(TKey key)
        {
            var before = this.current;
            this.current = this.current.Remove(key);
            // The snapshot returns itself when the key is absent, so the reference check tells
            // whether anything was removed.
            return before != this.current;
        }
    }
}
