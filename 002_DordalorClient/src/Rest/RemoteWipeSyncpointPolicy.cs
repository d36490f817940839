/*
 * Syncpoint remote wipe policy values, numbered explicitly 0 to 2.
 */
namespace Dordalor.Client.Rest
{
	public enum RemoteWipeSyncpointPolicy
	{
		Unknown = 0,
		Disabled = 1,
		Enabled = 2,
	}
}
