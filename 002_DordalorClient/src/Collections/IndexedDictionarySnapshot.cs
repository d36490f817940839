using System.Collections;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;

namespace Dordalor.Client.Collections
{
    /// <summary>
    /// One immutable state of an indexed dictionary: the values by key and every index's store.
    /// SetItem and Remove return a new state and leave this one as it was, so readers holding it
    /// never see a change half made.
    /// </summary>
    internal sealed class IndexedDictionarySnapshot<TValue, TKey>
    {
        private readonly PropertyFromValueDelegate<TValue, TKey> keyFromValue;
        private readonly ImmutableDictionary<TKey, TValue> items;
        private readonly Dictionary<ManyPropertyIndex<TValue, TKey>, object> manyIndexes;
        private readonly Dictionary<UniquePropertyIndex<TValue, TKey>, object> uniqueIndexes;

        internal IndexedDictionarySnapshot(PropertyFromValueDelegate<TValue, TKey> keyFromValue,
                                           IEnumerable<ManyPropertyIndex<TValue, TKey>> manyPropertyIndexes,
                                           IEnumerable<UniquePropertyIndex<TValue, TKey>> uniquePropertyIndexes)
        {
            this.keyFromValue = keyFromValue;
            this.items = ImmutableDictionary<TKey, TValue>.Empty;
            // Each index's store is kept under the index object itself. A lookup with an index not
            // given here throws KeyNotFoundException.
            this.manyIndexes = manyPropertyIndexes.ToDictionary(index => index, index => index.ConstructEmpty());
            this.uniqueIndexes = uniquePropertyIndexes.ToDictionary(index => index, index => index.ConstructEmpty());
        }

        private IndexedDictionarySnapshot(PropertyFromValueDelegate<TValue, TKey> keyFromValue,
                                          ImmutableDictionary<TKey, TValue> items,
                                          Dictionary<ManyPropertyIndex<TValue, TKey>, object> manyIndexes,
                                          Dictionary<UniquePropertyIndex<TValue, TKey>, object> uniqueIndexes)
        {
            this.keyFromValue = keyFromValue;
            this.items = items;
            this.manyIndexes = manyIndexes;
            this.uniqueIndexes = uniqueIndexes;
        }

        internal ImmutableDictionary<TKey, TValue> Items
        {
            get { return this.items; }
        }

        internal TKey KeyOf(TValue value)
        {
            return this.keyFromValue(value);
        }

        /// <summary>
        /// Adds the value under its key, or replaces the value already there, and brings every
        /// index up to date.
        /// </summary>
        internal IndexedDictionarySnapshot<TValue, TKey> SetItem(TValue value)
        {
            var key = this.keyFromValue(value);
            // These are shallow copies. The stores they point to are immutable, and every index
            // writes its new store into the copy, so this state's maps stay as they were.
            var manyIndexesCopy = new Dictionary<ManyPropertyIndex<TValue, TKey>, object>(this.manyIndexes);
            var uniqueIndexesCopy = new Dictionary<UniquePropertyIndex<TValue, TKey>, object>(this.uniqueIndexes);
            TValue oldValue;
            // For an existing key, the old value goes to Update so an index can move the key away
            // from the old property.
            if (this.items.TryGetValue(key, out oldValue))
            {
                // The loops read this state's maps and write to the copies. This keeps this state
                // unchanged and avoids changing a dictionary while it is being enumerated.
                foreach (var index in this.uniqueIndexes)
                {
                    index.Key.Update(uniqueIndexesCopy, index.Value, key, value, oldValue);
                }
                foreach (var index in this.manyIndexes)
                {
                    index.Key.Update(manyIndexesCopy, index.Value, key, value, oldValue);
                }
            }
            else
            {
                foreach (var index in this.uniqueIndexes)
                {
                    index.Key.Add(uniqueIndexesCopy, index.Value, key, value);
                }
                foreach (var index in this.manyIndexes)
                {
                    index.Key.Add(manyIndexesCopy, index.Value, key, value);
                }
            }
            return new IndexedDictionarySnapshot<TValue, TKey>(this.keyFromValue, this.items.SetItem(key, value),
                                                               manyIndexesCopy, uniqueIndexesCopy);
        }

