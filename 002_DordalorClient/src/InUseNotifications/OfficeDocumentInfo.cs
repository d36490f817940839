/*
 * Immutable record of an open Office document: its application type, file name and a special view
 * mode flag. A null file name throws, while an empty one is accepted.
 */
namespace Dordalor.Client.InUseNotifications {
    using System;

    public sealed class OfficeDocumentInfo {

        public OfficeAppType AppType { get; private set; }

        public string FileName { get; private set; }

        public bool SpecialViewMode { get; private set; }

        public OfficeDocumentInfo(OfficeAppType appType, string fileName, bool specialViewMode) {
            this.AppType = appType;
            this.FileName = fileName ?? throw new ArgumentNullException("fileName");
            this.SpecialViewMode = specialViewMode;
        }

    }

}
