using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Security;
using System.Xml;
using Dordalor.Client.Rest.DAS;
using Dordalor.Client.Serializers;

namespace Dordalor.Client.Rest
{
    [DataContract(Namespace = "")]
    public partial class Policy : RestEntity
    {
        /// <summary>
        /// Order fixes the DataContract member sequence; WriteTo emits the elements in the same
        /// sequence, so a new member goes into both places at the same position.
        /// </summary>
        [DataMember(Order = 0)]
        public ClientAutoUpdatePolicy ClientAutoUpdatePolicy;

        /// <summary>
        /// ShareableLinkPolicy and ShareLinkPolicy (Order 11) are separate members with separate
        /// elements; neither is derived from the other.
        /// </summary>
        [DataMember(Order = 1)]
        public ShareableLinkPolicy ShareableLinkPolicy;

        [DataMember(Order = 2)]
        public ClientPreconfiguredPolicy ClientPreconfiguredPolicy;

        [DataMember(Order = 3)]
        public SharedFolderPolicy SharedFolderPolicy;

        [DataMember(Order = 4)]
        public IncludeOwnerInFolderNamePolicy IncludeOwnerInFolderNamePolicy;

        [DataMember(Order = 5)]
        public RemoteWipeSyncpointPolicy RemoteWipeSyncpointPolicy;

        [DataMember(Order = 6)]
        public ShareLinkPasswordProtectedPolicy ShareLinkPasswordProtectedPolicy;

        [DataMember(Order = 7)]
        public ShareLinkPasswordComplexity ShareLinkPasswordComplexity;

        /// <summary>
        /// Written as a plain number; if its element is never read, it stays 0.
        /// </summary>
        [DataMember(Order = 8)]
        public int ShareLinkPasswordLength;

        [DataMember(Order = 9)]
        public ShareLinkExpirationPolicy ShareLinkExpirationPolicy;

        /// <summary>
        /// Any int read here is kept as is, including 0 or a negative number; no bounds are
        /// applied.
        /// </summary>
        [DataMember(Order = 10)]
        public int ShareLinkExpireInDays;

        [DataMember(Order = 11)]
        public ShareLinkPolicy ShareLinkPolicy;

        [DataMember(Order = 12)]
        public ReportExportOutputFolderPolicy ReportExportOutputFolderPolicy;

        /// <summary>
        /// The enum AdminIpRestrictionPolicy and the object AdminIpRestriction are separate
        /// members; the object is a nested entity that WriteTo skips when null.
        /// </summary>
        [DataMember(Order = 13)]
        public AdminIpRestrictionPolicy AdminIpRestrictionPolicy;

        [DataMember(Order = 14)]
        public AdminIpRestriction AdminIpRestriction;

        /// <summary>
        /// Same pairing as the IP restriction: an enum member plus a nested AdminPasswordComplexity
        /// entity that is written only when non-null.
        /// </summary>
        [DataMember(Order = 15)]
        public AdminPasswordComplexityPolicy AdminPasswordComplexityPolicy;

        [DataMember(Order = 16)]
        public AdminPasswordComplexity AdminPasswordComplexity;

        [DataMember(Order = 17)]
        public RestrictMobileAccessPolicy RestrictMobileAccessPolicy;

        [DataMember(Order = 18)]
        public RestrictWebsiteAccessPolicy RestrictWebsiteAccessPolicy;

        [DataMember(Order = 19)]
        public RssNewsFeedPolicy RssNewsFeedPolicy;

        [DataMember(Order = 20)]
        public BranchingPolicy BranchingPolicy;

        [DataMember(Order = 21)]
        public RemoteWipeUsersPolicy RemoteWipeUsersPolicy;

        [DataMember(Order = 22)]
        public RemoteWipeEndpointPolicy RemoteWipeEndpointPolicy;

        [DataMember(Order = 23)]
        public EnforceClientMemberActiveDirectoryPolicy EnforceClientMemberActiveDirectoryPolicy;

        /// <summary>
        /// Kept as one string exactly as read; nothing here splits it into separate domains.
        /// </summary>
        [DataMember(Order = 24)]
        public string EnforceClientMemberActiveDirectoryPolicyDomains;

        /// <summary>
        /// Unlike most members ending in Policy, IrmPolicy is a nested entity read through its own
        /// constructor rather than an enum, and it is skipped on write when null.
        /// </summary>
        [DataMember(Order = 25)]
        public IrmPolicy IrmPolicy;

