/*
 * Immutable message describing a sync point being unmapped, with its tracked folder and the
 * updated sync point that replaces it. SyncPath is read through the folder and is null when there
 * is no folder.
 */
using Dordalor.Client.Cache;
using Dordalor.Client.Sync;
using System;

namespace Dordalor.Client
{
	public class SyncPointUnMappedMessage
	{
		public SyncPointUnMappedMessage(SyncPoint originalSyncPoint, TrackedFolder trackedFolder, SyncPoint updatedSyncPoint)
		{
			OriginalSyncPoint = originalSyncPoint;
			UpdatedSyncPoint = updatedSyncPoint;
			TrackedFolder = trackedFolder;
		}

		public SyncPoint OriginalSyncPoint
		{
			get;
		}

		/// <summary>
		/// The sync point that has made the to-be-deleted sync point redundant.
		/// </summary>
		public SyncPoint UpdatedSyncPoint
		{
			get;
		}

		public SyncPath SyncPath => TrackedFolder?.SyncPath;

		public TrackedFolder TrackedFolder
		{
			get;
		}

		public override bool Equals(object obj)
		{
			var other = obj as SyncPointUnMappedMessage;
			// Object.Equals compares all three values and tolerates nulls in any of them.
			return other != null
							&& Object.Equals(OriginalSyncPoint, other.OriginalSyncPoint)
							&& Object.Equals(TrackedFolder, other.TrackedFolder)
							&& Object.Equals(UpdatedSyncPoint, other.UpdatedSyncPoint);
		}

		public override int GetHashCode()
		{
			// Both sync points must be non-null here; since addition is symmetric, swapping
			// original and updated gives the same hash while Equals treats them as different.
			return OriginalSyncPoint.GetHashCode() + UpdatedSyncPoint.GetHashCode();
		}
	}
}
