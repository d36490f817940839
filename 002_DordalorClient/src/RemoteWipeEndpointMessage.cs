/*
 * Signals a remote-wipe exit request, carrying whether unlinking the machine may be skipped when
 * the network is off.
 */
namespace Dordalor.Client
{
	public class RemoteWipeEndpointMessage
	{
		public RemoteWipeEndpointMessage(bool skipUnlinkMachineWhenNetworkOff)
		{
			this.SkipUnlinkMachineWhenNetworkOff = skipUnlinkMachineWhenNetworkOff;
		}

		public bool SkipUnlinkMachineWhenNetworkOff { get; }

		public override string ToString()
		{
			return "Dordalor has received a request from your account administrator to exit because of a Remote Wipe action.";
		}
	}
}