        /// <summary>
        /// Returns this same state when the key is not there.
        /// </summary>
        internal IndexedDictionarySnapshot<TValue, TKey> Remove(TKey key)
        {
            TValue oldValue;
            if (!this.items.TryGetValue(key, out oldValue))
            {
                // Returning the same instance lets callers detect that nothing was removed by
                // comparing references.
                return this;
            }
            var manyIndexesCopy = new Dictionary<ManyPropertyIndex<TValue, TKey>, object>(this.manyIndexes);
            var uniqueIndexesCopy = new Dictionary<UniquePropertyIndex<TValue, TKey>, object>(this.uniqueIndexes);
            foreach (var index in this.uniqueIndexes)
            {
                index.Key.Remove(uniqueIndexesCopy, index.Value, key, oldValue);
            }
            foreach (var index in this.manyIndexes)
            {
                index.Key.Remove(manyIndexesCopy, index.Value, key, oldValue);
            }
            return new IndexedDictionarySnapshot<TValue, TKey>(this.keyFromValue, this.items.Remove(key),
                                                               manyIndexesCopy, uniqueIndexesCopy);
        }

        internal bool TryGetValueByProperty<TProperty>(UniquePropertyIndex<TValue, TKey, TProperty> index,
                                                       TProperty propertyValue, out TValue value)
        {
            TKey key;
            // A property the index does not hold gives false and default(TValue).
            if (index.TryGetKey(this.uniqueIndexes[index], propertyValue, out key))
            {
                return this.items.TryGetValue(key, out value);
            }
            value = default(TValue);
            return false;
        }

        internal IEnumerable<TValue> GetValuesByProperty<TProperty>(ManyPropertyIndex<TValue, TKey, TProperty> index,
                                                                    TProperty propertyValue)
        {
            // The selection runs lazily, but it reads this snapshot's items, so later changes to
            // the dictionary do not affect it.
            return index.GetKeys(this.manyIndexes[index], propertyValue).Select(key => this.items[key]);
        }

        internal int GetValuesCountByProperty<TProperty>(ManyPropertyIndex<TValue, TKey, TProperty> index,
                                                         TProperty propertyValue)
        {
            return index.GetCount(this.manyIndexes[index], propertyValue);
        }
    }

    /// <summary>
    /// The reads every indexed dictionary shares, made against the state Current returns.
    /// </summary>
    public abstract class ReadableIndexedDictionaryBase<TValue, TKey> : IReadableIndexedDictionary<TValue, TKey>
    {
        internal abstract IndexedDictionarySnapshot<TValue, TKey> Current { get; }

        public TValue this[TKey key]
        {
            get
            {
                TValue value;
                // A missing key gives default(TValue) instead of throwing.
                Current.Items.TryGetValue(key, out value);
                return value;
            }
        }

        public int Count
        {
            get { return Current.Items.Count; }
        }

        public IReadOnlyCollection<TKey> Keys
        {
            // The keys are copied to a new list, so the caller holds a list that later changes do
            // not alter.
            get { return Current.Items.Keys.ToList(); }
        }

        public IReadOnlyCollection<TValue> Values
        {
            // The values are copied to a new list in the same way.
            get { return Current.Items.Values.ToList(); }
        }

        public bool ContainsKey(TKey key)
        {
            return Current.Items.ContainsKey(key);
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            return Current.Items.TryGetValue(key, out value);
        }

        public bool TryGetValueByProperty<TProperty>(UniquePropertyIndex<TValue, TKey, TProperty> indexedUniqueProperty,
                                                     TProperty propertyValue, out TValue value)
        {
            return Current.TryGetValueByProperty(indexedUniqueProperty, propertyValue, out value);
        }

        public IEnumerable<TValue> GetValuesByProperty<TProperty>(ManyPropertyIndex<TValue, TKey, TProperty> manyPropertyIndex,
                                                                  TProperty propertyValue)
        {
            return Current.GetValuesByProperty(manyPropertyIndex, propertyValue);
        }

        public int GetValuesCountByProperty<TProperty>(ManyPropertyIndex<TValue, TKey, TProperty> indexedProperties,
                                                       TProperty propertyValue)
        {
            return Current.GetValuesCountByProperty(indexedProperties, propertyValue);
        }

        public IEnumerable<TValue> GetValuesByProperties<TProperty>(ManyPropertyIndex<TValue, TKey, TProperty> manyPropertyIndex,
                                                                    IEnumerable<TProperty> propertyValue)
        {
            var current = Current;
            // Current is read once, so every result comes from one state. Distinct stops a
            // repeated property from returning the same values twice.
            return propertyValue.Distinct().SelectMany(p => current.GetValuesByProperty(manyPropertyIndex, p));
        }

        public int GetValuesCountByProperties<TProperty>(ManyPropertyIndex<TValue, TKey, TProperty> indexedProperties,
                                                         IEnumerable<TProperty> propertyValues)
        {
            var current = Current;
            // This also reads one state only. Repeated properties are counted once, so [a, a]
            // counts the same as [a].
            return propertyValues.Distinct().Sum(p => current.GetValuesCountByProperty(indexedProperties, p));
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            return Current.Items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
