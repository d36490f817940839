using System;
using System.Collections.Generic;

namespace Dordalor.Client.Collections
{
    /// <summary>
    /// A dictionary whose indexer creates the missing value with the given factory, stores it and
    /// returns it, so a lookup never fails.
    /// </summary>
    public class AutoDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        private readonly Func<TKey, TValue> createValue;

        public AutoDictionary(Func<TKey, TValue> createValue)
        {
            this.createValue = createValue;
        }

        public AutoDictionary(Func<TKey, TValue> createValue, IEqualityComparer<TKey> comparer)
            : base(comparer)
        {
            this.createValue = createValue;
        }

        public new TValue this[TKey key]
        {
            get
            {
                TValue value;
                if (!TryGetValue(key, out value))
                {
                    value = this.createValue(key);
                    Add(key, value);
                }
                return value;
            }
            set { base[key] = value; }
        }
    }

    /// <summary>
    /// An AutoDictionary that creates each missing value with its parameterless constructor.
    /// </summary>
    public class AutoDictionary_New<TKey, TValue> : AutoDictionary<TKey, TValue>
        where TValue : new()
    {
        public AutoDictionary_New()
            : base(key => new TValue())
        {
        }
    }
}
