/*
 * Defines four constant header-name strings that share one prefix, one each for client instance,
 * data source, customer and user IDs.
 */
namespace Dordalor.Client.Sync
{
  public static class MetaHeaderNames
  {
    public const string ClientInstanceID = "Dordalor-RequestMeta-ClientInstanceID";

    public const string DataSourceID = "Dordalor-RequestMeta-DataSourceID";

    public const string CustomerID = "Dordalor-RequestMeta-CustomerID";

    public const string UserID = "Dordalor-RequestMeta-UserID";
  }
}
