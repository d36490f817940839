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
    public partial class SyncPointPolicy : RestEntity
    {
        /// <summary>
        /// Order fixes the member sequence for data-contract serialization only; the XML path
        /// follows the sequence in WriteTo.
        /// </summary>
        [DataMember(Order = 0)]
        public RemoteWipeSyncpointPolicy RemoteWipeSyncpointPolicy;

        [DataMember(Order = 1)]
        public SharedFolderResharingPolicy ResharingPolicy;

        [DataMember(Order = 2)]
        public ShareLinkPolicy ShareLinkPolicy;

        [DataMember(Order = 3)]
        public ShareLinkExpirationPolicy ShareLinkExpirationPolicy;

        [DataMember(Order = 4)]
        public int ShareLinkExpireInDays;

        [DataMember(Order = 5)]
        public StoragePasswordPolicy StoragePasswordPolicy;

        [DataMember(Order = 6)]
        public StoragePasswordComplexityPolicy StoragePasswordComplexityPolicy;

        [DataMember(Order = 7)]
        public StoragePasswordComplexity StoragePasswordComplexity;

        [DataMember(Order = 8)]
        public SFSCreationPolicy SFSCreationPolicy;

        /// <summary>
        /// Builds an empty policy in code; no XML is read.
        /// </summary>
        public SyncPointPolicy()
            : base(null)
        {
        }

        public SyncPointPolicy(XmlReader xmlReader)
            : base(xmlReader)
        {
            // Each key is an XML element name that sets the matching field. Keep the keys equal to
            // the names written in WriteTo so that a written policy reads back into the same
            // fields.
            XmlObjectReader.ReadObject(xmlReader, new Dictionary<string, Action>
            {
                {"RemoteWipeSyncpointPolicy", () => RemoteWipeSyncpointPolicy = xmlReader.ReadElementContentAsEnum<RemoteWipeSyncpointPolicy>()},
                {"ResharingPolicy", () => ResharingPolicy = xmlReader.ReadElementContentAsEnum<SharedFolderResharingPolicy>()},
                {"ShareLinkPolicy", () => ShareLinkPolicy = xmlReader.ReadElementContentAsEnum<ShareLinkPolicy>()},
                {"ShareLinkExpirationPolicy", () => ShareLinkExpirationPolicy = xmlReader.ReadElementContentAsEnum<ShareLinkExpirationPolicy>()},
                {"ShareLinkExpireInDays", () => ShareLinkExpireInDays = xmlReader.ReadElementContentAsInt()},
                {"StoragePasswordPolicy", () => StoragePasswordPolicy = xmlReader.ReadElementContentAsEnum<StoragePasswordPolicy>()},
                {"StoragePasswordComplexityPolicy", () => StoragePasswordComplexityPolicy = xmlReader.ReadElementContentAsEnum<StoragePasswordComplexityPolicy>()},
                {"StoragePasswordComplexity", () => StoragePasswordComplexity = new StoragePasswordComplexity(xmlReader)},
                {"SFSCreationPolicy", () => SFSCreationPolicy = xmlReader.ReadElementContentAsEnum<SFSCreationPolicy>()},
            });
        }

        /// <summary>
        /// Reads every "SyncPointPolicy" element in the list and parses each one with the XmlReader
        /// constructor.
        /// </summary>
        public static SyncPointPolicy[] ReadSyncPointPolicies(XmlReader xmlReader)
        {
            return ReadEntities(xmlReader, "SyncPointPolicy", reader => new SyncPointPolicy(reader));
        }

        /// <summary>
        /// An empty elementName falls back to the type name "SyncPointPolicy".
        /// </summary>
        public override void WriteTo(XmlWriter xmlWriter, string elementName = "")
        {
            using (XmlObjectWriter.WriteElementBody(xmlWriter, string.IsNullOrEmpty(elementName) ? "SyncPointPolicy" : elementName))
            {
                // Enums are written by their member name through ToString(), so renaming an enum
                // member changes the wire text.
                XmlObjectWriter.WriteElement(xmlWriter, "RemoteWipeSyncpointPolicy", RemoteWipeSyncpointPolicy.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "ResharingPolicy", ResharingPolicy.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "ShareLinkPolicy", ShareLinkPolicy.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "ShareLinkExpirationPolicy", ShareLinkExpirationPolicy.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "ShareLinkExpireInDays", ShareLinkExpireInDays);
                XmlObjectWriter.WriteElement(xmlWriter, "StoragePasswordPolicy", StoragePasswordPolicy.ToString());
                XmlObjectWriter.WriteElement(xmlWriter, "StoragePasswordComplexityPolicy", StoragePasswordComplexityPolicy.ToString());
                // This is a nested entity, so a null value writes no element at all.
                StoragePasswordComplexity?.WriteTo(xmlWriter, "StoragePasswordComplexity");
                XmlObjectWriter.WriteElement(xmlWriter, "SFSCreationPolicy", SFSCreationPolicy.ToString());
            }
        }
    }
}
