/*
 * Immutable message recording a deleted sync point and its tracked folder; SyncPath is read
 * through the folder and is null when the folder is null.
 */
using Dordalor.Client.Cache;
using Dordalor.Client.Sync;
using System;

namespace Dordalor.Client
{
	public class SyncPointDeletedMessage
	{
		public SyncPointDeletedMessage(SyncPoint originalSyncPoint, TrackedFolder trackedFolder)
		{
			OriginalSyncPoint = originalSyncPoint;
			TrackedFolder = trackedFolder;
		}

		public SyncPoint OriginalSyncPoint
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
			var other = obj as SyncPointDeletedMessage;
			// Object.Equals handles nulls on either side, but GetHashCode below needs a non-null
			// OriginalSyncPoint.
			return other != null
							&& Object.Equals(OriginalSyncPoint, other.OriginalSyncPoint)
							&& Object.Equals(TrackedFolder, other.TrackedFolder);
		}

		public override int GetHashCode()
		{
			return OriginalSyncPoint.GetHashCode();
		}
	}
}
