/*
 * Holds one read-only snapshot of the client's policy settings: share links, bandwidth limits,
 * silent onboarding, WOPI, file exclusions and support addresses. It is built either from explicit
 * arguments, where each argument has a default, or by copying a Dordalor.Client.Rest.Policy. Every
 * public property has only a getter, so values are fixed once a constructor returns. Two
 * properties are derived rather than stored as given: the share link password length and the share
 * link expiry days. The file-type lists are copied into new read-only collections. When the source
 * list is null, the copy becomes an empty sequence.
 */
using System.Collections.Generic;
using System.Linq;
using Dordalor.Client.Rest;

namespace Dordalor.Client
{
    public class Policy
    {
        private readonly ServiceLocator serviceLocator;
        /// <summary>
        /// Raw length as supplied. Callers read it through ShareLinkPasswordLength, which applies
        /// the password-protection rule.
        /// </summary>
        private readonly int shareLinkPasswordLength;
        /// <summary>
        /// Used both as the default constructor argument and as the value ShareLinkPasswordLength
        /// returns when password protection is not Enabled.
        /// </summary>
        public const int MIN_SHARE_LINK_PASSWORD_LENGTH = 6;
        /// <summary>
        /// Extensions from the REST policy, stored lowercased. Only the REST-based constructor
        /// fills this list.
        /// </summary>
        private readonly List<string> fileExclusions;

