namespace Dordalor.Client.Sync
{
    /// <summary>
    /// The HTTP methods the web services clients send (the method string of their requests).
    /// </summary>
    public static class HttpMethods
    {
        public const string GET = "GET";
        public const string POST = "POST";
        public const string PUT = "PUT";
        public const string DELETE = "DELETE";
        public const string PATCH = "PATCH";
    }
}
