using System;

namespace Dordalor.Client.Drive.Interop
{
    /// <summary>
    /// Shell handles have a known invalid value (-1).
    /// </summary>
    public struct HANDLE: IEquatable<HANDLE>
    {
        /// <summary>
        /// A default HANDLE holds zero, so it reports IsNull rather than IsInvalid.
        /// </summary>
        public IntPtr Value { get; }
        
        /// <summary>
        /// Constructs a handle.
        /// </summary>
        public HANDLE(IntPtr value)
        {
            this.Value = value;
        }

        /// <summary>
        /// Constructs a handle.
        /// </summary>
        public HANDLE(int value) : this(new IntPtr(value))
        {
        }

        /// <summary>
        /// Constructs a handle.
        /// </summary>
        public HANDLE(long value) : this(new IntPtr(value))
        {
        }

        /// <summary>
        /// Determines whether handles are equal.
        /// </summary>
        public bool Equals(HANDLE other)
        {
            return this.Value == other.Value;
        }

        /// <summary>
        /// Determines whether handles are equal.
        /// </summary>
        public override bool Equals(object other)
        {
            // Null or any non-HANDLE argument, including a boxed IntPtr, yields false.
            return other is HANDLE && this.Equals((HANDLE)other);
        }

        /// <summary>
        /// Returns a hash code.
        /// </summary>
        public override int GetHashCode()
        {
            // Hashes only Value, matching Equals so equal handles share a hash.
            return this.Value.GetHashCode();
        }

        /// <summary>
        /// Constructs a string representation of the handle.
        /// </summary>
        public override string ToString()
        {
            // X8 pads to at least eight hex digits; wider values print in full, so INVALID shows
            // as 0xFFFFFFFF in a 32-bit process and 0xFFFFFFFFFFFFFFFF in a 64-bit one.
            return string.Format("0x") + this.Value.ToString("X8");
        }

        /// <summary>
        /// Determines whether the handle is the invalid value.
        /// </summary>
        public bool IsInvalid => this.Value == HANDLE.INVALID.Value;

        /// <summary>
        /// Determines whether the handle is the null value.
        /// </summary>
        public bool IsNull => this.Value == HANDLE.NULL.Value;

        /// <summary>
        /// Standard shell "invalid handle" value. (-1).
        /// </summary>
        public static readonly HANDLE INVALID = new HANDLE(new IntPtr(-1));

        /// <summary>
        /// Shell "null handle" value (0x00).
        /// </summary>
        public static readonly HANDLE NULL = new HANDLE(IntPtr.Zero);
        
        public static bool operator ==(HANDLE left, HANDLE right)
        {
            return left.Value == right.Value;
        }

        public static bool operator !=(HANDLE left, HANDLE right)
        {
            return left.Value != right.Value;
        }

        /// <summary>
        /// Implicit so raw pointers pass directly where a HANDLE is expected.
        /// </summary>
        public static implicit operator HANDLE(IntPtr value)
        {
            return new HANDLE(value);
        }

        public static explicit operator IntPtr(HANDLE handle)
        {
            return handle.Value;
        }
    }
}
