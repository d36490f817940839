/*
 * Immutable message naming a tracked file whose download failed and whether to retry later; two
 * messages are equal when both the file and the flag match.
 */
using Dordalor.Client.Cache;

namespace Dordalor.Client
{
    public class FileDownloadErrorMessage
    {
        readonly TrackedFile trackedFile;
        readonly bool retryLater;

        public FileDownloadErrorMessage(TrackedFile trackedFile, bool retryLater)
        {
            this.trackedFile = trackedFile;
            this.retryLater = retryLater;
        }

        public TrackedFile TrackedFile => trackedFile;

        public bool RetryLater => retryLater;

        public override bool Equals(object obj)
        {
            var rhs = obj as FileDownloadErrorMessage;
            return rhs != null && trackedFile.Equals(rhs.trackedFile) && retryLater.Equals(rhs.retryLater);
        }

        public override int GetHashCode()
        {
            // Hashes only the file's Id, so messages differing only in the retry flag share a hash
            // code, which Equals still tells apart.
            return trackedFile.Id.GetHashCode();
        }
    }
}
