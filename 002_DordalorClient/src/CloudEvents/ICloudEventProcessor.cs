using System.Collections.Generic;
using Dordalor.Client.Cache;
using Dordalor.Client.Rest;
using Dordalor.Client.Sync;
using SyncPoint = Dordalor.Client.Sync.SyncPoint;

namespace Dordalor.Client.CloudEvents
{
	/// <summary>
	/// Both dictionaries are keyed by SyncPath, so each holds at most one record per path. A file
	/// and a folder at the same path go into separate dictionaries.
	/// </summary>
	public interface ICloudEventProcessor
	{
		/// <summary>
		/// Handle event changes to the cache from the SDS for all new events that the server knows about that we didn't
		/// know about before. This cannot be called concurrently from two threads.
		/// </summary>
		/// <param name="syncDataCacheModifier"></param>
		/// <param name="syncPoint"></param>
		/// <param name="cloudEventList"></param>
		/// <param name="updatedTrackedFiles"></param>
		/// <param name="updatedTrackedFolders"></param>
		void ProcessEvents(
			ISyncDataCacheModifier syncDataCacheModifier,
			SyncPoint syncPoint,
			IEnumerable<Event> cloudEventList,
			Dictionary<SyncPath, TrackedFile> updatedTrackedFiles,
			Dictionary<SyncPath, TrackedFolder> updatedTrackedFolders);
	}
}
