namespace Dordalor.Client {
    /// <summary>
    /// ENUM to account HTTP protocol versions.
    /// </summary>
    public enum TransferHttpProtocolVersion {
        /// <summary>
        /// HTTP 1.0
        /// </summary>
        v1_0,

        /// <summary>
        /// HTTP 1.1
        /// </summary>
        v1_1,

        /// <summary>
        /// Members are numbered by position, so inserting one here would change the stored value of
        /// every later member.
        /// </summary>
        v1_2,
        v1_5,
        v1_6,
        v1_8
    }
}
