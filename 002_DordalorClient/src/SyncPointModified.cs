/*
 * Pairs an original and a modified SyncPoint with value equality over both members, and lists the
 * properties that differ between them using DeepCompare.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Dordalor.Client.Sync;


namespace Dordalor.Client
{
    public class SyncPointModified
    {
        public SyncPointModified(SyncPoint original, SyncPoint modifed)
        {
            if (original == null)
                throw new ArgumentNullException("original");
            if (modifed == null)
                throw new ArgumentNullException("modified");
            Original = original;
            Modified = modifed;
        }


        public SyncPoint Original { get; }


        public SyncPoint Modified { get; }

        public override bool Equals(object obj)
        {
            var other = obj as SyncPointModified;
            return other != null && Original.Equals(other.Original) && Modified.Equals(other.Modified);
        }


        /// <summary>
        /// A Tuple of the same two members keeps the hash code consistent with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return Tuple.Create(Original, Modified).GetHashCode();
        }

        public IEnumerable<string> GetChangedProperties()
        {
            Original.DeepCompare(Modified, out var properties);
            // A null property list from DeepCompare becomes an empty sequence, so callers can
            // enumerate the result without checking it.
            return properties ?? Enumerable.Empty<string>();
        }
    }
}
