/*
 * Immutable record of one file open in an Office application, pairing its full path with the
 * application type and in-use status; all three are fixed at construction and exposed read-only.
 */
using Dordalor.Client.InUseNotifications;

namespace Dordalor.Client.Windows.InUseNotifications
{
    internal class OfficeFileInUse
    {
        private readonly string fullFileName;
        private readonly OfficeAppType appType;
        private readonly FileInUseStatus status;
        public string FullFileName { get { return this.fullFileName; } }
        public OfficeAppType AppType { get { return this.appType; } }
        public FileInUseStatus Status { get { return this.status; } }

        public OfficeFileInUse(string fullFileName, OfficeAppType appType, FileInUseStatus status)
        {
            // Null, empty or whitespace-only paths are rejected, so FullFileName is never blank.
            if (string.IsNullOrWhiteSpace(fullFileName))
            {
                throw new System.ArgumentException("fullFileName cannot be null or empty or contains only white spaces.", "fullFileName");
            }

            this.fullFileName = fullFileName;
            this.appType = appType;
            this.status = status;
        }
    }
}
