
/*
 * Reports whether the client is online or offline, with equality and hashing based solely on that
 * one flag.
 */
namespace Dordalor.Client
{
	public class ConnectionMessage
	{
		private readonly bool connected;

		public bool Connected
		{
			get
			{
				return this.connected;
			}
		}

		public ConnectionMessage(bool connected)
		{
			this.connected = connected;
		}

		public override string ToString()
		{
			return !this.connected ? Properties.Resources.ConnectionMessage_ToString_Offline : Properties.Resources.ConnectionMessage_ToString_Online;
		}

		public override bool Equals(object obj)
		{
			ConnectionMessage connectionMessage;
			if ((connectionMessage = obj as ConnectionMessage) != null)
				return this.connected == connectionMessage.connected;
			return false;
		}

		public override int GetHashCode()
		{
			// Maps false to 0 and true to 1, so messages that Equals treats as equal always share
			// a hash code.
			return !this.connected ? 0 : 1;
		}
	}
}