        [DataMember(Order = 26)]
        public FileExclusionPolicy FileExclusionPolicy;

        /// <summary>
        /// Items use the element name "FileExclusionType", shared with WopiSupportedFileTypes; the
        /// two lists differ only by their wrapping element.
        /// </summary>
        [DataMember(Order = 27)]
        public FileExclusionType[] ExclusionTypes;

        /// <summary>
        /// The bandwidth restriction enums and the two int sizes are each their own element, so
        /// setting one here does not change the others.
        /// </summary>
        [DataMember(Order = 28)]
        public BandwidthRestrictionPolicy BandwidthRestrictionPolicy;

        [DataMember(Order = 29)]
        public BandwidthRestrictionUploadPolicy BandwidthRestrictionUploadPolicy;

        /// <summary>
        /// Carried as a plain int with no range check here; zero or negative values pass through
        /// unchanged.
        /// </summary>
        [DataMember(Order = 30)]
        public int BandwidthRestrictionUploadSize;

        [DataMember(Order = 31)]
        public BandwidthRestrictionDownloadPolicy BandwidthRestrictionDownloadPolicy;

        [DataMember(Order = 32)]
        public int BandwidthRestrictionDownloadSize;

        /// <summary>
        /// The SilentOnboard members are independent enums; nothing here makes the display-screen
        /// members depend on SilentOnboardPolicy.
        /// </summary>
        [DataMember(Order = 33)]
        public SilentOnboardPolicy SilentOnboardPolicy;

        [DataMember(Order = 34)]
        public SilentOnboardDisplayMachineScreenPolicy SilentOnboardDisplayMachineScreenPolicy;

        [DataMember(Order = 35)]
        public SilentOnboardDisplayCustomFolderScreenPolicy SilentOnboardDisplayCustomFolderScreenPolicy;

        [DataMember(Order = 36)]
        public SilentOnboardDisplayTutorialScreensPolicy SilentOnboardDisplayTutorialScreensPolicy;

        [DataMember(Order = 37)]
        public SilentOnboardDefaultLocationPolicy SilentOnboardDefaultLocationPolicy;

        [DataMember(Order = 38)]
        public SilentOnboardWinDefaultLocationPolicy SilentOnboardWinDefaultLocationPolicy;

        /// <summary>
        /// The Win and Mac default locations each pair an enum with a free-text string; the strings
        /// are carried as read, with no path checks here.
        /// </summary>
        [DataMember(Order = 39)]
        public string SilentOnboardWinDefaultLocationValue;

        [DataMember(Order = 40)]
        public SilentOnboardMacDefaultLocationPolicy SilentOnboardMacDefaultLocationPolicy;

        [DataMember(Order = 41)]
        public string SilentOnboardMacDefaultLocationValue;

        [DataMember(Order = 42)]
        public DesktopShareLinkFlowPolicy DesktopShareLinkFlowPolicy;

        /// <summary>
        /// Carried as a plain string; the address is not validated here.
        /// </summary>
        [DataMember(Order = 43)]
        public string EmailAddressToSendLogs;

        /// <summary>
        /// Named without the Policy suffix but handled the same way as the policy enums: written
        /// and read by member name.
        /// </summary>
        [DataMember(Order = 44)]
        public SyncHealthStatus SyncHealthStatus;

        [DataMember(Order = 45)]
        public MetadataStreamingPolicy MetadataStreamingPolicy;

        /// <summary>
        /// The field and its element are named DesktopFolderVisibility, while the type is
        /// DesktopFolderVisibilityPolicy; the dictionary key and WriteTo must use the field name.
        /// </summary>
        [DataMember(Order = 46)]
        public DesktopFolderVisibilityPolicy DesktopFolderVisibility;

        /// <summary>
        /// HelpUrl and FeedbackUrl are plain strings; no URL parsing or validation happens here.
        /// </summary>
        [DataMember(Order = 47)]
        public string HelpUrl;

        [DataMember(Order = 48)]
        public string FeedbackUrl;

        /// <summary>
        /// WopiPolicy is an enum, whereas BandwidthPolicy next to it is a nested entity; check
        /// which form a member takes before changing how it is read or written.
        /// </summary>
        [DataMember(Order = 49)]
        public WopiPolicy WopiPolicy;

