namespace Dordalor.Client
{
    /// <summary>
    /// Whether the configuration claims that multi-factor authentication is required
    /// for the authentication process.
    /// Correlated with ConfigurationCertificateAuthenticationStatus enum.
    /// </summary>
    /// <remarks>
    /// The order of enumeration members must match the order at
    /// <see cref="ConfigurationCertificateAuthenticationStatus"/> for mapping.
    /// </remarks>
    public enum CertificateAuthenticationStatus
    {
        /// <summary>
        /// The mapping depends on member positions, so add new members only in matching places in
        /// both enums. Unknown is 0 and so the default.
        /// </summary>
        Unknown,
        None,
        Required
    }
}
