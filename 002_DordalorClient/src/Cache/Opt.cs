namespace Dordalor.Client.Cache
{
    /// <summary>
    /// An optional argument: default(Opt&lt;T&gt;) means "not given", so a Set method can tell a
    /// value left unchanged from a value set to null.
    /// </summary>
    public struct Opt<T>
    {
        private readonly bool hasValue;
        private readonly T value;

        public Opt(T value)
        {
            this.hasValue = true;
            this.value = value;
        }

        public bool HasValue
        {
            get { return this.hasValue; }
        }

        public T Value
        {
            get { return this.value; }
        }

        /// <summary>
        /// The given value, or current when none was given.
        /// </summary>
        public T Or(T current)
        {
            return this.hasValue ? this.value : current;
        }

        public static implicit operator Opt<T>(T value)
        {
            return new Opt<T>(value);
        }
    }
}
