/*
 * Wraps a received sequence of sync points, kept by reference, and renders it as each point's text
 * joined by a resource separator.
 */
using System.Collections.Generic;
using System.Linq;

namespace Dordalor.Client
{
    using Resources = Dordalor.Client.Properties.Resources;
	public class SyncPointsRecieved
	{
		private IEnumerable<Sync.SyncPoint> syncPoints;

		public SyncPointsRecieved(IEnumerable<Sync.SyncPoint> syncPoints)
		{
			this.syncPoints = syncPoints;
		}

		public IEnumerable<Sync.SyncPoint> SyncPoints
		{
			get
			{
				return this.syncPoints;
			}
		}

		public override string ToString()
		{
			// Each call enumerates the stored sequence again, so a lazy source is re-run every
			// time.
			return string.Join(Properties.Resources.SyncPointsRecieved_ToString_Comma, this.syncPoints.Select<Sync.SyncPoint, string>(s => s.ToString()).ToArray<string>());
		}
	}
}
