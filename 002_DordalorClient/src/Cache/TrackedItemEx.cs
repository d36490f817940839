/*
 * Builds a read-only dictionary of tracked items keyed by sync path ComparisonName; two items with
 * the same key make ToDictionary throw.
 */
using System.Collections.Generic;
using System.Linq;
using Dordalor.Client.Collections;

namespace Dordalor.Client.Cache
{
	public static class TrackedItemEx
	{
		public static ReadOnlyDictionaryWrapper<string, T> ToReadOnlyDictionaryWrapper<T>(this IEnumerable<T> cachedItems)
			where T : TrackedItem
		{
			return new ReadOnlyDictionaryWrapper<string, T>(cachedItems.ToDictionary(sd => sd.SyncPath.ComparisonName));
		}
	}
}
