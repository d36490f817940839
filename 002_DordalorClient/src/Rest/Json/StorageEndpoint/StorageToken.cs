namespace Dordalor.Client.Rest.Json.StorageEndpoint
{
    /// <summary>
    /// The storage endpoint's reply to an access token request (JSON): the token to send with
    /// later storage requests.
    /// </summary>
    public class StorageToken
    {
        public string Token { get; set; }
    }
}
