using System.Collections.Generic;

namespace Dordalor.Client.Collections
{
    /// <summary>
    /// Provides a basic interface for a read-only, immutable, indexed dictionary that may be shared between many threads
    /// without the fear of corruption.  Much less flexible than .net platform dictionary collections.
    /// For increased performance, an initial definition of collection indices is made within the class at the time of creation.
    /// A copy-on-write dictionary is provided by this package as well.
    /// </summary>
    /// <typeparam name="TValue"></typeparam>
    /// <typeparam name="TKey"></typeparam>
    public interface IReadableIndexedDictionary<TValue, TKey> : IEnumerable<KeyValuePair<TKey, TValue>>
    {
        /// <summary>
        /// Supports direct key indexer property retrieval via []
        /// </summary>
        /// <param name="key">The key to locate</param>
        /// <returns>The value associated with the key, or null if the key was not otherwise located.</returns>
        TValue this[TKey key] { get; }

        /// <summary>
        /// Retrieves the total count in the collection
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Returns a collection of the keys inside the dictionary.
        /// </summary>
        IReadOnlyCollection<TKey> Keys { get; }

        /// <summary>
        /// Returns a collection of values inside the dictionary
        /// </summary>
        IReadOnlyCollection<TValue> Values { get; }

        /// <summary>
        /// Returns true if the dictionary contains the specified key
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        bool ContainsKey(TKey key);

        /// <summary>
        /// Retrieves the value for the key
        /// </summary>
        /// <param name="key">The value key</param>
        /// <param name="value">The resulting value</param>
        /// <returns>True if the key is found, false otherwise.</returns>
        bool TryGetValue(TKey key, out TValue value);

        /// <summary>
        /// Retrieves the value in the collection, where the value has a unique property and the indexed property is
        /// known.
        /// </summary>
        /// <typeparam name="TProperty"></typeparam>
        /// <param name="indexedUniqueProperty">The property specification to use for the search.</param>
        /// <param name="propertyValue">The value to search for.</param>
        /// <param name="value">The resulting value</param>
        /// <returns>True if the value if found, false otherwise.</returns>
        bool TryGetValueByProperty<TProperty>(UniquePropertyIndex<TValue, TKey, TProperty> indexedUniqueProperty, TProperty propertyValue, out TValue value);


        /// <summary>
        /// Retrieves the values in the collection, where the value has a property that has multiple matches
        /// and search is known to be indexed.
        /// </summary>
        /// <typeparam name="TProperty"></typeparam>
        /// <param name="manyPropertyIndex">The specification about the indexed property</param>
        /// <param name="propertyValue">The value to search for.</param>
        /// <returns>An enumeration of the resulting values</returns>
        IEnumerable<TValue> GetValuesByProperty<TProperty>(
            ManyPropertyIndex<TValue, TKey, TProperty> manyPropertyIndex,
            TProperty propertyValue);

        /// <summary>
        /// Retrieves the count of values in the collection, where the value has a property that has multiple matches
        /// and search is known to be indexed.
        /// </summary>
        /// <typeparam name="TProperty"></typeparam>
        /// <param name="indexedProperties">The specification about the indexed property</param>
        /// <param name="propertyValue">The value to search for</param>
        /// <returns>The count of resulting values</returns>
        int GetValuesCountByProperty<TProperty>(ManyPropertyIndex<TValue, TKey, TProperty> indexedProperties, TProperty propertyValue);

        /// <summary>
        /// Retrieves the values in the collection, where the value has a property that has multiple matches
        /// against a list of values, and search is known to be indexed for all values.
        /// </summary>
        /// <typeparam name="TProperty"></typeparam>
        /// <param name="manyPropertyIndex">The specification about the indexed property</param>
        /// <param name="propertyValue">The values to search for.</param>
        /// <returns>An enumeration of the resulting values</returns>
        IEnumerable<TValue> GetValuesByProperties<TProperty>(
            ManyPropertyIndex<TValue, TKey, TProperty> manyPropertyIndex,
            IEnumerable<TProperty> propertyValue);

        /// <summary>
        /// Retrieves the count of values in the collection, where the value has a property that has multiple matches
        /// against a list of values, and search is known to be indexed for all values.
        /// </summary>
        /// <typeparam name="TProperty"></typeparam>
        /// <param name="indexedProperties">The specification about the indexed property</param>
        /// <param name="propertyValues">The value to search for</param>
        /// <returns>The count of resulting values</returns>
        int GetValuesCountByProperties<TProperty>(ManyPropertyIndex<TValue, TKey, TProperty> indexedProperties, IEnumerable<TProperty> propertyValues);
    }
}
