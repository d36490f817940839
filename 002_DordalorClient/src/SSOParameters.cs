namespace Dordalor.Client
{
    /// <summary>
    /// What a single sign-on page needs: the URL it starts at, the paths and argument names its
    /// answer comes back with, the clause telling that sign-on is not supported, and the
    /// certificate to present.
    /// </summary>
    public class SSOParameters
    {
        public SSOParameters(
            string startUrl,
            string successPath,
            string tokenArgName,
            string errorPath,
            string errorArgName,
            string ssoNotSupportedClause,
            string certificateThumbprint)
        {
            this.StartUrl = startUrl;
            this.SuccessPath = successPath;
            this.TokenArgName = tokenArgName;
            this.ErrorPath = errorPath;
            this.ErrorArgName = errorArgName;
            this.SsoNotSupportedClause = ssoNotSupportedClause;
            this.CertificateThumbprint = certificateThumbprint;
        }

        public string StartUrl { get; }

        public string SuccessPath { get; }

        public string TokenArgName { get; }

        public string ErrorPath { get; }

        public string ErrorArgName { get; }

        public string SsoNotSupportedClause { get; }

        public string CertificateThumbprint { get; }
    }
}
