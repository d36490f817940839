using System;
using System.Collections.Generic;
using System.Collections.Immutable;

namespace Dordalor.Client.Collections
{
    /// <summary>
    /// Maps a property that no two values share back to the value's key. A value the include test
    /// rejects is left out of the index. Adding a second value with a property already taken by
    /// another key throws ArgumentException.
    /// </summary>
    public class UniquePropertyIndex<TValue, TKey, TProperty> : UniquePropertyIndex<TValue, TKey>
    {
        /// <summary>
        /// The index keeps no state of its own. Its ImmutableDictionary lives in the caller's
        /// indexedUniqueProperties map, keyed by this index.
        /// </summary>
        private readonly IncludeValueInIndexDelegate<TValue> includeValue;
        private readonly PropertyFromValueDelegate<TValue, TProperty> propertyFromValue;

        public UniquePropertyIndex(PropertyFromValueDelegate<TValue, TProperty> propertyFromValue)
            : this(value => true, propertyFromValue)
        {
        }

        public UniquePropertyIndex(IncludeValueInIndexDelegate<TValue> includeValue,
                                   PropertyFromValueDelegate<TValue, TProperty> propertyFromValue)
        {
            this.includeValue = includeValue;
            this.propertyFromValue = propertyFromValue;
        }

        /// <summary>
        /// keysByPropertyUntyped must be a dictionary this index produced, from ConstructEmpty or
        /// from Add, Update or Remove. Any other object fails the cast.
        /// </summary>
        internal bool TryGetKey(object keysByPropertyUntyped, TProperty property, out TKey key)
        {
            return ((ImmutableDictionary<TProperty, TKey>)keysByPropertyUntyped).TryGetValue(property, out key);
        }

        internal override object ConstructEmpty()
        {
            return ImmutableDictionary<TProperty, TKey>.Empty;
        }

        internal override void Add(Dictionary<UniquePropertyIndex<TValue, TKey>, object> indexedUniqueProperties,
                                   object keysByPropertyUntyped, TKey key, TValue value)
        {
            // A rejected value leaves indexedUniqueProperties untouched.
            if (!this.includeValue(value))
            {
                return;
            }
            var keysByProperty = (ImmutableDictionary<TProperty, TKey>)keysByPropertyUntyped;
            indexedUniqueProperties[this] = Add(keysByProperty, this.propertyFromValue(value), key);
        }

        internal override void Update(Dictionary<UniquePropertyIndex<TValue, TKey>, object> indexedUniqueProperties,
                                      object keysByPropertyUntyped, TKey key, TValue newValue, TValue oldValue)
        {
            var keysByProperty = (ImmutableDictionary<TProperty, TKey>)keysByPropertyUntyped;
            // The old property is removed before the new one is added. If the property is
            // unchanged, reversing the order would add the entry and then remove it again.
            if (this.includeValue(oldValue))
            {
                keysByProperty = Remove(keysByProperty, this.propertyFromValue(oldValue), key);
            }
            if (this.includeValue(newValue))
            {
                keysByProperty = Add(keysByProperty, this.propertyFromValue(newValue), key);
            }
            // The result is written back only after both steps succeed. If Add throws, the removal
            // of the old property is not stored either.
            indexedUniqueProperties[this] = keysByProperty;
        }

        internal override void Remove(Dictionary<UniquePropertyIndex<TValue, TKey>, object> indexedUniqueProperties,
                                      object keysByPropertyUntyped, TKey key, TValue value)
        {
            if (!this.includeValue(value))
            {
                return;
            }
            var keysByProperty = (ImmutableDictionary<TProperty, TKey>)keysByPropertyUntyped;
            indexedUniqueProperties[this] = Remove(keysByProperty, this.propertyFromValue(value), key);
        }

        private static ImmutableDictionary<TProperty, TKey> Add(ImmutableDictionary<TProperty, TKey> keysByProperty,
                                                                TProperty property, TKey key)
        {
            TKey existingKey;
            // Indexing the same property again for the same key is allowed and overwrites the
            // entry. Only a different key throws, and nothing is stored when it does. A null
            // property makes the ImmutableDictionary lookup throw ArgumentNullException.
            if (keysByProperty.TryGetValue(property, out existingKey) && !EqualityComparer<TKey>.Default.Equals(existingKey, key))
            {
                throw new ArgumentException(string.Format("Property {0} of key {1} is already indexed for key {2}", property, key, existingKey));
            }
            return keysByProperty.SetItem(property, key);
        }

        private static ImmutableDictionary<TProperty, TKey> Remove(ImmutableDictionary<TProperty, TKey> keysByProperty,
                                                                   TProperty property, TKey key)
        {
            TKey existingKey;
            // The entry is removed only while it still maps to this key, so a stale old value
            // cannot drop another key's entry. A missing property is a no-op.
            if (keysByProperty.TryGetValue(property, out existingKey) && EqualityComparer<TKey>.Default.Equals(existingKey, key))
            {
                return keysByProperty.Remove(property);
            }
            return keysByProperty;
        }
    }
}
