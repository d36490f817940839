/*
 * Reads the storage node GUID from a response by giving Transfer a lookup over its headers.
 */
namespace Dordalor.Client
{
	using System.Net;

	public static class HttpWebResponseExtension
	{
		public static string GetStorageNodeGuid( this HttpWebResponse response )
		{
			return Transfer.GetStorageNodeGuid( header => response.Headers[ header ] );
		}
	}
}