        [DataMember(Order = 50)]
        public BandwidthPolicy BandwidthPolicy;

        [DataMember(Order = 51)]
        public DesktopOpenInOfficeOnlinePolicy DesktopOpenInOfficeOnlinePolicy;

        /// <summary>
        /// Typed as FileExclusionType[] and read with the same item element name as ExclusionTypes.
        /// </summary>
        [DataMember(Order = 52)]
        public FileExclusionType[] WopiSupportedFileTypes;

        /// <summary>
        /// Last in the Order sequence and written last in WriteTo; a member appended after it needs
        /// Order 54.
        /// </summary>
        [DataMember(Order = 53)]
        public bool IsFolderResharingAllowedByDefault;

        public Policy()
            : base(null)
        {
        }

        /// <summary>
        /// Fields are set only inside the actions below, so a field whose action does not run keeps
        /// its default: 0, false, the default enum value or null.
        /// </summary>
        public Policy(XmlReader xmlReader)
            : base(xmlReader)
        {
            // Each key must equal the element name WriteTo emits for that member, or the written
            // value is not read back into its field.
            XmlObjectReader.ReadObject(xmlReader, new Dictionary<string, Action>
            {
                {"ClientAutoUpdatePolicy", () => ClientAutoUpdatePolicy = xmlReader.ReadElementContentAsEnum<ClientAutoUpdatePolicy>()},
                {"ShareableLinkPolicy", () => ShareableLinkPolicy = xmlReader.ReadElementContentAsEnum<ShareableLinkPolicy>()},
                {"ClientPreconfiguredPolicy", () => ClientPreconfiguredPolicy = xmlReader.ReadElementContentAsEnum<ClientPreconfiguredPolicy>()},
                {"SharedFolderPolicy", () => SharedFolderPolicy = xmlReader.ReadElementContentAsEnum<SharedFolderPolicy>()},
                {"IncludeOwnerInFolderNamePolicy", () => IncludeOwnerInFolderNamePolicy = xmlReader.ReadElementContentAsEnum<IncludeOwnerInFolderNamePolicy>()},
                {"RemoteWipeSyncpointPolicy", () => RemoteWipeSyncpointPolicy = xmlReader.ReadElementContentAsEnum<RemoteWipeSyncpointPolicy>()},
                {"ShareLinkPasswordProtectedPolicy", () => ShareLinkPasswordProtectedPolicy = xmlReader.ReadElementContentAsEnum<ShareLinkPasswordProtectedPolicy>()},
                {"ShareLinkPasswordComplexity", () => ShareLinkPasswordComplexity = xmlReader.ReadElementContentAsEnum<ShareLinkPasswordComplexity>()},
                {"ShareLinkPasswordLength", () => ShareLinkPasswordLength = xmlReader.ReadElementContentAsInt()},
                {"ShareLinkExpirationPolicy", () => ShareLinkExpirationPolicy = xmlReader.ReadElementContentAsEnum<ShareLinkExpirationPolicy>()},
                {"ShareLinkExpireInDays", () => ShareLinkExpireInDays = xmlReader.ReadElementContentAsInt()},
                {"ShareLinkPolicy", () => ShareLinkPolicy = xmlReader.ReadElementContentAsEnum<ShareLinkPolicy>()},
                {"ReportExportOutputFolderPolicy", () => ReportExportOutputFolderPolicy = xmlReader.ReadElementContentAsEnum<ReportExportOutputFolderPolicy>()},
                {"AdminIpRestrictionPolicy", () => AdminIpRestrictionPolicy = xmlReader.ReadElementContentAsEnum<AdminIpRestrictionPolicy>()},
                {"AdminIpRestriction", () => AdminIpRestriction = new AdminIpRestriction(xmlReader)},
                {"AdminPasswordComplexityPolicy", () => AdminPasswordComplexityPolicy = xmlReader.ReadElementContentAsEnum<AdminPasswordComplexityPolicy>()},
                {"AdminPasswordComplexity", () => AdminPasswordComplexity = new AdminPasswordComplexity(xmlReader)},
                {"RestrictMobileAccessPolicy", () => RestrictMobileAccessPolicy = xmlReader.ReadElementContentAsEnum<RestrictMobileAccessPolicy>()},
                {"RestrictWebsiteAccessPolicy", () => RestrictWebsiteAccessPolicy = xmlReader.ReadElementContentAsEnum<RestrictWebsiteAccessPolicy>()},
                {"RssNewsFeedPolicy", () => RssNewsFeedPolicy = xmlReader.ReadElementContentAsEnum<RssNewsFeedPolicy>()},
                {"BranchingPolicy", () => BranchingPolicy = xmlReader.ReadElementContentAsEnum<BranchingPolicy>()},
                {"RemoteWipeUsersPolicy", () => RemoteWipeUsersPolicy = xmlReader.ReadElementContentAsEnum<RemoteWipeUsersPolicy>()},
                {"RemoteWipeEndpointPolicy", () => RemoteWipeEndpointPolicy = xmlReader.ReadElementContentAsEnum<RemoteWipeEndpointPolicy>()},
                {"EnforceClientMemberActiveDirectoryPolicy", () => EnforceClientMemberActiveDirectoryPolicy = xmlReader.ReadElementContentAsEnum<EnforceClientMemberActiveDirectoryPolicy>()},
                {"EnforceClientMemberActiveDirectoryPolicyDomains", () => EnforceClientMemberActiveDirectoryPolicyDomains = xmlReader.ReadElementContentAsString()},
                {"IrmPolicy", () => IrmPolicy = new IrmPolicy(xmlReader)},
                {"FileExclusionPolicy", () => FileExclusionPolicy = xmlReader.ReadElementContentAsEnum<FileExclusionPolicy>()},
                {"ExclusionTypes", () => ExclusionTypes = ReadEntities(xmlReader, "FileExclusionType", r => new FileExclusionType(r))},
                {"BandwidthRestrictionPolicy", () => BandwidthRestrictionPolicy = xmlReader.ReadElementContentAsEnum<BandwidthRestrictionPolicy>()},
                {"BandwidthRestrictionUploadPolicy", () => BandwidthRestrictionUploadPolicy = xmlReader.ReadElementContentAsEnum<BandwidthRestrictionUploadPolicy>()},
                {"BandwidthRestrictionUploadSize", () => BandwidthRestrictionUploadSize = xmlReader.ReadElementContentAsInt()},
                {"BandwidthRestrictionDownloadPolicy", () => BandwidthRestrictionDownloadPolicy = xmlReader.ReadElementContentAsEnum<BandwidthRestrictionDownloadPolicy>()},
                {"BandwidthRestrictionDownloadSize", () => BandwidthRestrictionDownloadSize = xmlReader.ReadElementContentAsInt()},
                {"SilentOnboardPolicy", () => SilentOnboardPolicy = xmlReader.ReadElementContentAsEnum<SilentOnboardPolicy>()},
                {"SilentOnboardDisplayMachineScreenPolicy", () => SilentOnboardDisplayMachineScreenPolicy = xmlReader.ReadElementContentAsEnum<SilentOnboardDisplayMachineScreenPolicy>()},
                {"SilentOnboardDisplayCustomFolderScreenPolicy", () => SilentOnboardDisplayCustomFolderScreenPolicy = xmlReader.ReadElementContentAsEnum<SilentOnboardDisplayCustomFolderScreenPolicy>()},
                {"SilentOnboardDisplayTutorialScreensPolicy", () => SilentOnboardDisplayTutorialScreensPolicy = xmlReader.ReadElementContentAsEnum<SilentOnboardDisplayTutorialScreensPolicy>()},
                {"SilentOnboardDefaultLocationPolicy", () => SilentOnboardDefaultLocationPolicy = xmlReader.ReadElementContentAsEnum<SilentOnboardDefaultLocationPolicy>()},
                {"SilentOnboardWinDefaultLocationPolicy", () => SilentOnboardWinDefaultLocationPolicy = xmlReader.ReadElementContentAsEnum<SilentOnboardWinDefaultLocationPolicy>()},
                {"SilentOnboardWinDefaultLocationValue", () => SilentOnboardWinDefaultLocationValue = xmlReader.ReadElementContentAsString()},
                {"SilentOnboardMacDefaultLocationPolicy", () => SilentOnboardMacDefaultLocationPolicy = xmlReader.ReadElementContentAsEnum<SilentOnboardMacDefaultLocationPolicy>()},
                {"SilentOnboardMacDefaultLocationValue", () => SilentOnboardMacDefaultLocationValue = xmlReader.ReadElementContentAsString()},
                {"DesktopShareLinkFlowPolicy", () => DesktopShareLinkFlowPolicy = xmlReader.ReadElementContentAsEnum<DesktopShareLinkFlowPolicy>()},
                {"EmailAddressToSendLogs", () => EmailAddressToSendLogs = xmlReader.ReadElementContentAsString()},
                {"SyncHealthStatus", () => SyncHealthStatus = xmlReader.ReadElementContentAsEnum<SyncHealthStatus>()},
                {"MetadataStreamingPolicy", () => MetadataStreamingPolicy = xmlReader.ReadElementContentAsEnum<MetadataStreamingPolicy>()},
                {"DesktopFolderVisibility", () => DesktopFolderVisibility = xmlReader.ReadElementContentAsEnum<DesktopFolderVisibilityPolicy>()},
                {"HelpUrl", () => HelpUrl = xmlReader.ReadElementContentAsString()},
                {"FeedbackUrl", () => FeedbackUrl = xmlReader.ReadElementContentAsString()},
                {"WopiPolicy", () => WopiPolicy = xmlReader.ReadElementContentAsEnum<WopiPolicy>()},
                {"BandwidthPolicy", () => BandwidthPolicy = new BandwidthPolicy(xmlReader)},
                {"DesktopOpenInOfficeOnlinePolicy", () => DesktopOpenInOfficeOnlinePolicy = xmlReader.ReadElementContentAsEnum<DesktopOpenInOfficeOnlinePolicy>()},
                {"WopiSupportedFileTypes", () => WopiSupportedFileTypes = ReadEntities(xmlReader, "FileExclusionType", r => new FileExclusionType(r))},
                {"IsFolderResharingAllowedByDefault", () => IsFolderResharingAllowedByDefault = xmlReader.ReadElementContentAsBoolean()},
            });
        }

