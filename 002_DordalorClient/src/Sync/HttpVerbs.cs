/*
 * Holds the standard HTTP method names as upper-case string constants, usable in switch cases.
 */
namespace Dordalor.Client.Sync
{
    public static class HttpVerbs
    {
        public const string Get = "GET";
        public const string Put = "PUT";
        public const string Post = "POST";
        public const string Delete = "DELETE";
        public const string Patch = "PATCH";
    }
}
