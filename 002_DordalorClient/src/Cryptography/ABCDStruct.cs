namespace Dordalor.Client.Cryptography
{
    /// <summary>
    /// Contains 4, 32-bit values as A, B, C, D order.
    /// </summary>
    internal struct ABCDStruct
    {
        /// <summary>
        /// Fields stay in A, B, C, D order as the type's summary states.
        /// </summary>
        public uint A;
        public uint B;
        public uint C;
        public uint D;
    }
}
