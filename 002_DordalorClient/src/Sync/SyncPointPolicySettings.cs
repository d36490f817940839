/*
 * Holds a sync point's scan and control policy settings and can turn them back into the serialized
 * form. They can be built from explicit values, from server policy objects or from a serialized
 * SyncPointPolicySetting. The last two constructors put PolicyRestriction.Empty in place of any
 * missing restriction. GetPolicyReaction maps a DAS scan result to the matching reaction stored in
 * AccessViaFolder.
 */
using System.Linq;
using log4net;
using Dordalor.Client.Rest.DAS;
using Dordalor.Client.Sync.Serialized;

namespace Dordalor.Client.Sync {
    public class SyncPointPolicySettings {
        private static readonly ILog log = LogManager.GetLogger(typeof(SyncPointPolicySettings));

        public bool Enabled { get; set; }
        public bool ScanAllFileExtensions { get; set; }
        public string[] FileExtensions { get; set; }
        public bool ScanAllFileSizes { get; set; }
        public long MaxFileSize { get; set; }
        public PolicyRestriction AccessViaFolder { get; set; }
        public PolicyRestriction CreateSharedLink { get; set; }
        public PolicyRestriction ShareFolder { get; set; }
        
        /// <summary>
        /// Stores every value as given, with no null substitution. Callers using GetPolicyReaction
        /// need a non-null accessViaFolder, since its members are read directly.
        /// </summary>
        public SyncPointPolicySettings(
            bool enabled,
            bool scanAllFileExtensions, string[] fileExtensions,
            bool scanAllFileSizes, long maxFileSize,
            PolicyRestriction accessViaFolder, PolicyRestriction createSharedLink, PolicyRestriction shareFolder)
        {
            Enabled = enabled;
            ScanAllFileExtensions = scanAllFileExtensions;
            FileExtensions = fileExtensions;
            ScanAllFileSizes = scanAllFileSizes;
            MaxFileSize = maxFileSize;
            AccessViaFolder = accessViaFolder;
            CreateSharedLink = createSharedLink;
            ShareFolder = shareFolder;
        }

        /// <summary>
        /// A null settings leaves scanning disabled, with no extensions and a zero max size. The
        /// control policy is read separately, so the restrictions still come from it.
        /// </summary>
        public SyncPointPolicySettings(PolicySettings settings, ControlPolicy controlPolicy)
        {
            if (settings != null) {
                Enabled = settings.Enabled;
                ScanAllFileExtensions = settings.ScanAllFileExtensions;
                // Extensions are copied only when not scanning all of them. Otherwise
                // FileExtensions stays null, as it also does when the server sends no list.
                if (!settings.ScanAllFileExtensions && settings.FileExtensions != null) {
                    FileExtensions = settings.FileExtensions.Select(e => e.Extension).ToArray();
                }
                ScanAllFileSizes = settings.ScanAllFileSizes;
                // MaxFileSize stays 0 when all sizes are scanned, so any limit the server sends is
                // ignored in that mode.
                if (!settings.ScanAllFileSizes) {
                    MaxFileSize = settings.MaxFileSize;
                }
            }
            else {
                Enabled = false;
                ScanAllFileExtensions = false;
                FileExtensions = null;
                ScanAllFileSizes = false;
                MaxFileSize = 0;
            }

            // Each restriction falls back to Empty when the control policy or its file or folder
            // section is null. AccessViaFolder and CreateSharedLink come from the file section,
            // ShareFolder from the folder section.
            AccessViaFolder = controlPolicy?.FileControlPolicy?.AccessViaFolder ?? PolicyRestriction.Empty;
            CreateSharedLink = controlPolicy?.FileControlPolicy?.CreateSharedLink ?? PolicyRestriction.Empty;
            ShareFolder = controlPolicy?.FolderControlPolicy?.ShareFolder ?? PolicyRestriction.Empty;
        }

        /// <summary>
        /// Unlike the server constructor, this one copies FileExtensions and MaxFileSize without
        /// checking the scan-all flags. Values written by ToSerialized therefore come back
        /// unchanged, except that null restrictions become Empty.
        /// </summary>
        public SyncPointPolicySettings(SyncPointPolicySetting policySetting)
        {
            if (policySetting != null) {
                Enabled = policySetting.Enabled;
                ScanAllFileExtensions = policySetting.ScanAllFileExtensions;
                FileExtensions = policySetting.FileExtensions;
                ScanAllFileSizes = policySetting.ScanAllFileSizes;
                MaxFileSize = policySetting.MaxFileSize;
                AccessViaFolder = policySetting.AccessViaFolder ?? PolicyRestriction.Empty;
                CreateSharedLink = policySetting.CreateSharedLink ?? PolicyRestriction.Empty;
                ShareFolder = policySetting.ShareFolder ?? PolicyRestriction.Empty;
            }
            else {
                Enabled = false;
                ScanAllFileExtensions = false;
                FileExtensions = null;
                ScanAllFileSizes = false;
                MaxFileSize = 0;
                AccessViaFolder = PolicyRestriction.Empty;
                CreateSharedLink = PolicyRestriction.Empty;
                ShareFolder = PolicyRestriction.Empty;
            }
        }

        /// <summary>
        /// Only AccessViaFolder is consulted; for example Sensitive returns
        /// AccessViaFolder.Restricted, and CreateSharedLink and ShareFolder play no part.
        /// </summary>
        public PolicyReaction GetPolicyReaction(DasScanResultType dasScanResultType)
        {
            switch (dasScanResultType) {
                case DasScanResultType.Sensitive:
                    return AccessViaFolder.Restricted;
                case DasScanResultType.Insensitive:
                    return AccessViaFolder.Unrestricted;
                case DasScanResultType.Unclassified:
                    return AccessViaFolder.Unclassified;
                // NotApplicable yields Unknown without reading any restriction.
                case DasScanResultType.NotApplicable:
                    return PolicyReaction.Unknown;
                default:
                    // Unrecognised values are logged as errors rather than thrown, so callers
                    // still get Unknown.
                    log.Error($"unknown {dasScanResultType}");
                    return PolicyReaction.Unknown;
            }
        }

        /// <summary>
        /// The FileExtensions array is handed over by reference, so the serialized object and this
        /// instance share it.
        /// </summary>
        public SyncPointPolicySetting ToSerialized()
        {
            return new SyncPointPolicySetting {
                Enabled = Enabled,
                ScanAllFileExtensions = ScanAllFileExtensions,
                FileExtensions = FileExtensions,
                ScanAllFileSizes = ScanAllFileSizes,
                MaxFileSize = MaxFileSize,
                AccessViaFolder = AccessViaFolder,
                CreateSharedLink = CreateSharedLink,
                ShareFolder = ShareFolder
            };
        }
    }
}
