namespace Dordalor.Client {
    /// <summary>
    /// Operating system kind.
    /// </summary>
    public enum OSKind {
        /// <summary>
        /// Mac is 0 and so the default value.
        /// </summary>
        Mac,
        Windows
    }
}
