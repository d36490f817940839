/*
 * Wraps one SyncPoint in a message whose text is filled from a resource template with that point's
 * Id and Name.
 */
using Dordalor.Client.Sync;

namespace Dordalor.Client
{
	public class AddSyncPointMessage
	{
		public readonly SyncPoint SyncPoint;

		public AddSyncPointMessage(SyncPoint syncPoint)
		{
			this.SyncPoint = syncPoint;
		}

		public override string ToString()
		{
			return string.Format(Properties.Resources.AddSyncPointMessage_ToString, this.SyncPoint.Id, this.SyncPoint.Name);
		}
	}
}
