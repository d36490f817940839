using System;
using System.Collections.Generic;

namespace Dordalor.Client.Collections
{
    /// <summary>
    /// A nullable value usable as a dictionary key: "no value" is a key of its own, so an index can
    /// group the items whose property is null.
    /// </summary>
    public struct NullableValue<T> : IEquatable<NullableValue<T>>
        where T : struct
    {
        /// <summary>
        /// Null is the default struct with hasValue false, so it equals every NullableValue built
        /// from a null T?.
        /// </summary>
        public static readonly NullableValue<T> Null = default(NullableValue<T>);

        private readonly bool hasValue;
        private readonly T value;

        public NullableValue(T? value)
        {
            this.hasValue = value.HasValue;
            // A null input stores default(T) here, but Equals and GetHashCode ignore this field
            // when there is no value.
            this.value = value.GetValueOrDefault();
        }

        public bool HasValue
        {
            get { return this.hasValue; }
        }

        public T Value
        {
            get
            {
                if (!this.hasValue)
                {
                    throw new InvalidOperationException("NullableValue has no value");
                }
                return this.value;
            }
        }

        public static implicit operator NullableValue<T>(T? value)
        {
            return new NullableValue<T>(value);
        }

        public static implicit operator T?(NullableValue<T> value)
        {
            return value.hasValue ? value.value : (T?)null;
        }

        public bool Equals(NullableValue<T> other)
        {
            // Null equals only Null. The values are compared only when both sides have one, so
            // Null never equals a stored default(T).
            return this.hasValue == other.hasValue
                   && (!this.hasValue || EqualityComparer<T>.Default.Equals(this.value, other.value));
        }

        public override bool Equals(object obj)
        {
            return obj is NullableValue<T> && Equals((NullableValue<T>)obj);
        }

        public override int GetHashCode()
        {
            // Null hashes to 0, the same as some values (an int 0, for example). Equals still
            // tells them apart.
            return this.hasValue ? EqualityComparer<T>.Default.GetHashCode(this.value) : 0;
        }

        public override string ToString()
        {
            return this.hasValue ? this.value.ToString() : string.Empty;
        }
    }
}
