/*
 * Names of custom HTTP headers that carry a storage password and a refresh token.
 */
namespace Dordalor.Client.Sync {

  public static class HttpHeaders {
    public const string DORDALOR_STORAGE_PASSWORD = "Dordalor-Storage-Password";
    public const string DORDALOR_STORAGE_REFRESH_TOKEN = "Dordalor-Storage-Refresh-Token";
  }
}
