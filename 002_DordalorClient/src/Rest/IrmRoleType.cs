namespace Dordalor.Client.Rest
{
    /// <summary>
    /// Describes an IRM role type.
    /// </summary>
    public enum IrmRoleType
    {
        /// <summary>
        /// No role.
        /// </summary>
        None,

        /// <summary>
        /// Read-only role.
        /// </summary>
        Reader,

        /// <summary>
        /// RW role.
        /// </summary>
        Editor
    }
}
