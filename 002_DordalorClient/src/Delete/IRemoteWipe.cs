/*
 * Declares wiping of sync points, either single or requested ones, or of the whole endpoint; the
 * per-point calls also take the sync points that remain.
 */
using System.Collections.Generic;
using Dordalor.Client.Sync;

namespace Dordalor.Client.Delete {
	public interface IRemoteWipe {
		bool WipeIfNeeded(SyncPoint syncPoint, IEnumerable<SyncPoint> remainingSyncPoints);

		IEnumerable<SyncPoint> WipeRequestedSyncpoints(IEnumerable<SyncPoint> syncPoints, IEnumerable<SyncPoint> remainingSyncPoints);

		void WipeEntireEndpoint(bool skipUnlinkMachineWhenNetworkOff = false);
	}
}
