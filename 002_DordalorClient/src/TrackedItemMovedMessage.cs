/*
 * Generic message for a tracked item of any TrackedItem subtype that has moved, keeping the sync
 * path it left. Equality compares that path and the item, and messages built with different type
 * arguments never compare equal.
 */
using Dordalor.Client.Cache;

namespace Dordalor.Client
{
	public class TrackedItemMovedMessage<TTrackedItem> where TTrackedItem : TrackedItem
	{
		public TrackedItemMovedMessage(SyncPath originalSyncPath, TTrackedItem trackedItem)
		{
			OriginalSyncPath = originalSyncPath;
			TrackedItem = trackedItem;
		}

		/// <summary>
		/// The sync path that was abandoned due to renames, moves, or other source changes.
		/// </summary>
		public SyncPath OriginalSyncPath
		{
			get;
			private set;
		}

		public TTrackedItem TrackedItem
		{
			get;
			private set;
		}

		public override bool Equals(object obj)
		{
			var other = obj as TrackedItemMovedMessage<TTrackedItem>;
			// The == on TrackedItem binds to what is available for the TrackedItem constraint, not
			// to any overload on the concrete type argument.
			return other != null
				&& other.OriginalSyncPath == this.OriginalSyncPath
				&& other.TrackedItem == this.TrackedItem;
		}

		public override int GetHashCode()
		{
			// Only the original path is hashed, so it must be non-null.
			return OriginalSyncPath.GetHashCode();
		}
	}
}
