using System.Collections.Generic;
using System.Collections.Immutable;

namespace Dordalor.Client.Collections
{
    /// <summary>
    /// Base for indexes that group keys by a property that many values may share; each index keeps
    /// its own untyped store, created by ConstructEmpty, in the shared dictionary.
    /// </summary>
    public abstract class ManyPropertyIndex<TValue, TKey>
    {
        internal abstract object ConstructEmpty();

        internal abstract void Add(Dictionary<ManyPropertyIndex<TValue, TKey>, object> indexedManyProperties,
                                   object keysByPropertyUntyped, TKey key, TValue value);

        internal abstract void Update(Dictionary<ManyPropertyIndex<TValue, TKey>, object> indexedManyProperties,
                                      object keysByPropertyUntyped, TKey key, TValue newValue, TValue oldValue);

        internal abstract void Remove(Dictionary<ManyPropertyIndex<TValue, TKey>, object> indexedManyProperties,
                                      object keysByPropertyUntyped, TKey key, TValue value);
    }

    /// <summary>
    /// Groups the keys by one property of the values. The store is immutable, so a snapshot that
    /// holds it never sees later changes.
    /// </summary>
    public class ManyPropertyIndex<TValue, TKey, TProperty> : ManyPropertyIndex<TValue, TKey>
    {
        private readonly PropertyFromValueDelegate<TValue, TProperty> propertyFromValue;

        public ManyPropertyIndex(PropertyFromValueDelegate<TValue, TProperty> propertyFromValue)
        {
            this.propertyFromValue = propertyFromValue;
        }

        internal IEnumerable<TKey> GetKeys(object keysByPropertyUntyped, TProperty property)
        {
            ImmutableHashSet<TKey> keys;
            // The cast only succeeds on the store that ConstructEmpty made for this index.
            if (((ImmutableDictionary<TProperty, ImmutableHashSet<TKey>>)keysByPropertyUntyped).TryGetValue(property, out keys))
            {
                return keys;
            }
            // A property with no keys gives an empty set, never null.
            return ImmutableHashSet<TKey>.Empty;
        }

        internal int GetCount(object keysByPropertyUntyped, TProperty property)
        {
            ImmutableHashSet<TKey> keys;
            if (((ImmutableDictionary<TProperty, ImmutableHashSet<TKey>>)keysByPropertyUntyped).TryGetValue(property, out keys))
            {
                return keys.Count;
            }
            return 0;
        }

        internal override object ConstructEmpty()
        {
            return ImmutableDictionary<TProperty, ImmutableHashSet<TKey>>.Empty;
        }

        internal override void Add(Dictionary<ManyPropertyIndex<TValue, TKey>, object> indexedManyProperties,
                                   object keysByPropertyUntyped, TKey key, TValue value)
        {
            var keysByProperty = (ImmutableDictionary<TProperty, ImmutableHashSet<TKey>>)keysByPropertyUntyped;
            indexedManyProperties[this] = Add(keysByProperty, this.propertyFromValue(value), key);
        }

        internal override void Update(Dictionary<ManyPropertyIndex<TValue, TKey>, object> indexedManyProperties,
                                      object keysByPropertyUntyped, TKey key, TValue newValue, TValue oldValue)
        {
            var oldProperty = this.propertyFromValue(oldValue);
            var newProperty = this.propertyFromValue(newValue);
            // If the property is unchanged, the key stays in its group and the store is left as it
            // is.
            if (EqualityComparer<TProperty>.Default.Equals(oldProperty, newProperty))
            {
                return;
            }
            var keysByProperty = (ImmutableDictionary<TProperty, ImmutableHashSet<TKey>>)keysByPropertyUntyped;
            // The key is removed from the old property's group and then added to the new
            // property's group.
            indexedManyProperties[this] = Add(Remove(keysByProperty, oldProperty, key), newProperty, key);
        }

        internal override void Remove(Dictionary<ManyPropertyIndex<TValue, TKey>, object> indexedManyProperties,
                                      object keysByPropertyUntyped, TKey key, TValue value)
        {
            var keysByProperty = (ImmutableDictionary<TProperty, ImmutableHashSet<TKey>>)keysByPropertyUntyped;
            indexedManyProperties[this] = Remove(keysByProperty, this.propertyFromValue(value), key);
        }

        private static ImmutableDictionary<TProperty, ImmutableHashSet<TKey>> Add(
            ImmutableDictionary<TProperty, ImmutableHashSet<TKey>> keysByProperty, TProperty property, TKey key)
        {
            ImmutableHashSet<TKey> keys;
            if (!keysByProperty.TryGetValue(property, out keys))
            {
                keys = ImmutableHashSet<TKey>.Empty;
            }
            // Adding a key that is already in the group leaves the set as it was.
            return keysByProperty.SetItem(property, keys.Add(key));
        }

        private static ImmutableDictionary<TProperty, ImmutableHashSet<TKey>> Remove(
            ImmutableDictionary<TProperty, ImmutableHashSet<TKey>> keysByProperty, TProperty property, TKey key)
        {
            ImmutableHashSet<TKey> keys;
            if (!keysByProperty.TryGetValue(property, out keys))
            {
                // Removing under a property that has no group changes nothing.
                return keysByProperty;
            }
            keys = keys.Remove(key);
            // An emptied group is removed, so no property maps to an empty set. GetCount then
            // returns 0 through the missing-property path.
            return keys.IsEmpty ? keysByProperty.Remove(property) : keysByProperty.SetItem(property, keys);
        }
    }
}
