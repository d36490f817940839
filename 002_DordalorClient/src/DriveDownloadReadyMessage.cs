/*
 * Immutable message pairing a tracked file with whether it is new; Equals compares both values.
 */
using Dordalor.Client.Cache;

namespace Dordalor.Client
{
	public class DriveDownloadReadyMessage
	{
		private readonly TrackedFile trackedFile;
		private readonly bool isNewFile;

		public DriveDownloadReadyMessage(TrackedFile trackedFile, bool isNewFile)
		{
			this.trackedFile = trackedFile;
			this.isNewFile = isNewFile;
		}

		public TrackedFile TrackedFile => trackedFile;

		public bool IsNewFile => isNewFile;

		public override bool Equals(object obj)
		{
			var other = obj as DriveDownloadReadyMessage;
			return other != null
							&& trackedFile == other.trackedFile
							&& IsNewFile == other.isNewFile;
		}

		public override int GetHashCode()
		{
			// Only the file is hashed, so messages that differ only in IsNewFile share a hash but
			// still compare unequal; the file must be non-null here.
			return trackedFile.GetHashCode();
		}
	}
}
