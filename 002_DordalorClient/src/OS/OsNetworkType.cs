/*
 * Network type values numbered explicitly 0 to 2, so the default is Public.
 */
namespace Dordalor.Client.OS
{
	public enum OsNetworkType
	{
		Public = 0,
		Private = 1,
		Metered = 2,
	}
}
