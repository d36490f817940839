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
    public partial class SyncPoint : RestEntity
    {
        /// <summary>
        /// Fields are declared in DataMember order, and WriteTo emits elements in that same order.
        /// Keep the field list, the read map and WriteTo in step when adding a member.
        /// </summary>
        [DataMember(Order = 0)]
        public long Id;

        /// <summary>
        /// Null when no ParentId element was read. WriteTo omits it then, so null round-trips.
        /// </summary>
        [DataMember(Order = 1)]
        public long? ParentId;

        [DataMember(Order = 2)]
        public SyncPointType Type;

        [DataMember(Order = 3)]
        public SharingPermission Permission;

        [DataMember(Order = 4)]
        public SharingPermission EffectivePermission;

        [DataMember(Order = 5)]
        public string Name;

        [DataMember(Order = 6)]
        public Guid StorageEndpointId;

        [DataMember(Order = 7)]
        public Guid EventServerId;

        [DataMember(Order = 8)]
        public string Path;

        [DataMember(Order = 9)]
        public bool Mapped;

        [DataMember(Order = 10)]
        public bool DownloadEnabled;

        /// <summary>
        /// Nullable like ParentId: omitted on write when null, and null when absent on read.
        /// </summary>
        [DataMember(Order = 11)]
        public long? NewestEventId;

        [DataMember(Order = 12)]
        public long RootFolderId;

        [DataMember(Order = 13)]
        public bool Shared;

        /// <summary>
        /// A bool here, while Storage.StorageEndpoint carries a field of the same name as an int.
        /// </summary>
        [DataMember(Order = 14)]
        public bool RequiresStorageAuthentication;

        [DataMember(Order = 15)]
        public bool IsAuthenticated;

        [DataMember(Order = 16)]
        public RemoteWipeSyncpointPolicy RemoteWipeSyncpointPolicy;

        [DataMember(Order = 17)]
        public SharedFolderResharingPolicy ResharingPolicy;

        [DataMember(Order = 18)]
        public ShareLinkPolicy ShareLinkPolicy;

        [DataMember(Order = 19)]
        public StoragePasswordComplexityPolicy StoragePasswordComplexityPolicy;

        /// <summary>
        /// Null unless a StoragePasswordComplexity element was read. WriteTo writes it only when
        /// set.
        /// </summary>
        [DataMember(Order = 20)]
        public StoragePasswordComplexity StoragePasswordComplexity;

        [DataMember(Order = 21)]
        public string OwnerEmailAddress;

        [DataMember(Order = 22)]
        public string OwnerFirstName;

        [DataMember(Order = 23)]
        public string OwnerLastName;

        [DataMember(Order = 24)]
        public Guid OwnerId;

        [DataMember(Order = 25)]
        public Guid OwnerCompanyId;

        [DataMember(Order = 26)]
        public string OwnerCompanyName;

        [DataMember(Order = 27)]
        public StoragePasswordPolicy StoragePasswordPolicy;

        [DataMember(Order = 28)]
        public ShareLinkExpirationPolicy ShareLinkExpirationPolicy;

        [DataMember(Order = 29)]
        public int ShareLinkExpireInDays;

        [DataMember(Order = 30)]
        public SFSCreationPolicy SFSCreationPolicy;

        [DataMember(Order = 31)]
        public bool IsIrmEnabled;

        /// <summary>
        /// Omitted on write when null, and left null when absent on read.
        /// </summary>
        [DataMember(Order = 32)]
        public long? SyncpointSize;

        [DataMember(Order = 33)]
        public string VirtualPath;

        [DataMember(Order = 34)]
        public bool ImplicitlyMapped;

        [DataMember(Order = 35)]
        public int RegionalOrchestrationLayerId;

        /// <summary>
        /// A nested User, not a reference to the owner fields above. Both can be present in the
        /// same element.
        /// </summary>
        [DataMember(Order = 36)]
        public User Owner;

        [DataMember(Order = 37)]
        public Mapping[] Mappings;

        [DataMember(Order = 38)]
        public SyncPointPolicy Policy;

        [DataMember(Order = 39)]
        public bool RemoteWipe;

        /// <summary>
        /// A full SyncPoint rather than an id. It is read and written recursively, so each nesting
        /// level carries its own ancestors in turn.
        /// </summary>
        [DataMember(Order = 40)]
        public SyncPoint Parent;

        /// <summary>
        /// Items are &lt;SyncPoint&gt; elements inside &lt;Children&gt;, each built by this same
        /// constructor.
        /// </summary>
        [DataMember(Order = 41)]
        public SyncPoint[] Children;

        [DataMember(Order = 42)]
        public string PathToRoot;

        [DataMember(Order = 43)]
        public Event LastEvent;

        public SyncPoint()
            : base(null)
        {
        }

        /// <summary>
        /// Nested depth is bounded only by the input. Each Parent or Children element starts
        /// another constructor call on the same reader.
        /// </summary>
        public SyncPoint(XmlReader xmlReader)
            : base(xmlReader)
        {
            // Nested-object handlers hand the reader, positioned on the element, to the child
            // constructor, which consumes that element. Plain fields use ReadElementContentAs*,
            // which moves past the end tag.
            XmlObjectReader.ReadObject(xmlReader, new Dictionary<string, Action>
            {
                {"Id", () => Id = xmlReader.ReadElementContentAsLong()},
                {"ParentId", () => ParentId = xmlReader.ReadElementContentAsNullableLong()},
                {"Type", () => Type = xmlReader.ReadElementContentAsEnum<SyncPointType>()},
                {"Permission", () => Permission = xmlReader.ReadElementContentAsEnum<SharingPermission>()},
                {"EffectivePermission", () => EffectivePermission = xmlReader.ReadElementContentAsEnum<SharingPermission>()},
                {"Name", () => Name = xmlReader.ReadElementContentAsString()},
                {"StorageEndpointId", () => StorageEndpointId = xmlReader.ReadElementContentAsGuid()},
                {"EventServerId", () => EventServerId = xmlReader.ReadElementContentAsGuid()},
                {"Path", () => Path = xmlReader.ReadElementContentAsString()},
                {"Mapped", () => Mapped = xmlReader.ReadElementContentAsBoolean()},
                {"DownloadEnabled", () => DownloadEnabled = xmlReader.ReadElementContentAsBoolean()},
                {"NewestEventId", () => NewestEventId = xmlReader.ReadElementContentAsNullableLong()},
                {"RootFolderId", () => RootFolderId = xmlReader.ReadElementContentAsLong()},
                {"Shared", () => Shared = xmlReader.ReadElementContentAsBoolean()},
                {"RequiresStorageAuthentication", () => RequiresStorageAuthentication = xmlReader.ReadElementContentAsBoolean()},
                {"IsAuthenticated", () => IsAuthenticated = xmlReader.ReadElementContentAsBoolean()},
                {"RemoteWipeSyncpointPolicy", () => RemoteWipeSyncpointPolicy = xmlReader.ReadElementContentAsEnum<RemoteWipeSyncpointPolicy>()},
                {"ResharingPolicy", () => ResharingPolicy = xmlReader.ReadElementContentAsEnum<SharedFolderResharingPolicy>()},
                {"ShareLinkPolicy", () => ShareLinkPolicy = xmlReader.ReadElementContentAsEnum<ShareLinkPolicy>()},
                {"StoragePasswordComplexityPolicy", () => StoragePasswordComplexityPolicy = xmlReader.ReadElementContentAsEnum<StoragePasswordComplexityPolicy>()},
                {"StoragePasswordComplexity", () => StoragePasswordComplexity = new StoragePasswordComplexity(xmlReader)},
                {"OwnerEmailAddress", () => OwnerEmailAddress = xmlReader.ReadElementContentAsString()},
                {"OwnerFirstName", () => OwnerFirstName = xmlReader.ReadElementContentAsString()},
                {"OwnerLastName", () => OwnerLastName = xmlReader.ReadElementContentAsString()},
                {"OwnerId", () => OwnerId = xmlReader.ReadElementContentAsGuid()},
                {"OwnerCompanyId", () => OwnerCompanyId = xmlReader.ReadElementContentAsGuid()},
                {"OwnerCompanyName", () => OwnerCompanyName = xmlReader.ReadElementContentAsString()},
                {"StoragePasswordPolicy", () => StoragePasswordPolicy = xmlReader.ReadElementContentAsEnum<StoragePasswordPolicy>()},
                {"ShareLinkExpirationPolicy", () => ShareLinkExpirationPolicy = xmlReader.ReadElementContentAsEnum<ShareLinkExpirationPolicy>()},
                {"ShareLinkExpireInDays", () => ShareLinkExpireInDays = xmlReader.ReadElementContentAsInt()},
                {"SFSCreationPolicy", () => SFSCreationPolicy = xmlReader.ReadElementContentAsEnum<SFSCreationPolicy>()},
                {"IsIrmEnabled", () => IsIrmEnabled = xmlReader.ReadElementContentAsBoolean()},
                {"SyncpointSize", () => SyncpointSize = xmlReader.ReadElementContentAsNullableLong()},
                {"VirtualPath", () => VirtualPath = xmlReader.ReadElementContentAsString()},
                {"ImplicitlyMapped", () => ImplicitlyMapped = xmlReader.ReadElementContentAsBoolean()},
                {"RegionalOrchestrationLayerId", () => RegionalOrchestrationLayerId = xmlReader.ReadElementContentAsInt()},
                {"Owner", () => Owner = new User(xmlReader)},
                {"Mappings", () => Mappings = ReadEntities(xmlReader, "Mapping", r => new Mapping(r))},
                {"Policy", () => Policy = new SyncPointPolicy(xmlReader)},
                {"RemoteWipe", () => RemoteWipe = xmlReader.ReadElementContentAsBoolean()},
                {"Parent", () => Parent = new SyncPoint(xmlReader)},
                {"Children", () => Children = ReadEntities(xmlReader, "SyncPoint", r => new SyncPoint(r))},
                {"PathToRoot", () => PathToRoot = xmlReader.ReadElementContentAsString()},
                {"LastEvent", () => LastEvent = new Event(xmlReader)},
            });
        }

        /// <summary>
        /// Reads a list of &lt;SyncPoint&gt; items, each of which may itself hold Parent and
        /// Children.
        /// </summary>
        public static SyncPoint[] ReadSyncPoints(XmlReader xmlReader)
        {
            return ReadEntities(xmlReader, "SyncPoint", reader => new SyncPoint(reader));
        }

        /// <summary>
        /// Parent and Children are followed without tracking visited nodes. The object graph must
        /// therefore have no cycles, such as a child whose Parent lists it in Children, or writing
        /// never ends.
        /// </summary>
        public override void WriteTo(XmlWriter xmlWriter, string elementName = "")
        {
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? "SyncPoint" : elementName))
            {
                XmlObjectWriter.WriteElement(xmlWriter, "Id", Id);
                // ParentId, NewestEventId and SyncpointSize are written only when set. The
                // nullable readers leave them null otherwise.
                if (ParentId.HasValue) XmlObjectWriter.WriteElement(xmlWriter, "ParentId", ParentId.Value);
                // Enum fields are written by name through ToString. A value outside the enum's
                // members would come out as its number.
                XmlObjectWriter.WriteElement(xmlWriter, "Type", Type.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "Permission", Permission.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "EffectivePermission", EffectivePermission.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "Name", Name);
                XmlObjectWriter.WriteElement(xmlWriter, "StorageEndpointId", StorageEndpointId);
                XmlObjectWriter.WriteElement(xmlWriter, "EventServerId", EventServerId);
                XmlObjectWriter.WriteElement(xmlWriter, "Path", Path);
                XmlObjectWriter.WriteElement(xmlWriter, "Mapped", Mapped);
                XmlObjectWriter.WriteElement(xmlWriter, "DownloadEnabled", DownloadEnabled);
                if (NewestEventId.HasValue) XmlObjectWriter.WriteElement(xmlWriter, "NewestEventId", NewestEventId.Value);
                XmlObjectWriter.WriteElement(xmlWriter, "RootFolderId", RootFolderId);
                XmlObjectWriter.WriteElement(xmlWriter, "Shared", Shared);
                XmlObjectWriter.WriteElement(xmlWriter, "RequiresStorageAuthentication", RequiresStorageAuthentication);
                XmlObjectWriter.WriteElement(xmlWriter, "IsAuthenticated", IsAuthenticated);
                XmlObjectWriter.WriteElement(xmlWriter, "RemoteWipeSyncpointPolicy", RemoteWipeSyncpointPolicy.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "ResharingPolicy", ResharingPolicy.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "ShareLinkPolicy", ShareLinkPolicy.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "StoragePasswordComplexityPolicy", StoragePasswordComplexityPolicy.ToString());
                // Nested objects are written under their property names only when non-null.
                // Reading that output leaves missing ones null.
                StoragePasswordComplexity?.WriteTo(xmlWriter, "StoragePasswordComplexity");
                XmlObjectWriter.WriteElement(xmlWriter, "OwnerEmailAddress", OwnerEmailAddress);
                XmlObjectWriter.WriteElement(xmlWriter, "OwnerFirstName", OwnerFirstName);
                XmlObjectWriter.WriteElement(xmlWriter, "OwnerLastName", OwnerLastName);
                XmlObjectWriter.WriteElement(xmlWriter, "OwnerId", OwnerId);
                XmlObjectWriter.WriteElement(xmlWriter, "OwnerCompanyId", OwnerCompanyId);
                XmlObjectWriter.WriteElement(xmlWriter, "OwnerCompanyName", OwnerCompanyName);
                XmlObjectWriter.WriteElement(xmlWriter, "StoragePasswordPolicy", StoragePasswordPolicy.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "ShareLinkExpirationPolicy", ShareLinkExpirationPolicy.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "ShareLinkExpireInDays", ShareLinkExpireInDays);
                XmlObjectWriter.WriteElement(xmlWriter, "SFSCreationPolicy", SFSCreationPolicy.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "IsIrmEnabled", IsIrmEnabled);
                if (SyncpointSize.HasValue) XmlObjectWriter.WriteElement(xmlWriter, "SyncpointSize", SyncpointSize.Value);
                XmlObjectWriter.WriteElement(xmlWriter, "VirtualPath", VirtualPath);
                XmlObjectWriter.WriteElement(xmlWriter, "ImplicitlyMapped", ImplicitlyMapped);
                XmlObjectWriter.WriteElement(xmlWriter, "RegionalOrchestrationLayerId", RegionalOrchestrationLayerId);
                Owner?.WriteTo(xmlWriter, "Owner");
                // Null Mappings writes no wrapper and reads back as null.
                if (Mappings != null) xmlWriter.WriteElementsArray(Mappings, "Mappings");
                Policy?.WriteTo(xmlWriter, "Policy");
                XmlObjectWriter.WriteElement(xmlWriter, "RemoteWipe", RemoteWipe);
                // Parent is written in full, including its own Parent, so output size grows with
                // depth.
                Parent?.WriteTo(xmlWriter, "Parent");
                // Null Children writes no wrapper and reads back as null.
                if (Children != null) xmlWriter.WriteElementsArray(Children, "Children");
                XmlObjectWriter.WriteElement(xmlWriter, "PathToRoot", PathToRoot);
                LastEvent?.WriteTo(xmlWriter, "LastEvent");
            }
        }
    }
}