        /// <summary>
        /// Builds a policy from explicit values, which suits defaults and tests. Unlike the
        /// REST-based constructor, it stores shareLinkExpireInDays as given, even when expiration
        /// is not Enabled. It also leaves IrmPolicy and FileExclusionPolicy at their type defaults.
        /// </summary>
        public Policy(ClientAutoUpdatePolicy clientAutoUpdatePolicy = ClientAutoUpdatePolicy.All,
            ClientPreconfiguredPolicy clientPreconfiguredPolicy = ClientPreconfiguredPolicy.Unknown,
            DesktopShareLinkFlowPolicy desktopShareLinkFlowPolicy = DesktopShareLinkFlowPolicy.InPlace,
            IncludeOwnerInFolderNamePolicy includeOwnerInFolderNamePolicy = IncludeOwnerInFolderNamePolicy.Unknown,
            ShareLinkPasswordProtectedPolicy shareLinkPasswordProtectedPolicy = ShareLinkPasswordProtectedPolicy.Unknown,
            ShareLinkPasswordComplexity shareLinkPasswordComplexity = ShareLinkPasswordComplexity.Default,
            int shareLinkPasswordLength = MIN_SHARE_LINK_PASSWORD_LENGTH,
            ShareLinkExpirationPolicy shareLinkExpirationPolicy = ShareLinkExpirationPolicy.Unknown,
            int shareLinkExpireInDays = 0,
            ShareLinkPolicy shareLinkPolicy = ShareLinkPolicy.Unknown,
            BandwidthRestrictionPolicy bandwidthRestrictionPolicy = BandwidthRestrictionPolicy.Unknown,
            BandwidthRestrictionUploadPolicy bandwidthRestrictionUploadPolicy = BandwidthRestrictionUploadPolicy.Unknown,
            int bandwidthRestrictionUploadSize = 0,
            BandwidthRestrictionDownloadPolicy bandwidthRestrictionDownloadPolicy = BandwidthRestrictionDownloadPolicy.Unknown,
            int bandwidthRestrictionDownloadSize = 0,
            SilentOnboardPolicy silentOnboardPolicy = SilentOnboardPolicy.Unknown,
            SilentOnboardDisplayMachineScreenPolicy silentOnboardDisplayMachineScreenPolicy = SilentOnboardDisplayMachineScreenPolicy.Unknown,
            SilentOnboardDisplayCustomFolderScreenPolicy silentOnboardDisplayCustomFolderScreenPolicy = SilentOnboardDisplayCustomFolderScreenPolicy.Unknown,
            SilentOnboardDisplayTutorialScreensPolicy silentOnboardDisplayTutorialScreensPolicy = SilentOnboardDisplayTutorialScreensPolicy.Unknown,
            SilentOnboardDefaultLocationPolicy silentOnboardDefaultLocationPolicy = SilentOnboardDefaultLocationPolicy.Unknown,
            SilentOnboardWinDefaultLocationPolicy silentOnboardWinDefaultLocationPolicy = SilentOnboardWinDefaultLocationPolicy.Unknown,
            string silentOnboardWinDefaultLocationValue = "",
            SilentOnboardMacDefaultLocationPolicy silentOnboardMacDefaultLocationPolicy = SilentOnboardMacDefaultLocationPolicy.Enabled,
            string silentOnboardMacDefaultLocationValue = "",
            string emailAddressToSendLogs = null,
            RemoteWipeEndpointPolicy remoteWipeEndpointPolicy = RemoteWipeEndpointPolicy.Unknown,
            SyncHealthStatus syncHealthStatus = SyncHealthStatus.Unknown,
            MetadataStreamingPolicy metadataStreamingPolicy = MetadataStreamingPolicy.LoadAll,
            string helpUrl = null, string feedbackUrl = null,
            DesktopFolderVisibilityPolicy desktopFolderVisibilityPolicy = DesktopFolderVisibilityPolicy.Undefined,
            WopiPolicy wopiPolicy = WopiPolicy.Unknown,
            BandwidthPolicy bandwidthPolicy = null,
            DesktopOpenInOfficeOnlinePolicy desktopOpenInOfficeOnlinePolicy = DesktopOpenInOfficeOnlinePolicy.Unknown,
            IEnumerable<string> wopiSupportedFileTypes = null, bool? isFolderResharingAllowedByDefault = null)
        {
            this.ClientAutoUpdatePolicy = clientAutoUpdatePolicy;
            this.ClientPreconfiguredPolicy = clientPreconfiguredPolicy;
            this.DesktopShareLinkFlowPolicy = desktopShareLinkFlowPolicy;
            this.IncludeOwnerInFolderNamePolicy = includeOwnerInFolderNamePolicy;
            this.ShareLinkPasswordProtectedPolicy = shareLinkPasswordProtectedPolicy;
            this.ShareLinkPasswordComplexity = shareLinkPasswordComplexity;
            this.shareLinkPasswordLength = shareLinkPasswordLength;
            this.ShareLinkExpirationPolicy = shareLinkExpirationPolicy;
            this.ShareLinkExpireInDays = shareLinkExpireInDays;
            this.ShareLinkPolicy = shareLinkPolicy;
            this.BandwidthRestrictionPolicy = bandwidthRestrictionPolicy;
            this.BandwidthRestrictionUploadPolicy = bandwidthRestrictionUploadPolicy;
            this.BandwidthRestrictionUploadSize = bandwidthRestrictionUploadSize;
            this.BandwidthRestrictionDownloadPolicy = bandwidthRestrictionDownloadPolicy;
            this.BandwidthRestrictionDownloadSize = bandwidthRestrictionDownloadSize;
            this.SilentOnboardPolicy = silentOnboardPolicy;
            this.SilentOnboardDisplayMachineScreenPolicy = silentOnboardDisplayMachineScreenPolicy;
            this.SilentOnboardDisplayCustomFolderScreenPolicy = silentOnboardDisplayCustomFolderScreenPolicy;
            this.SilentOnboardDisplayTutorialScreensPolicy = silentOnboardDisplayTutorialScreensPolicy;
            this.SilentOnboardDefaultLocationPolicy = silentOnboardDefaultLocationPolicy;
            this.SilentOnboardWinDefaultLocationPolicy = silentOnboardWinDefaultLocationPolicy;
            this.SilentOnboardWinDefaultLocationValue = silentOnboardWinDefaultLocationValue;
            this.SilentOnboardMacDefaultLocationPolicy = silentOnboardMacDefaultLocationPolicy;
            this.SilentOnboardMacDefaultLocationValue = silentOnboardMacDefaultLocationValue;
            this.EmailAddressToSendLogs = emailAddressToSendLogs;
            this.RemoteWipeEndpointPolicy = remoteWipeEndpointPolicy;
            this.SyncHealthStatus = syncHealthStatus;
            this.MetadataStreamingPolicy = metadataStreamingPolicy;
            this.HelpUrl = helpUrl;
            this.FeedbackUrl = feedbackUrl;
            this.DesktopFolderVisibilityPolicy = desktopFolderVisibilityPolicy;
            this.WopiPolicy = wopiPolicy;
            this.BandwidthPolicy = bandwidthPolicy;
            this.DesktopOpenInOfficeOnlinePolicy = desktopOpenInOfficeOnlinePolicy;
            // ToList takes a copy, so later changes to the caller's sequence do not reach this
            // policy. A null argument becomes an empty sequence, so readers never have to check
            // for null.
            this.WopiSupportedFileTypes = wopiSupportedFileTypes?.ToList().AsReadOnly() ?? Enumerable.Empty<string>();
            this.IsFolderResharingAllowedByDefault = isFolderResharingAllowedByDefault;
        }

