namespace Dordalor.Client
{
    /// <summary>
    /// Fixed pieces of the storage endpoints' URLs (StorageEndpoint): the separator and the API
    /// version segments.
    /// </summary>
    internal static class StringConstants
    {
        public const char FORWARD_SLASH_CHARACTER = '/';
        public const string API_VERSION3 = "v3";
        public const string API_VERSION5 = "v5";
    }
}
