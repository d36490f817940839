using Dordalor.Client.Cache;

namespace Dordalor.Client
{
	/// <summary>
	/// Event raised when a file has been submitted to scan according to available pipeline settings.
	/// </summary>
	public class FileSubmittedMessage
	{
		private readonly SyncState syncStateBeforeSubmit;
		private readonly TrackedFile trackedFile;

		public FileSubmittedMessage(SyncState syncStateBeforeSubmit, TrackedFile trackedFile)
		{
			this.syncStateBeforeSubmit = syncStateBeforeSubmit;
			this.trackedFile = trackedFile;
		}

		/// <summary>
		/// The state of the TrackedFile at the time it was submitted.
		/// </summary>
		public SyncState SyncStateBeforeSubmit
		{
			get
			{
				return syncStateBeforeSubmit;
			}
		}

		/// <summary>
		/// The TrackedFile
		/// </summary>
		public TrackedFile TrackedFile
		{
			get
			{
				return trackedFile;
			}
		}

		/// <summary>
		/// The file is compared with ==, which is reference equality unless TrackedFile overloads
		/// the operator.
		/// </summary>
		public override bool Equals(object obj)
		{
			var other = obj as FileSubmittedMessage;
			return other != null
				&& this.syncStateBeforeSubmit == other.syncStateBeforeSubmit
				&& this.trackedFile == other.trackedFile;
		}

		public override int GetHashCode()
		{
			// Throws NullReferenceException when trackedFile is null, while Equals accepts null.
			return trackedFile.GetHashCode() ^ syncStateBeforeSubmit.GetHashCode();
		}
	}
}
