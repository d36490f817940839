namespace Dordalor.Client
{
    /// <summary>
    /// Stand-in for the licensing runtime's website key (sign-on service): ServerUrls puts its
    /// public key parameter into the sign-on parameters. The product's key is not in the sources,
    /// so the parameter is empty and the sign-on page is reached without one.
    /// </summary>
    internal static class RuntimeLicensing
    {
        public const string MyWebsiteRsaPublicKeyParameter = "";
    }
}
