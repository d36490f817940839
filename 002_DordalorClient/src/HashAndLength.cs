/*
 * Pairs a SHA-256 hash with a length as an immutable value. Equals and the == and != operators all
 * require both fields to match. Ordering sorts by length first, then by hash.
 */
using System;
using Dordalor.Client.Hash;

namespace Dordalor.Client
{
    public class HashAndLength : IComparable<HashAndLength>
    {
        private readonly Sha256Hash hash;
        private readonly long length;

        public HashAndLength(Sha256Hash hash, long length)
        {
            this.hash = hash;
            this.length = length;
        }

        public Sha256Hash Hash { get { return hash; } }
        public long Length { get { return length; } }


        public override bool Equals(object obj)
        {
            var hashAndLength = obj as HashAndLength;
            if (hashAndLength != null)
            {
                var context = hashAndLength;
                return context.hash == hash && context.length == length;
            }
            return false;
        }

        /// <summary>
        /// Only the hash feeds the hash code, so objects that are equal on both fields always share
        /// a code, while objects with the same hash but different lengths simply collide.
        /// </summary>
        public override int GetHashCode()
        {
            return hash.GetHashCode();
        }

        public static bool operator ==(HashAndLength r, HashAndLength l)
        {
            if (ReferenceEquals(r, null))
                return ReferenceEquals(l, null);

            if (ReferenceEquals(l, null))
                return false;

            return r.hash == l.hash && r.length == l.length;
        }

        public static bool operator !=(HashAndLength r, HashAndLength l)
        {
            if (ReferenceEquals(r, null))
                return !ReferenceEquals(l, null);

            if (ReferenceEquals(l, null))
                return true;

            return r.hash != l.hash || r.length != l.length;
        }

        /// <summary>
        /// Length decides first, so length 10 sorts before length 20 whatever the hashes are;
        /// hashes are compared only when the lengths are equal.
        /// </summary>
        public int CompareTo(HashAndLength other)
        {
            var result = length.CompareTo(other.length);
            if (result == 0)
            {
                result = hash.CompareTo(other.hash);
            }
            return result;
        }
    }
}