        /// <summary>
        /// Copies the server-side policy. The serviceLocator is optional and stays null when
        /// omitted. Expiry days and exclusion extensions are normalised here, while the other
        /// values are copied unchanged.
        /// </summary>
        public Policy(Dordalor.Client.Rest.Policy policy, ServiceLocator serviceLocator = null)
        {
            this.serviceLocator = serviceLocator;
            this.ClientAutoUpdatePolicy = policy.ClientAutoUpdatePolicy;
            this.ClientPreconfiguredPolicy = policy.ClientPreconfiguredPolicy;
            this.DesktopShareLinkFlowPolicy = policy.DesktopShareLinkFlowPolicy;
            this.IncludeOwnerInFolderNamePolicy = policy.IncludeOwnerInFolderNamePolicy;
            this.ShareLinkPasswordProtectedPolicy = policy.ShareLinkPasswordProtectedPolicy;
            this.ShareLinkPasswordComplexity = policy.ShareLinkPasswordComplexity;
            this.shareLinkPasswordLength = policy.ShareLinkPasswordLength;
            this.ShareLinkExpirationPolicy = policy.ShareLinkExpirationPolicy;
            // Days count only while expiration is Enabled. Example: a server value of 30 with
            // expiration Disabled or Unknown is stored as 0.
            this.ShareLinkExpireInDays = this.ShareLinkExpirationPolicy == ShareLinkExpirationPolicy.Enabled
                                           ? policy.ShareLinkExpireInDays
                                           : 0;
            this.ShareLinkPolicy = policy.ShareLinkPolicy;
            this.IrmPolicy = policy.IrmPolicy;
            this.FileExclusionPolicy = policy.FileExclusionPolicy;
            this.fileExclusions = new List<string>();
            // A null ExclusionTypes leaves the list empty rather than null.
            if (policy.ExclusionTypes != null)
            {
                // Each extension is lowercased on entry, so "PST" and "pst" are stored as the same
                // string.
                foreach(var fileExclusionType in policy.ExclusionTypes)
                    this.fileExclusions.Add(fileExclusionType.Extension.ToLower());
            }
                            
            this.BandwidthRestrictionPolicy = policy.BandwidthRestrictionPolicy;
            this.BandwidthRestrictionUploadPolicy = policy.BandwidthRestrictionUploadPolicy;
            this.BandwidthRestrictionUploadSize = policy.BandwidthRestrictionUploadSize;
            this.BandwidthRestrictionDownloadPolicy = policy.BandwidthRestrictionDownloadPolicy;
            this.BandwidthRestrictionDownloadSize = policy.BandwidthRestrictionDownloadSize;
            this.SilentOnboardPolicy = policy.SilentOnboardPolicy;
            this.SilentOnboardDisplayMachineScreenPolicy = policy.SilentOnboardDisplayMachineScreenPolicy;
            this.SilentOnboardDisplayCustomFolderScreenPolicy = policy.SilentOnboardDisplayCustomFolderScreenPolicy;
            this.SilentOnboardDisplayTutorialScreensPolicy = policy.SilentOnboardDisplayTutorialScreensPolicy;
            this.SilentOnboardDefaultLocationPolicy = policy.SilentOnboardDefaultLocationPolicy;
            this.SilentOnboardWinDefaultLocationPolicy = policy.SilentOnboardWinDefaultLocationPolicy;
            this.SilentOnboardWinDefaultLocationValue = policy.SilentOnboardWinDefaultLocationValue;
            this.SilentOnboardMacDefaultLocationPolicy = policy.SilentOnboardMacDefaultLocationPolicy;
            this.SilentOnboardMacDefaultLocationValue = policy.SilentOnboardMacDefaultLocationValue;
            this.EmailAddressToSendLogs = policy.EmailAddressToSendLogs;
            this.RemoteWipeEndpointPolicy = policy.RemoteWipeEndpointPolicy;
            this.SyncHealthStatus = policy.SyncHealthStatus;
            this.MetadataStreamingPolicy = policy.MetadataStreamingPolicy;
            this.DesktopFolderVisibilityPolicy = policy.DesktopFolderVisibility;
            this.HelpUrl = policy.HelpUrl;
            this.FeedbackUrl = policy.FeedbackUrl;
            this.WopiPolicy = policy.WopiPolicy;
            this.BandwidthPolicy = policy.BandwidthPolicy;
            this.DesktopOpenInOfficeOnlinePolicy = policy.DesktopOpenInOfficeOnlinePolicy;
            // The null-conditional covers the whole Select/ToList chain, so a null list falls
            // through to an empty sequence. Unlike the exclusions, these extensions keep their
            // original case.
            this.WopiSupportedFileTypes = policy.WopiSupportedFileTypes?
                                                .Select(fileType => fileType.Extension).ToList()
                                                .AsReadOnly() ?? Enumerable.Empty<string>();
            this.IsFolderResharingAllowedByDefault = policy.IsFolderResharingAllowedByDefault;
        }

