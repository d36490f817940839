/*
 * Immutable record pairing a full file name with the Office app that has it open and its in-use
 * status.
 */
namespace Dordalor.Client.InUseNotifications {
    using System;

    internal class OfficeFileInUse {

        private readonly string fullFileName;
        private readonly OfficeAppType appType;
        private readonly FileInUseStatus status;

        public string FullFileName {
            get { return fullFileName; }
        }

        public OfficeAppType AppType {
            get { return appType; }
        }

        public FileInUseStatus Status {
            get { return status; }
        }

        public OfficeFileInUse(string fullFileName, OfficeAppType appType, FileInUseStatus status) {
            // Null, empty or whitespace-only names throw ArgumentException, so FullFileName always
            // holds at least one visible character.
            if(string.IsNullOrWhiteSpace(fullFileName)) {
                throw new ArgumentException("File name is invalid", "fullFileName");
            }
            this.fullFileName = fullFileName;
            this.appType = appType;
            this.status = status;
        }

    }

}
