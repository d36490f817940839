/*
 * Immutable pairing of a tracked file with a long position; with no equality override, two
 * instances compare by reference.
 */
using Dordalor.Client.Cache;

namespace Dordalor.Client
{
	public class TrackedFileAndPosition
	{
		private readonly TrackedFile trackedFile;
		private readonly long position;

		public TrackedFile TrackedFile => trackedFile;

		public long Position => position;

		public TrackedFileAndPosition(TrackedFile trackedFile, long position)
		{
			this.trackedFile = trackedFile;
			this.position = position;
		}
	}
}