        /// <summary>
        /// Items are read under the element name "Policy", matching the name WriteTo uses by
        /// default.
        /// </summary>
        public static Policy[] ReadPolicies(XmlReader xmlReader)
        {
            return ReadEntities(xmlReader, "Policy", reader => new Policy(reader));
        }

        /// <summary>
        /// An empty elementName falls back to "Policy".
        /// </summary>
        public override void WriteTo(XmlWriter xmlWriter, string elementName = "")
        {
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? "Policy" : elementName))
            {
                // Enums are written as member names through ToString, so renaming an enum member
                // changes the text sent and expected back.
                XmlObjectWriter.WriteElement(xmlWriter, "ClientAutoUpdatePolicy", ClientAutoUpdatePolicy.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "ShareableLinkPolicy", ShareableLinkPolicy.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "ClientPreconfiguredPolicy", ClientPreconfiguredPolicy.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "SharedFolderPolicy", SharedFolderPolicy.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "IncludeOwnerInFolderNamePolicy", IncludeOwnerInFolderNamePolicy.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "RemoteWipeSyncpointPolicy", RemoteWipeSyncpointPolicy.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "ShareLinkPasswordProtectedPolicy", ShareLinkPasswordProtectedPolicy.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "ShareLinkPasswordComplexity", ShareLinkPasswordComplexity.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "ShareLinkPasswordLength", ShareLinkPasswordLength);
                XmlObjectWriter.WriteElement(xmlWriter, "ShareLinkExpirationPolicy", ShareLinkExpirationPolicy.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "ShareLinkExpireInDays", ShareLinkExpireInDays);
                XmlObjectWriter.WriteElement(xmlWriter, "ShareLinkPolicy", ShareLinkPolicy.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "ReportExportOutputFolderPolicy", ReportExportOutputFolderPolicy.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "AdminIpRestrictionPolicy", AdminIpRestrictionPolicy.ToString());
                // Nested entities are written under the member name given here, not their own
                // default name; a null one writes no element at all.
                AdminIpRestriction?.WriteTo(xmlWriter, "AdminIpRestriction");
                XmlObjectWriter.WriteElement(xmlWriter, "AdminPasswordComplexityPolicy", AdminPasswordComplexityPolicy.ToString());
                AdminPasswordComplexity?.WriteTo(xmlWriter, "AdminPasswordComplexity");
                XmlObjectWriter.WriteElement(xmlWriter, "RestrictMobileAccessPolicy", RestrictMobileAccessPolicy.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "RestrictWebsiteAccessPolicy", RestrictWebsiteAccessPolicy.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "RssNewsFeedPolicy", RssNewsFeedPolicy.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "BranchingPolicy", BranchingPolicy.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "RemoteWipeUsersPolicy", RemoteWipeUsersPolicy.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "RemoteWipeEndpointPolicy", RemoteWipeEndpointPolicy.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "EnforceClientMemberActiveDirectoryPolicy", EnforceClientMemberActiveDirectoryPolicy.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "EnforceClientMemberActiveDirectoryPolicyDomains", EnforceClientMemberActiveDirectoryPolicyDomains);
                IrmPolicy?.WriteTo(xmlWriter, "IrmPolicy");
                XmlObjectWriter.WriteElement(xmlWriter, "FileExclusionPolicy", FileExclusionPolicy.ToString());
                // A null array writes no element, so after reading the output back the member is
                // null, not an empty array.
                if (ExclusionTypes != null) xmlWriter.WriteElementsArray(ExclusionTypes, "ExclusionTypes");
                XmlObjectWriter.WriteElement(xmlWriter, "BandwidthRestrictionPolicy", BandwidthRestrictionPolicy.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "BandwidthRestrictionUploadPolicy", BandwidthRestrictionUploadPolicy.ToString());
                // Int fields go out as numbers with no range check, so a 0 written here reads back
                // as 0 and cannot be told apart from an element that was never read.
                XmlObjectWriter.WriteElement(xmlWriter, "BandwidthRestrictionUploadSize", BandwidthRestrictionUploadSize);
                XmlObjectWriter.WriteElement(xmlWriter, "BandwidthRestrictionDownloadPolicy", BandwidthRestrictionDownloadPolicy.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "BandwidthRestrictionDownloadSize", BandwidthRestrictionDownloadSize);
                XmlObjectWriter.WriteElement(xmlWriter, "SilentOnboardPolicy", SilentOnboardPolicy.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "SilentOnboardDisplayMachineScreenPolicy", SilentOnboardDisplayMachineScreenPolicy.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "SilentOnboardDisplayCustomFolderScreenPolicy", SilentOnboardDisplayCustomFolderScreenPolicy.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "SilentOnboardDisplayTutorialScreensPolicy", SilentOnboardDisplayTutorialScreensPolicy.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "SilentOnboardDefaultLocationPolicy", SilentOnboardDefaultLocationPolicy.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "SilentOnboardWinDefaultLocationPolicy", SilentOnboardWinDefaultLocationPolicy.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "SilentOnboardWinDefaultLocationValue", SilentOnboardWinDefaultLocationValue);
                XmlObjectWriter.WriteElement(xmlWriter, "SilentOnboardMacDefaultLocationPolicy", SilentOnboardMacDefaultLocationPolicy.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "SilentOnboardMacDefaultLocationValue", SilentOnboardMacDefaultLocationValue);
                XmlObjectWriter.WriteElement(xmlWriter, "DesktopShareLinkFlowPolicy", DesktopShareLinkFlowPolicy.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "EmailAddressToSendLogs", EmailAddressToSendLogs);
                XmlObjectWriter.WriteElement(xmlWriter, "SyncHealthStatus", SyncHealthStatus.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "MetadataStreamingPolicy", MetadataStreamingPolicy.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "DesktopFolderVisibility", DesktopFolderVisibility.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "HelpUrl", HelpUrl);
                XmlObjectWriter.WriteElement(xmlWriter, "FeedbackUrl", FeedbackUrl);
                XmlObjectWriter.WriteElement(xmlWriter, "WopiPolicy", WopiPolicy.ToString());
                BandwidthPolicy?.WriteTo(xmlWriter, "BandwidthPolicy");
                XmlObjectWriter.WriteElement(xmlWriter, "DesktopOpenInOfficeOnlinePolicy", DesktopOpenInOfficeOnlinePolicy.ToString());
                if (WopiSupportedFileTypes != null) xmlWriter.WriteElementsArray(WopiSupportedFileTypes, "WopiSupportedFileTypes");
                // Written unconditionally, so false is always sent explicitly.
                XmlObjectWriter.WriteElement(xmlWriter, "IsFolderResharingAllowedByDefault", IsFolderResharingAllowedByDefault);
            }
        }
    }
}
