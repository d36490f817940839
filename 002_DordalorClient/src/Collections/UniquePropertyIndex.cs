/*
 * Abstract contract for an index over a property: ConstructEmpty makes the index's storage, and
 * Add, Update and Remove are called with that storage as an untyped object, together with a
 * dictionary that maps each index to its storage.
 */
using System.Collections.Generic;

namespace Dordalor.Client.Collections
{
    public abstract class UniquePropertyIndex<TValue, TKey>
    {
        internal abstract object ConstructEmpty();

        internal abstract void Add(Dictionary<UniquePropertyIndex<TValue, TKey>, object> indexedUniqueProperties,
                                   object keysByPropertyUntyped, TKey key, TValue value);

        internal abstract void Update(Dictionary<UniquePropertyIndex<TValue, TKey>, object> indexedUniqueProperties,
                                      object keysByPropertyUntyped, TKey key, TValue newValue, TValue oldValue);

        internal abstract void Remove(Dictionary<UniquePropertyIndex<TValue, TKey>, object> indexedUniqueProperties,
                                      object keysByPropertyUntyped, TKey key, TValue value);
    }
}
