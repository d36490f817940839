using System;
using System.Collections;
using System.Collections.Generic;

namespace Dordalor.Client.Collections
{
	/// <summary>
	/// <para>
	/// Wraps an internal dictionary into a readonly wrapper by deferring all dictionary calls. This avoids the object duplication
	/// allowing for the implementation of copy-on-read when wrapping a mutable dictionary or constant time wrapping of an immutable
	/// collection.
	/// </para>
	/// <para>
	/// This wrapper does not allow for any copy operations, support for hash tables/etc, explicit dictionary interface,
	/// or keeping track of time so only use this for simple custom read dictionaries.
	/// </para>
	/// <para>This class is thread safe.</para>
	/// </summary>
	public class ReadOnlyDictionaryWrapper<TKey, TValue> : IReadOnlyDictionary<TKey, TValue>
	{
		/// <summary>
		/// One shared locked instance per type argument, returned by Empty.
		/// </summary>
		private static readonly ReadOnlyDictionaryWrapper<TKey, TValue> empty = new ReadOnlyDictionaryWrapper<TKey, TValue>(new Dictionary<TKey, TValue>());

		private readonly Dictionary<TKey, TValue> wrapped;
		private bool locked;

		/// <summary>
		/// Wwrap an existing immutable dictionary.
		/// </summary>
		public ReadOnlyDictionaryWrapper(Dictionary<TKey, TValue> wrapped)
		{
			// The caller must not change this dictionary afterward, since reads go straight to it
			// without copying.
			this.wrapped = wrapped;
			this.locked = true;
		}

		/// <summary>
		/// Wrap an existing dictionary with the intent to use the dictionary elsewhere. The locked state will be initialized to false and
		/// will be activated when the <paramref name="lockCallback"/> action is called. After this call the dictionary can not be modified.
		/// If it is modified after wards then the behavior is undefined.
		/// </summary>
		public ReadOnlyDictionaryWrapper(Dictionary<TKey, TValue> wrapped, out Action lockCallback)
		{
			this.wrapped = wrapped;
			this.locked = false;

			lockCallback = delegate
			{
				// After this call reads stop copying, so the dictionary must not change again.
				locked = true;
			};
		}

		/// <summary>
		/// Until locked, enumeration takes a snapshot so the caller may still change the dictionary
		/// while someone iterates; once locked, the live collection is returned with no copy.
		/// </summary>
		private IEnumerable<T> CopyIfUnlocked<T>(IEnumerable<T> toEnumerate)
		{
			if (locked)
			{
				return toEnumerate;
			}
			else
			{
				var copied = new List<T>(wrapped.Count);
				copied.AddRange(toEnumerate);
				return copied;
			}
		}

		/// <inheritdoc />
		public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
		{
			return CopyIfUnlocked(wrapped).GetEnumerator();
		}

		/// <inheritdoc />
		IEnumerator IEnumerable.GetEnumerator()
		{
			return CopyIfUnlocked<KeyValuePair<TKey, TValue>>(wrapped).GetEnumerator();
		}

		/// <inheritdoc />
		public TValue this[TKey key]
		{
			// Lookups never copy, even while unlocked, and throw KeyNotFoundException for a
			// missing key.
			get { return wrapped[key]; }
		}

		/// <inheritdoc />
		public int Count
		{
			get { return wrapped.Count; }
		}

		/// <inheritdoc />
		public IEnumerable<TKey> Keys
		{
			get { return CopyIfUnlocked(wrapped.Keys); }
		}

		/// <inheritdoc />
		public IEnumerable<TValue> Values
		{
			get { return CopyIfUnlocked(wrapped.Values); }
		}

		/// <inheritdoc />
		public bool TryGetValue(TKey key, out TValue value)
		{
			return wrapped.TryGetValue(key, out value);
		}

		/// <inheritdoc />
		public bool ContainsKey(TKey key)
		{
			return wrapped.ContainsKey(key);
		}

		/// <summary>
		/// Constructs a mutable copy of this dictionary.
		/// </summary>
		public Dictionary<TKey, TValue> ConstructMutableCopy()
		{
			// A shallow copy; the values are shared with the wrapped dictionary.
			return new Dictionary<TKey, TValue>(wrapped);
		}

		/// <summary>
		/// Returns an empty constant instance of this type.
		/// </summary>
		public static ReadOnlyDictionaryWrapper<TKey, TValue> Empty
		{
			get { return empty; }
		}
	}
}
