using Dordalor.Client.Cache;

namespace Dordalor.Client
{
	/// <summary>
	/// Event raised when a folder has been submitted to scan according to available pipeline settings.
	/// </summary>
	public class FolderSubmittedMessage
	{
		private readonly SyncDirState syncDirStateBeforeSubmit;
		private readonly TrackedFolder trackedFolder;

		public FolderSubmittedMessage(SyncDirState syncDirStateBeforeSubmit, TrackedFolder trackedFolder)
		{
			this.syncDirStateBeforeSubmit = syncDirStateBeforeSubmit;
			this.trackedFolder = trackedFolder;
		}

		/// <summary>
		/// The state of the TrackedFolder at the time it was submitted.
		/// </summary>
		public SyncDirState SyncDirStateBeforeSubmit
		{
			get
			{
				return syncDirStateBeforeSubmit;
			}
		}

		/// <summary>
		/// The TrackedFolder
		/// </summary>
		public TrackedFolder TrackedFolder
		{
			get
			{
				return trackedFolder;
			}
		}

		/// <summary>
		/// The folder is compared with ==, which is reference equality unless TrackedFolder
		/// overloads the operator.
		/// </summary>
		public override bool Equals(object obj)
		{
			var other = obj as FolderSubmittedMessage;
			return other != null
				&& this.syncDirStateBeforeSubmit == other.syncDirStateBeforeSubmit
				&& this.trackedFolder == other.trackedFolder;
		}

		public override int GetHashCode()
		{
			// Throws NullReferenceException when trackedFolder is null, while Equals accepts null.
			return trackedFolder.GetHashCode() ^ syncDirStateBeforeSubmit.GetHashCode();
		}
	}
}
