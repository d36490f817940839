using Dordalor.Client.Cache;
using System;

namespace Dordalor.Client
{
	/// <summary>
	/// Event raised when a synced file has been unlocked
	/// </summary>
	public class FileUnlockedMessage
	{
		public FileUnlockedMessage(TrackedFile trackedFile, FileLock removedFileLock)
		{
			// Both arguments are required; null throws at construction, so Equals and GetHashCode
			// never see null.
			TrackedFile = trackedFile ?? throw new ArgumentNullException(nameof(trackedFile));
			RemovedFileLock = removedFileLock ?? throw new ArgumentNullException(nameof(removedFileLock));
		}

		/// <summary>
		/// The TrackedFile
		/// </summary>
		public TrackedFile TrackedFile { get; }

		/// <summary>
		/// The FileLock that has been unlocked
		/// </summary>
		public FileLock RemovedFileLock { get; }

		public override bool Equals(object obj)
		{
			var other = obj as FileUnlockedMessage;
			return other != null
				&& this.TrackedFile.Equals(other.TrackedFile)
				&& this.RemovedFileLock.Equals(other.RemovedFileLock);
		}

		public override int GetHashCode()
		{
			// Tuple hashing combines both values, consistent with Equals comparing both.
			return (TrackedFile, RemovedFileLock).GetHashCode();
		}
	}
}