        public ClientAutoUpdatePolicy ClientAutoUpdatePolicy { get; }
        public ClientPreconfiguredPolicy ClientPreconfiguredPolicy { get; }
        public DesktopShareLinkFlowPolicy DesktopShareLinkFlowPolicy { get; }
        public IncludeOwnerInFolderNamePolicy IncludeOwnerInFolderNamePolicy { get; }

        public ShareLinkPasswordProtectedPolicy ShareLinkPasswordProtectedPolicy { get; }
        public ShareLinkPasswordComplexity ShareLinkPasswordComplexity { get; }
        /// <summary>
        /// Returns the stored length only when protection is Enabled. Otherwise it returns the
        /// minimum. Example: Enabled with a stored 10 gives 10, while Disabled with a stored 10
        /// gives 6.
        /// </summary>
        public int ShareLinkPasswordLength
        {
            get
            {
                return ShareLinkPasswordProtectedPolicy == ShareLinkPasswordProtectedPolicy.Enabled
                           ? shareLinkPasswordLength
                           : MIN_SHARE_LINK_PASSWORD_LENGTH;
            }
        }
        public ShareLinkExpirationPolicy ShareLinkExpirationPolicy { get; }
        /// <summary>
        /// Zero whenever the REST constructor saw expiration not Enabled.
        /// </summary>
        public int ShareLinkExpireInDays { get; }
        public ShareLinkPolicy ShareLinkPolicy { get; }
        public IrmPolicy IrmPolicy { get; }
        public FileExclusionPolicy FileExclusionPolicy { get; }
        public IEnumerable<string> FileExclusions { get { return fileExclusions.Enumerate(); } }
        public BandwidthRestrictionPolicy BandwidthRestrictionPolicy { get; }
        public BandwidthRestrictionUploadPolicy BandwidthRestrictionUploadPolicy { get; }
        public int BandwidthRestrictionUploadSize { get; }
        public BandwidthRestrictionDownloadPolicy BandwidthRestrictionDownloadPolicy { get; }
        public int BandwidthRestrictionDownloadSize { get; }

        //Silent Onboard
        public SilentOnboardPolicy SilentOnboardPolicy { get; }
        public SilentOnboardDisplayMachineScreenPolicy SilentOnboardDisplayMachineScreenPolicy { get; }
        public SilentOnboardDisplayCustomFolderScreenPolicy SilentOnboardDisplayCustomFolderScreenPolicy { get; }
        public SilentOnboardDisplayTutorialScreensPolicy SilentOnboardDisplayTutorialScreensPolicy { get; }
        public SilentOnboardDefaultLocationPolicy SilentOnboardDefaultLocationPolicy { get; }
        public SilentOnboardWinDefaultLocationPolicy SilentOnboardWinDefaultLocationPolicy { get; }
        public string SilentOnboardWinDefaultLocationValue { get; }
        public SilentOnboardMacDefaultLocationPolicy SilentOnboardMacDefaultLocationPolicy { get; }
        public string SilentOnboardMacDefaultLocationValue { get; }
        public string EmailAddressToSendLogs { get; }
        public RemoteWipeEndpointPolicy RemoteWipeEndpointPolicy { get; }
        public SyncHealthStatus SyncHealthStatus { get; }
        public MetadataStreamingPolicy MetadataStreamingPolicy { get; }
        public string HelpUrl { get; }
        public string FeedbackUrl { get; }
        public DesktopFolderVisibilityPolicy DesktopFolderVisibilityPolicy { get; }
        public WopiPolicy WopiPolicy { get; }
        public BandwidthPolicy BandwidthPolicy { get; }
        public DesktopOpenInOfficeOnlinePolicy DesktopOpenInOfficeOnlinePolicy { get; }
        /// <summary>
        /// Never null. It is either a read-only copy or an empty sequence.
        /// </summary>
        public IEnumerable<string> WopiSupportedFileTypes { get; }
        /// <summary>
        /// Null passes through when neither the caller nor the REST policy supplies a value.
        /// </summary>
        public bool? IsFolderResharingAllowedByDefault { get;}
    }
}
