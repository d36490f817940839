namespace Dordalor.Client {
    /// <summary>
    /// The type of system settings policy to retrieve.
    /// </summary>
    public enum SystemSettingsPolicyType {
        /// <summary>
        /// User setting (stored in HKCU)
        /// </summary>
        User,
        /// <summary>
        /// Computer setting (stored in HKLM)
        /// </summary>
        Computer
    }
    /// <summary>
    /// This enum is declared in this file but is unrelated to settings policy.
    /// </summary>
    public enum TagType {
        UserTag
    }
}
