/*
 * Stores a 32-byte SHA-256 digest as four unsigned 64-bit words packed big-endian, so the first
 * input byte is the most significant byte of the first word. Values are built only through
 * FromBytes or the hex parsers, which all end in the private constructor. ToString writes the 64
 * uppercase hex digits that ParseFromString reads back. Equality, ordering and the all-zero check
 * compare the four words directly, and a nullable extension turns a missing hash into null text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Threading;

namespace Dordalor.Client.Hash
{

    /// <summary>
    /// Container for SHA-256 hash
    /// </summary>
    public struct Sha256Hash : IComparable<Sha256Hash>
    {
        /// <summary>Length of BINARY hash </summary>
        private const byte HASH_LENGTH = 32;
        /// <summary>Length of HEXADECIMAL algorithm </summary>
        private const byte HEX_HASH_LENGTH = HASH_LENGTH * 2;

        /// <summary>
        /// Constructor from raw data (should not be called directly)
        /// </summary>
        private Sha256Hash(ulong hashPart1, ulong hashPart2, ulong hashPart3, ulong hashPart4)
        {
            this.hashPart1 = hashPart1;
            this.hashPart2 = hashPart2;
            this.hashPart3 = hashPart3;
            this.hashPart4 = hashPart4;
        }

        /// <summary>
        /// Word 1 holds bytes 0–7 and word 4 holds bytes 24–31; the fields are readonly, so a value
        /// never changes after construction.
        /// </summary>
        private readonly ulong hashPart1;
        private readonly ulong hashPart2;
        private readonly ulong hashPart3;
        private readonly ulong hashPart4;

        /// <summary>
        /// Built once from 32 zero bytes when the type initialises; IsEmpty returns true for it.
        /// </summary>
        private static readonly Sha256Hash hashWithZeros = Sha256Hash.FromBytes(new byte[HASH_LENGTH]);

        /// <summary>
        /// Big-endian
        /// </summary>
        private static byte[] GetSubBytes(IEnumerable<byte> bytes, int start, int count)
        {
            byte[] buffer = new byte[count];
            int posInBuf = 0;

            // Copies the bytes from start to start+count-1 in their original order into a fresh
            // buffer.
            for (int i = start; i < start + count; ++i)
                buffer[posInBuf++] = bytes.ElementAt(i);

            // Reversing on little-endian machines makes BitConverter read the first byte as most
            // significant; e.g. bytes 01 02 … 08 yield 0x0102030405060708 on any platform.
            if (BitConverter.IsLittleEndian)
                Array.Reverse(buffer);

            return buffer;
        }



        /// <summary>
        /// Hash of file with zero length
        /// </summary>
        public static Sha256Hash ZERO_LENGTH_FILE
        {
            get { return hashWithZeros; }
        }



        /// <summary>
        /// Is hash empty (consists only of zeros)
        /// </summary>
        /// <returns>True if hash is empty, false otherwise</returns>
        public bool IsEmpty()
        {
            return (hashPart1 == 0 && hashPart2 == 0
                && hashPart3 == 0 && hashPart4 == 0);
        }

        /// <exception cref="ArgumentNullException">Thrown if Hash is null</exception>
        /// <exception cref="InvalidHashException">Thrown if hash's size is incorrect</exception>
        public static Sha256Hash FromBytes(ICollection<byte> hash)
        {
            if (hash == null)
                throw new ArgumentNullException(g.awv.jts());

            // Exactly 32 bytes are required; 31 or 33 bytes throw rather than being padded or
            // truncated.
            if (hash.Count() != HASH_LENGTH)
                throw new InvalidHashException(g.awv.jtt());

            // Each 8-byte slice becomes one word, in order, so the words follow the byte order of
            // the input.
            return new Sha256Hash(
                BitConverter.ToUInt64(GetSubBytes(hash, 0, 8), 0),
                BitConverter.ToUInt64(GetSubBytes(hash, 8, 8), 0),
                BitConverter.ToUInt64(GetSubBytes(hash, 16, 8), 0),
                BitConverter.ToUInt64(GetSubBytes(hash, 24, 8), 0));
        }



        /// <exception cref="ArgumentException">Thrown if hexHash is null</exception>
        /// <exception cref="InvalidHashException">Thrown if hash's size is incorrect</exception>
        /// <exception cref="FormatException">Thrown if hash has incorrect symbols</exception>
        public static Sha256Hash FromString(string hexHash)
        {
            // Null and empty text are rejected here, whereas FromStringToNullable maps them to
            // null.
            if (string.IsNullOrEmpty(hexHash))
                throw new ArgumentException(g.awv.jtu());

            return ParseFromString(hexHash);
        }

        /// <exception cref="InvalidHashException">Thrown if hash's size is incorrect</exception>
        /// <exception cref="FormatException">Thrown if hash has incorrect symbols</exception>
        public static Sha256Hash? FromStringToNullable(string hexHash)
        {
            // Only null or empty input yields null; any other wrong length or non-hex text still
            // throws from ParseFromString.
            if (string.IsNullOrEmpty(hexHash))
                return null;

            return ParseFromString(hexHash);
        }


        public override bool Equals(object obj)
        {
            // A null or differently typed object is never equal; a boxed Sha256Hash is unboxed and
            // compared word by word.
            if (!(obj is Sha256Hash)) return false;
            Sha256Hash other = (Sha256Hash)obj;

            return (hashPart1 == other.hashPart1
                && hashPart2 == other.hashPart2
                && hashPart3 == other.hashPart3
                && hashPart4 == other.hashPart4);
        }

        public override int GetHashCode()
        {
            // Combines the four words' hash codes by addition; Interlocked.Add wraps on overflow
            // rather than throwing.
            int returnValue = 0;
            Interlocked.Add(ref returnValue, hashPart1.GetHashCode());
            Interlocked.Add(ref returnValue, hashPart2.GetHashCode());
            Interlocked.Add(ref returnValue, hashPart3.GetHashCode());
            Interlocked.Add(ref returnValue, hashPart4.GetHashCode());
            return returnValue;
        }

        public override string ToString()
        {
            // X16 pads each word to 16 uppercase hex digits, so leading zeros survive and the
            // result is always 64 characters, which ParseFromString accepts.
            StringBuilder sb = new StringBuilder(HEX_HASH_LENGTH);
            sb.Append(hashPart1.ToString("X16"));
            sb.Append(hashPart2.ToString("X16"));
            sb.Append(hashPart3.ToString("X16"));
            sb.Append(hashPart4.ToString("X16"));
            return sb.ToString();
        }



        public int CompareTo(Sha256Hash other)
        {
            // Compares words from most to least significant as unsigned values, so the ordering
            // matches comparing the 32 bytes lexicographically.
            int cmp = hashPart1.CompareTo(other.hashPart1);
            if (cmp == 0)
            {
                cmp = hashPart2.CompareTo(other.hashPart2);
                if (cmp == 0)
                {
                    cmp = hashPart3.CompareTo(other.hashPart3);
                    if (cmp == 0)
                        cmp = hashPart4.CompareTo(other.hashPart4);
                }
            }

            return cmp;
        }



        public static bool operator ==(Sha256Hash lhs, Sha256Hash rhs)
        {
            // Both operators delegate to Equals(object), so the right-hand value is boxed for the
            // comparison.
            return lhs.Equals(rhs);
        }
        public static bool operator !=(Sha256Hash lhs, Sha256Hash rhs)
        {
            return !lhs.Equals(rhs);
        }





        /// <exception cref="InvalidHashException">Thrown if hash's size is incorrect</exception>
        /// <exception cref="FormatException">Thrown if hash has incorrect symbols</exception>
        private static Sha256Hash ParseFromString(string hexHash)
        {
            // The length must be exactly 64; each 16-character slice is parsed as hex into one
            // word, and a non-hex character makes UInt64.Parse throw FormatException.
            if (hexHash.Length != HEX_HASH_LENGTH)
                throw new InvalidHashException(g.awv.jtw());

            return new Sha256Hash(
                UInt64.Parse(hexHash.Substring(0, 16), System.Globalization.NumberStyles.HexNumber),
                UInt64.Parse(hexHash.Substring(16, 16), System.Globalization.NumberStyles.HexNumber),
                UInt64.Parse(hexHash.Substring(32, 16), System.Globalization.NumberStyles.HexNumber),
                UInt64.Parse(hexHash.Substring(48, 16), System.Globalization.NumberStyles.HexNumber));
        }

    }

    /// <summary>
    /// Thrown by the factory methods when the byte count or hex length does not fit a 32-byte hash.
    /// </summary>
    public class InvalidHashException : Exception
    {
        public InvalidHashException(string msg)
            : base(msg)
        {
        }
    }

    public static class Sha256HashEx_ToStringOrNull
    {
        public static string ToStringOrNull(this Sha256Hash? hash)
        {
            if (hash == null)
                return null;

            // On a nullable that has a value, ToString returns the wrapped hash's 64-digit hex
            // text.
            return hash.ToString();
        }
    }
}
