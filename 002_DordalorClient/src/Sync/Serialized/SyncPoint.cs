/*
 * Plain data types that describe a sync point and its settings in the shape XmlSerializer reads
 * and writes. Public fields marked XmlAttribute become attributes of the element, and unmarked
 * fields become child elements. SyncPoint nests a SyncPointCapabilities element under
 * Capabilities. RegionalOrchestrationLayer is not referenced here; SyncPoint carries only an int
 * RegionalOrchestrationLayerId. None of the types holds logic or checks values, so a field missing
 * from the XML keeps its default of zero, false or null.
 */
using System;
using System.Diagnostics;
using System.Xml.Serialization;
using Dordalor.Client.Core;
using Dordalor.Client.Rest;

namespace Dordalor.Client.Sync.Serialized
{
    /// <summary>
    /// Every flag is an attribute on a single element, and an absent flag reads back as false.
    /// </summary>
    public class SyncPointCapabilities
    {
        [XmlAttribute]
        public SyncpointMappingType MappingType;

        [XmlAttribute]
        public bool ConfirmDownload;

        [XmlAttribute]
        public bool MovesEnabled;

        [XmlAttribute]
        public bool RenamesEnabled;

        [XmlAttribute]
        public bool FileLockingEnabled;

        [XmlAttribute]
        public bool IsESLEnabled;
    }

    /// <summary>
    /// No field is marked XmlAttribute, so each one is serialized as its own child element.
    /// </summary>
    public class RegionalOrchestrationLayer
    {
        public int Id;
        public string Name;
        public string ExtendedMetadataUrl;
        public string ServiceBaseUrl;
        public string MyWebsiteBaseUrl;
        public bool IsHome;
        public bool HasData;
    }

    /// <summary>
    /// Makes the debugger list a sync point by name, Id and layer id instead of by type name.
    /// </summary>
    [DebuggerDisplay("{Name}, Id = {Id} RolId = {RegionalOrchestrationLayerId}")]
    public class SyncPoint
    {
        [XmlAttribute] public long Id;
        [XmlAttribute] public int RegionalOrchestrationLayerId;
        /// <summary>
        /// XmlSerializer cannot write a nullable value type as an attribute, so this field, like
        /// SyncpointSize, is a child element.
        /// </summary>
        public long? ParentId;
        /// <summary>
        /// Enum fields are written as the member's name, so renaming an enum member changes the XML
        /// text.
        /// </summary>
        [XmlAttribute] public SyncPointType Type;
        [XmlAttribute] public SharingPermission Permission;
        [XmlAttribute] public SharingPermission EffectivePermission;
        [XmlAttribute] public string Name;
        [XmlAttribute] public string DisplayName;
        [XmlAttribute] public Guid StorageEndpointId;
        [XmlAttribute] public Guid EventServerId;
        [XmlAttribute] public string Path;
        [XmlAttribute] public SyncPointState State;
        [XmlAttribute] public bool DownloadEnabled;
        [XmlAttribute] public long RootFolderId;
        [XmlAttribute] public bool Shared;
        [XmlAttribute] public bool RequiresStorageAuthentication;
        [XmlAttribute] public bool IsAuthenticated;
        [XmlAttribute] public RemoteWipeSyncpointPolicy RemoteWipeSyncpointPolicy;
        [XmlAttribute] public SharedFolderResharingPolicy ResharingPolicy;
        [XmlAttribute] public ShareLinkPolicy ShareLinkPolicy;
        [XmlAttribute] public ShareLinkPasswordProtectedPolicy ShareLinkPasswordProtectedPolicy;
        [XmlAttribute] public ShareLinkPasswordComplexity ShareLinkPasswordComplexity;
        [XmlAttribute] public int ShareLinkPasswordLength;
        [XmlAttribute] public StoragePasswordComplexityPolicy StoragePasswordComplexityPolicy;
        public StoragePasswordComplexity StoragePasswordComplexity;
        [XmlAttribute] public string OwnerEmailAddress;
        [XmlAttribute] public string OwnerFirstName;
        [XmlAttribute] public string OwnerLastName;
        [XmlAttribute] public Guid OwnerId;
        [XmlAttribute] public Guid OwnerCompanyId;
        [XmlAttribute] public string OwnerCompanyName;
        [XmlAttribute] public StoragePasswordPolicy StoragePasswordPolicy;
        [XmlAttribute] public ShareLinkExpirationPolicy ShareLinkExpirationPolicy;
        [XmlAttribute] public int ShareLinkExpireInDays;
        [XmlAttribute] public SFSCreationPolicy SFSCreationPolicy;
        [XmlAttribute] public bool IsIrmEnabled;
        public long? SyncpointSize;
        [XmlAttribute] public string VirtualPath;
        public SyncPointCapabilities Capabilities;
        /// <summary>
        /// DlpSettings and AvsSettings share one type but are separate child elements named after
        /// their fields.
        /// </summary>
        public SyncPointPolicySetting DlpSettings;
        public SyncPointPolicySetting AvsSettings;
        [XmlAttribute] public bool RequiresCertificate;
        [XmlAttribute] public bool IsCertificateProvided;
        [XmlAttribute] public SyncPointResharingPermission ResharingPermission;
        /// <summary>
        /// IsNullable writes a null value as an empty element with xsi:nil set to true instead of
        /// leaving it out.
        /// </summary>
        [XmlElement(IsNullable = true)] public bool? NotifyAboutResharing;
        [XmlAttribute] public WopiPolicy OwnerWopiPolicy;
    }
}
