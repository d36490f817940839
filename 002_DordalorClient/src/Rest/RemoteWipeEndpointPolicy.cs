/*
 * Remote wipe endpoint policy values, numbered explicitly 0 to 2.
 */
namespace Dordalor.Client.Rest
{
	public enum RemoteWipeEndpointPolicy
	{
		Unknown = 0,
		Disabled = 1,
		Enabled = 2,
	}
}
