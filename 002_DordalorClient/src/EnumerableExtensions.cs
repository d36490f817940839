namespace Dordalor.Client
{
	using System;
	using System.Collections.Concurrent;
	using System.Collections.Generic;
	using System.Linq;

	/// <summary>
	/// Sequence helpers used across the client; all are lazy unless they build a dictionary or
	/// list.
	/// </summary>
	public static class EnumerableExtensions
	{
		/// <summary>
		///     Appends an item to the given collection.
		/// </summary>
		public static IEnumerable<T> Append<T>( this IEnumerable<T> enumerable, T item )
		{
			// Deferred: the source is not read until the result is enumerated, and a null source
			// throws only at that point.
			foreach( var value in enumerable )
			{
				yield return value;
			}

			yield return item;
		}

		/// <summary>
		/// Treats a null sequence as empty, so callers can enumerate without a null check.
		/// </summary>
		public static IEnumerable<T> Enumerate<T>( this IEnumerable<T> enumerable )
		{
			if( enumerable != null )
			{
				foreach( var value in enumerable )
				{
					yield return value;
				}
			}
		}

		/// <summary>
		/// Test whether an enumerable equals another enumerable as a sorted sequence by comparable keys.
		/// </summary>
		/// <typeparam name="T">Type of comparable items.</typeparam>
		/// <typeparam name="TComp">Type of comparable keys.</typeparam>
		/// <param name="values">The values to check whether they are sorted-equal to the second.</param>
		/// <param name="second">The sequence to check whether it is sorted-equal to the values.</param>
		/// <param name="keySelector">Sorting and comparison key for each item.</param>
		/// <returns>True if the sequences sort and enumerate as equal.</returns>
		public static bool SortedSequenceEqual<T, TComp>( this IEnumerable<T> values, IEnumerable<T> second, Func<T, TComp> keySelector )
		{
			// Two null sequences count as equal, and a null sequence never equals a non-null one,
			// even an empty one.
			if( values == null && second == null )
			{
				return true;
			}
			if( ( values == null && second != null ) || ( values != null && second == null ) )
			{
				return false;
			}
			// Items are compared with their default equality after sorting, so items with equal
			// keys but different values in a different order can compare unequal.
			var sortedValues = values.OrderBy( keySelector );
			var secondSortedValues = second.OrderBy( keySelector );
			return sortedValues.SequenceEqual( secondSortedValues );
		}

		/// <summary>
		/// Splits the list to batches of given batch size.
		/// </summary>
		/// <typeparam name="T">The enum element type.</typeparam>
		/// <param name="items">The items to batch.</param>
		/// <param name="batchSize">The batch size.</param>
		/// <returns>Elements split into batches.</returns>
		public static IEnumerable<List<T>> Batch<T>( this IEnumerable<T> items, int batchSize )
		{
			// A batchSize of zero or less still yields, because the count check passes after every
			// add, so each batch holds one item.
			var batch = new List<T>( batchSize );
			foreach( var item in items )
			{
				batch.Add( item );
				if( batch.Count >= batchSize )
				{
					yield return batch;
					// A fresh list is made after each yield, so callers may keep earlier batches
					// without them changing.
					batch = new List<T>( batchSize );
				}
			}

			// The last batch may be shorter than batchSize; an empty source yields no batches.
			if( batch.Count > 0 )
			{
				yield return batch;
			}
		}

		/// <summary>
		/// Generates a Dictionary index by key generator from the collection that allows duplicates. 
		/// By default ToDictionary does not allow duplicates; here the last item with a key wins.
		/// </summary>
		/// <typeparam name="T">The element type.</typeparam>
		/// <typeparam name="TKey">The key type.</typeparam>
		/// <param name="items">The element collection.</param>
		/// <param name="getKey">The key generator.</param>
		/// <returns>Dictionary index by key.</returns>
		public static Dictionary<TKey, T> ToDictionary_AllowDuplicates<T, TKey>( this IEnumerable<T> items, Func<T, TKey> getKey )
		{
			var index = new Dictionary<TKey, T>();
			foreach( var item in items )
			{
				// The indexer overwrites, so with keys a, b, a the second item for a is kept.
				index[ getKey( item ) ] = item;
			}
			return index;
		}

		/// <summary>Extension method of LINQ. Gets the distinct list based on propertySelector</summary>
		/// <typeparam name="T">The Type of elements in entity list</typeparam>
		/// <typeparam name="Tid">The Type of property to select distinct elements</typeparam>
		/// <param name="list">The entity list.</param>
		/// <param name="propertySelector">A function to test each element for a property</param>
		/// <returns>List of T. Distinct elements</returns>
		public static IEnumerable<T> DistinctBy<T, Tid>( this IEnumerable<T> list, Func<T, Tid> propertySelector )
		{
			// Keeps the first item per key, in the order keys first appear.
			return list.GroupBy( propertySelector ).Select( key => key.First() );
		}
	}
}
