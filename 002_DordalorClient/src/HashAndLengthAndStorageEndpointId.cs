/*
 * Immutable key made of a SHA-256 hash, a byte length and a storage endpoint Guid. Equals and both
 * operators compare all three fields, while the hash code uses the content hash alone. CompareTo
 * gives a total order, so keys can be sorted or used in ordered collections.
 */
using System;

using Dordalor.Client.Hash;

namespace Dordalor.Client
{
    public class HashAndLengthAndStorageEndpointId : IComparable<HashAndLengthAndStorageEndpointId>
    {
        readonly Sha256Hash hash;
        readonly long length;
        readonly Guid storageEndpointId;

        public HashAndLengthAndStorageEndpointId(Sha256Hash hash, long length, Guid storageEndpointId)
        {
            this.hash = hash;
            this.length = length;
            this.storageEndpointId = storageEndpointId;
        }

        public Sha256Hash Hash => hash;

        public long Length => length;

        public Guid StorageEndpointId => storageEndpointId;

        public override bool Equals(object obj)
        {
            var other = obj as HashAndLengthAndStorageEndpointId;
            return other != null && other.hash == hash && other.length == length && other.storageEndpointId == storageEndpointId;
        }

        public override int GetHashCode()
        {
            // Equal keys always have equal hashes, so using only the content hash stays consistent
            // with Equals; keys differing only in length or endpoint fall into one bucket.
            return hash.GetHashCode();
        }

        /// <summary>
        /// Two null operands are equal and one null operand makes them unequal; fields are compared
        /// only after both sides are known to be non-null.
        /// </summary>
        public static bool operator ==(HashAndLengthAndStorageEndpointId r, HashAndLengthAndStorageEndpointId l)
        {
            if (ReferenceEquals(r, null))
            {
                return ReferenceEquals(l, null);
            }
            return !ReferenceEquals(l, null) && (r.hash == l.hash && r.length == l.length && r.storageEndpointId == l.storageEndpointId);
        }

        public static bool operator !=(HashAndLengthAndStorageEndpointId r, HashAndLengthAndStorageEndpointId l)
        {
            if (ReferenceEquals(r, null))
            {
                return !ReferenceEquals(l, null);
            }
            // Mirrors == exactly: true when just one side is null or any of the three fields
            // differs.
            return ReferenceEquals(l, null) || (r.hash != l.hash || r.length != l.length || r.storageEndpointId != l.storageEndpointId);
        }

        /// <summary>
        /// Precondition: other must not be null, since its fields are read directly. Keys order by
        /// length first, then by hash, then by endpoint Guid. For example, a 10-byte key sorts
        /// before a 20-byte key whatever their hashes, and two 10-byte keys with the same hash are
        /// ordered by endpoint Guid.
        /// </summary>
        public int CompareTo(HashAndLengthAndStorageEndpointId other)
        {
            var result = length.CompareTo(other.length);
            if (result == 0)
            {
                result = hash.CompareTo(other.hash);
                if (result == 0)
                {
                    result = storageEndpointId.CompareTo(other.storageEndpointId);
                }
            }
            return result;
        }
    }
}
