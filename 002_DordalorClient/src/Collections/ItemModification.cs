/*
 * Records one change to an item as a before and after pair: a null original means the item was
 * added, a null new value means it was removed, and two non-null values mean it was updated. The
 * constructor rejects a pair that is null on both sides, and the values are set only there, so
 * exactly one of the three flags holds for any instance. Equality and hashing compare both sides
 * with the default comparer.
 */
using System;
using System.Collections.Generic;

namespace Dordalor.Client.Collections
{
    public class ItemModification<T>
        where T : class
    {
        public ItemModification(T originalItem, T newItem)
        {
            // Two nulls would describe no change and match none of the three flags.
            if (object.Equals(originalItem, null) && object.Equals(newItem, null))
            {
                throw new ArgumentOutOfRangeException();
            }
            Original = originalItem;
            New = newItem;
        }

        public T Original { get; private set; }

        public T New { get; private set; }

        public bool IsAdded
        {
            get { return object.Equals(Original, null) && !object.Equals(New, null); }
        }

        public bool IsUpdated
        {
            get { return !object.Equals(Original, null) && !object.Equals(New, null); }
        }

        public bool IsRemoved
        {
            get { return !object.Equals(Original, null) && object.Equals(New, null); }
        }

        public override bool Equals(object obj)
        {
            var modification = obj as ItemModification<T>;
            return modification != null &&
                   EqualityComparer<T>.Default.Equals(Original, modification.Original) &&
                   EqualityComparer<T>.Default.Equals(New, modification.New);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The default comparer hashes null as 0, so added and removed records still hash;
                // unchecked lets the multiply by 397 wrap instead of throwing.
                return (EqualityComparer<T>.Default.GetHashCode(Original)*397) ^ EqualityComparer<T>.Default.GetHashCode(New);
            }
        }
    }
}
