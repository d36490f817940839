using System;
using System.Collections.Generic;
using System.Linq;

namespace Dordalor.Client.Collections
{
    /// <summary>
    /// Collects changes to a ReadSafeIndexedDictionary. Its own reads see the changes made so far;
    /// other readers see them only after Commit. Disposing without Commit drops them.
    /// </summary>
    public class ReadSafeIndexedDictionaryMutator<TValue, TKey> : ReadableIndexedDictionaryBase<TValue, TKey>, IDisposable
        where TValue : class
    {
        private readonly ReadSafeIndexedDictionary<TValue, TKey> dictionary;
        private IndexedDictionarySnapshot<TValue, TKey> working;

        /// <summary>
        /// Per changed key, the value it had before the first change and the latest value (null
        /// when removed), in the order the keys were first changed.
        /// </summary>
        private readonly Dictionary<TKey, ItemChange> changes = new Dictionary<TKey, ItemChange>();
        private readonly List<TKey> changeOrder = new List<TKey>();

        internal ReadSafeIndexedDictionaryMutator(ReadSafeIndexedDictionary<TValue, TKey> dictionary)
        {
            this.dictionary = dictionary;
            this.working = dictionary.Current;
        }

        internal override IndexedDictionarySnapshot<TValue, TKey> Current
        {
            get { return this.working; }
        }

        public void AddOrUpdate(TValue value)
        {
            var key = this.working.KeyOf(value);
            var original = this[key];
            this.working = this.working.SetItem(value);
            Record(key, original, value);
        }

        public bool Remove(TKey key)
        {
            TValue original;
            if (!this.working.Items.TryGetValue(key, out original))
            {
                return false;
            }
            this.working = this.working.Remove(key);
            Record(key, original, null);
            return true;
        }

        /// <summary>
        /// Makes the changes visible to all readers and returns them, one per changed key; a value
        /// added and then removed again is not reported.
        /// </summary>
        public IEnumerable<ItemModification<TValue>> Commit()
        {
            var ordered = this.changeOrder.Select(key => new KeyValuePair<TKey, ItemChange>(key, this.changes[key])).ToList();
            this.dictionary.Apply(ordered.Select(c => new KeyValuePair<TKey, TValue>(c.Key, c.Value.New)));
            this.changes.Clear();
            this.changeOrder.Clear();
            return ordered
                .Where(c => c.Value.Original != null || c.Value.New != null)
                .Select(c => new ItemModification<TValue>(c.Value.Original, c.Value.New))
                .ToList();
        }

        public void Dispose()
        {
            this.changes.Clear();
            this.changeOrder.Clear();
        }

        private void Record(TKey key, TValue original, TValue newValue)
        {
            ItemChange change;
            if (this.changes.TryGetValue(key, out change))
            {
                change.New = newValue;
            }
            else
            {
                this.changes.Add(key, new ItemChange { Original = original, New = newValue });
                this.changeOrder.Add(key);
            }
        }

        private class ItemChange
        {
            public TValue Original;
            public TValue New;
        }
    }
}
